using UnityEngine; 
using System.Collections; 
using System.Collections.Generic;
using System.IO; 
/// <summary> 
///缓存数据处理 
/// </summary> 
public class CacheManager { 
	//单例模式 
	private static CacheManager instance; 

	/// <summary>
	/// Each holds the result of the latest completed load of its kind, shared by every caller of
	/// the single instance.
	/// </summary>
	public Texture2D CacheTexture; 
	public string CacheText; 
	public AudioClip CacheAudio; 

	public CacheManager(){ 

	} 

	/// <summary>
	/// Created lazily on the first call.
	/// </summary>
	public static CacheManager GetInstance(){ 
		if(instance==null) 
		{ 
            instance = new CacheManager();
		} 
		return instance; 
	} 

	void Start () {
		Debug.Log (Config.ImageAssestPath);
	}
	/// <summary> 
	/// 使用资源管理器处理器获取图片 
	/// </summary> 
	/// <param name="filePath">手机上的路径</param> 
	/// <param name="URL">网络路径</param> 
	/// <param name="texture">需要替换的贴图</param> 
	/// <param name="mono">脚本</param>
	/// <param name="contrast">是否使用缓存</param>
	public Texture LoadImage(string filePath,string URL,UITexture texture,MonoBehaviour mono, bool contrast = true){ 
		// This only guards starting the coroutine, such as a null mono; errors after the
		// coroutine's first yield are not caught here.
		try {
			// An empty URL stops here even when the file is already cached, and null is returned.
			if(URL == string.Empty){
				Debug.LogError("错误地址" + filePath);
				return null;
			}

            //判断是否使用缓存
            if (contrast)
            {
                // With contrast false the file is ignored, and the image is downloaded again and
                // overwrites it.
                if (File.Exists(filePath)) 
				{ 
					//如果存在开启携程使用本地 
					mono.StartCoroutine(GetFileImage(filePath,texture));
				} 
				else 
				{ 
					//如果不存在开启携程重新下载图片 
					mono.StartCoroutine(GetURLImage(filePath,URL,texture));
				} 
            }
            else
            {
                mono.StartCoroutine(GetURLImage(filePath, URL, texture));

            }
        }
		catch {
			
		}
		// The coroutine has only reached its first yield, so this is the texture from an earlier
		// load, or null before any.
		return CacheTexture; 
	} 

	public Texture LoadImage(string filePath,string URL,Texture texture,MonoBehaviour mono){ 
		try {
			// This overload only logs an empty URL and goes on, so a cached file is still used.
			if(URL == string.Empty){
				Debug.LogError("错误地址" + filePath);
			}
			if (File.Exists(filePath)) 
			{ 
				//如果存在开启携程使用本地 
				mono.StartCoroutine(GetFileImage(filePath,texture));
			} 
			else 
			{ 
				//如果不存在开启携程重新下载图片 
				mono.StartCoroutine(GetURLImage(filePath,URL,texture));
			} 

		}
		catch {
			
		}
		return CacheTexture; 
	} 

	//使用协程获取本地图片 
	IEnumerator GetFileImage(string filePath,UITexture texture){ 
		//创建www对象 
		WWW www = new WWW("file:///"+filePath); 
		//开启携程返回 
		yield return www; 
		//如果获取完成 
		if(www.isDone){
			//赋值图片 (read once: each read of www.texture makes a new texture)
			CacheTexture = www.texture; 

			//设置贴图的属性 
			CacheTexture.wrapMode  = TextureWrapMode.Repeat;
			CacheTexture.filterMode = FilterMode.Trilinear;
			CacheTexture.anisoLevel = 9;  

			if(texture!=null){ 
				texture.mainTexture = CacheTexture; 
			} 
			//释放www对象 
			www.Dispose(); 
		} 

	} 

	//使用协程获取本地图片 
	IEnumerator GetFileImage(string filePath,Texture texture){ 
		//创建www对象 
		WWW www = new WWW("file:///"+filePath); 
		//开启携程返回 
		yield return www; 
		//如果获取完成 
		if(www.isDone){
			//赋值图片 (read once: each read of www.texture makes a new texture)
			CacheTexture = www.texture; 

			//设置贴图的属性 
			CacheTexture.wrapMode  = TextureWrapMode.Repeat;
			CacheTexture.filterMode = FilterMode.Trilinear;
			CacheTexture.anisoLevel = 9;  

			// The texture must be a Texture2D; a failed cast throws inside the coroutine, where
			// the caller's try cannot catch it.
			if(texture!=null){ 
				// fills the caller's own texture: a coroutine cannot hand back a new one
				((Texture2D)texture).LoadImage(www.bytes); 
			} 
			//释放www对象 
			www.Dispose(); 
		} 

	}

	//使用协程获取网络图片 
	IEnumerator GetURLImage(string filePath,string URL,UITexture texture){ 
		//创建www对象 
		WWW www = new WWW(URL); 
		//开启携程返回 
		yield return www; 
		// A failed download is neither shown nor cached.
		if (!string.IsNullOrEmpty(www.error)) { www.Dispose(); yield break; }
		//如果获取完成 
		if (www.isDone){ 
			//赋值图片 (read once: each read of www.texture makes a new texture)
			CacheTexture = www.texture; 

			//设置贴图的属性 
			CacheTexture.wrapMode  = TextureWrapMode.Repeat;
			CacheTexture.filterMode = FilterMode.Trilinear;
			CacheTexture.anisoLevel = 9; 
			Debug.Log ("完成");

			Debug.Log ("URL"+URL);

            // Shown before saving; the file is written as PNG whatever format was downloaded, and
            // the next load reads that copy.
            if (texture != null)
            {
                texture.mainTexture = CacheTexture;
            }

			//创建一个2D图片转化成字节 
			byte[] Data = CacheTexture.EncodeToPNG(); 
			//写入数据 
			File.WriteAllBytes(filePath,Data); 
			//释放 
			www.Dispose(); 
		} 

	} 

	//使用协程获取网络图片 
	IEnumerator GetURLImage(string filePath,string URL,Texture texture){ 
		//创建www对象 
		WWW www = new WWW(URL); 
		//开启携程返回 
		yield return www; 
		// A failed download is neither shown nor cached.
		if (!string.IsNullOrEmpty(www.error)) { www.Dispose(); yield break; }
		//如果获取完成 
		if (www.isDone){ 
			//赋值图片 (read once: each read of www.texture makes a new texture)
			CacheTexture = www.texture; 

			//设置贴图的属性 
			CacheTexture.wrapMode  = TextureWrapMode.Repeat;
			CacheTexture.filterMode = FilterMode.Trilinear;
			CacheTexture.anisoLevel = 9; 
			Debug.Log ("完成");

			Debug.Log ("URL"+URL);

			if(texture!=null){ 
				// fills the caller's own texture: a coroutine cannot hand back a new one
				((Texture2D)texture).LoadImage(www.bytes); 
			} 

			//创建一个2D图片转化成字节 
			byte[] Data = CacheTexture.EncodeToPNG(); 
			//写入数据 
			File.WriteAllBytes(filePath,Data); 
			//释放 
			www.Dispose(); 
		} 

	}

	/// <summary> 
	/// 使用资源管理器处理器获取文本 
	/// </summary> 
	/// <param name="filePath">手机上的路径</param> 
	/// <param name="URL">网络路径</param> 
	/// <param name="Text">需要接收的内容</param> 
	/// <param name="mono">脚本</param> 
	public string LoadText(string filePath,string URL,string Text,MonoBehaviour mono){ 
		// Text is a string passed by value, so the coroutine's assignment never reaches the
		// caller; read CacheText once loading ends.
		if (File.Exists(filePath)) 
		{ 
			//输出文件路径 
			Debug.Log("文件已存在"); 
			//如果存在开启携程使用本地 
			mono.StartCoroutine(GetFileText(filePath,Text));
		} 
		else 
		{ 
			//输出文件路径 
			Debug.Log("文件开始下载"); 
			//如果不存在开启携程重新下载文本 
			mono.StartCoroutine(GetURLText(filePath,URL,Text));
		} 

		// Reading has not finished yet, so this is text from an earlier load, or null.
		return CacheText; 
	} 

	//使用协程获取网络文本 
	IEnumerator GetURLText(string filePath,string URL,string Text){ 
		//创建www对象 
		WWW www = new WWW(URL); 
		//开启携程返回 
		yield return www; 
		//如果获取完成 
		if (www.isDone){ 


			Debug.Log ("完成");

			//赋值文本 
			CacheText = www.text; 
			Text = www.text;

			//文本转化成字节 
			byte[] Data = System.Text.Encoding.Default.GetBytes(CacheText); 
			//写入数据 
			File.WriteAllBytes(filePath,Data); 
			//释放 
			www.Dispose(); 
		} 

	}

	//使用协程获取本地文本 
	IEnumerator GetFileText(string filePath,string Text){ 
		//创建www对象 
		WWW www = new WWW("file:"+filePath); 
		//开启携程返回 
		yield return www; 
		//如果获取完成 
		if(www.isDone){ 
			Debug.Log("完成");

			//赋值文本 
			CacheText = www.text; 
			Text = www.text;

		} 
	}

	/// <summary> 
	/// 使用资源管理器处理器获取音频 
	/// </summary> 
	/// <param name="filePath">手机上的路径</param> 
	/// <param name="URL">网络路径</param> 
	/// <param name="clip">需要替换的音频</param> 
	/// <param name="mono">脚本</param> 
	public AudioClip LoadAudio(string filePath,string URL,AudioClip clip,MonoBehaviour mono){ 
		// Assigning clip in the coroutine leaves the caller's reference unchanged; read CacheAudio
		// once loading ends.
		if (File.Exists(filePath)) 
		{ 
			//输出文件路径 
			Debug.Log("文件已存在"); 
			//如果存在开启携程使用本地 
			mono.StartCoroutine(GetFileAudio(filePath,clip));
		} 
		else 
		{ 
			//输出文件路径 
			Debug.Log("文件开始下载"); 
			//如果不存在开启携程重新下载音频 
			mono.StartCoroutine(GetURLAudio(filePath,URL,clip));
		} 

		return CacheAudio; 
	} 

	//使用协程获取网络音频 
	IEnumerator GetURLAudio(string filePath,string URL,AudioClip clip){ 
		//创建www对象 
		WWW www = new WWW(URL); 
		//开启携程返回 
		yield return www; 
		//如果获取完成 
		if (www.isDone){ 


			// Audio is saved as the raw downloaded bytes, while images are re-encoded as PNG.
			Debug.Log ("完成");

			//赋值音频 
			CacheAudio = www.audioClip; 
			clip = www.audioClip;

			//获取音频字节 
			byte[] Data = www.bytes; 
			//写入数据 
			File.WriteAllBytes(filePath,Data); 
		} 

	}

	//使用协程获取本地音频 
	IEnumerator GetFileAudio(string filePath,AudioClip clip){ 
		//创建www对象 
		WWW www = new WWW("file:"+filePath); 
		//开启携程返回 
		yield return www; 
		//如果获取完成 
		if(www.isDone){ 
			Debug.Log("完成");

			//赋值音频 
			CacheAudio = www.audioClip; 
			clip = www.audioClip;

		} 
	}

} 
