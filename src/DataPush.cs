using UnityEngine;

/// <summary>Runs DataPushALL's push for the logged-in user on its own object, which outlives the scene load that
/// its callers start at once and goes when done.</summary>
public class DataPush : MonoBehaviour
{
	public void DataUpdateApi()
	{
		DontDestroyOnLoad(gameObject);
		StartCoroutine(new DataPushALL().DataPush(int.Parse(ShareData.getInstance().UesrInfoLoginModel.uid), Done));
	}

	void Done()
	{
		Destroy(gameObject);
	}
}
