/*
 * Keeps one Request per string id in a static table, and getInstance also records the one it
 * returns as the last fetched. The url coroutine posts a form carrying the COOK field, then calls
 * a handler with 0 on network or parse failure, 1 with the reply's data as JSON when result is 1,
 * and 2 with desc otherwise.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class Request {

	private static Request _instance;
	public static Dictionary<string,Request> instanceList = new Dictionary<string, Request>();
	public static Request getInstance(string _id)
	{
		if(instanceList.ContainsKey(_id))
		{
			_instance = instanceList[_id];
			return instanceList[_id];
		}
		else
		{
			_instance = new Request();
			instanceList.Add(_id,_instance);
			return _instance;
		}
	}

	public VoidDelegate onSuccess;
	int waiting;	// replies this request still waits for
	public IEnumerator url(string url,WWWForm form = null )
	{
		if(form == null)
			form = new WWWForm ();

		form.AddField("COOK",Config.COOK);

		Debug.Log("请求的URL: " + url);
		WWW w = new WWW (url,form);

		waiting++;
		yield return w;
		waiting--;
		// The reply goes to this request's own handlers. One sent without any (Feedback sets its handler on
		// another request after sending) answers through the request last fetched, unless that one still
		// waits for its own reply.
		Request answer = onSuccess != null || _instance.waiting > 0 ? this : _instance;
		
		if (w.error != null ) {
			
			
			Debug.LogError (w.error);
			
			
			GameUIManger.getInstance().showLoading(false,string.Empty);

			if(answer.onSuccess != null)
				answer.onSuccess (0, w.error);

		}		
		else if(w.isDone)
		{
			if(w.text == null )
			{
				if(answer.onSuccess != null)
					answer.onSuccess (0,w.error);
				
			}
			else
			{

				try
				{
					JsonData jd = JsonMapper.ToObject(w.text);
					

					// A missing or non-integer result field throws here, so the catch reports type
					// 0.
					if((int)jd["result"] == 1)
					{
						if(answer.onSuccess != null)
							answer.onSuccess (1,jd["data"].ToJson());
						
					}else
					{
						if(answer.onSuccess != null)
							answer.onSuccess (2,jd["desc"].ToString());
					}
				}
				catch(System.Exception e)
				{
					
					Debug.LogError("错误请求的URL: " + url);
					Debug.LogError(e.Message );
					
					if(answer.onSuccess != null)
						answer.onSuccess (0,w.error);
				}


			}
			
		}

		// Runs after every outcome, so a reused request needs a new handler before its next send.
		answer.init ();

	}

	public void init()
	{
		onSuccess = null;
	}


	public static string Log(string str)
	{
		int len = 10000;
		// Logs at most 10000 characters per call and recurses on the rest, so 25000 characters log
		// as 10000, 10000 and 5000, returning the last 5000.
		Debug.Log (str.Substring (0, (len < str.Length) ? len : str.Length));
		return (str.Length > len) ? Log (str.Substring(len,str.Length - len)) : str;
	}
	
	public delegate void VoidDelegate(int _type, string _data);


}
