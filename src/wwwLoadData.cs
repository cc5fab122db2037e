using UnityEngine;
using System;
using System.Collections;
public class wwwLoadData {
	
	
	
	
	/// <summary>
	///带失败成功回调的加载函数
	/// </summary>
	public static IEnumerator LoadTexture(WWW www,Action<Texture>callback,VoidDelegate onSuccess)
	{
		yield return www;
		// Runs after the yield; on error the first overload passes null to callback but still
		// calls onSuccess.
		if(www.isDone)
		{
			callback( string.IsNullOrEmpty(www.error)? www.texture:null);
			onSuccess();
		}
	}
	
	/// <summary>
	///带成功值回调的加载函数加载
	/// </summary>
	public static IEnumerator LoadTexture(WWW www,UITexture texture,VoidDelegate onSuccess)
	{
		yield return www;
		// A failed load keeps the widget's texture and does not report success.
		if(www.isDone && string.IsNullOrEmpty(www.error))
		{
			texture.mainTexture = www.texture;
			onSuccess();
		}
	}
	
	/// <summary>
	///带成功值回调的加载函数加载
	/// </summary>
	public static IEnumerator LoadTexture(WWW www,UITexture texture)
	{
		yield return www;
		if(www.isDone && string.IsNullOrEmpty(www.error))
		{
			texture.mainTexture = www.texture;
		}
	}
	
	/// <summary>
	///带失败成功回调或不带的加载函数
	/// </summary>
	public static IEnumerator LoadTexture(WWW www,Texture texture)
	{
		yield return www;
		if(www.isDone && string.IsNullOrEmpty(www.error))
		{
			// Fills the caller's own texture: a coroutine cannot hand back a new one.
			((Texture2D)texture).LoadImage(www.bytes);
		}
	}
	
	public delegate void VoidDelegate();
}
