using UnityEngine;

public class JLToolClass
{
	/// <summary>A named copy of prefab, placed at the origin of parent (kept at the root when parent is null).</summary>
	public static GameObject JL_NGUI_Instantiate(GameObject prefab, GameObject parent, string name)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.name = name;
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}
		return go;
	}
}
