/*
 * Shows or hides a game object through one static call.
 */
using UnityEngine;

public class Common
{
	public static void setActive(GameObject go, bool active)
	{
		go.SetActive(active);
	}
}
