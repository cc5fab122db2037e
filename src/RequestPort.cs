using UnityEngine;
using System.Collections;
using DataModel;

/// <summary>
/// Sends the app's requests. Each method fills a WWWForm with its parameters and runs
/// Request.getInstance(id).url(getUrl(id), form) on RequestMono; the reply reaches the callback the
/// caller sets on Request.getInstance(id). Request.cs adds the form field COOK (the login cookie)
/// to every request, which tells the server who is asking.
/// </summary>
public class RequestPort
{
	private static RequestPort instance;
	public static RequestPort getInstance()
	{
		if (instance == null)
			instance = new RequestPort();
		return instance;
	}

	/// <summary>The url of the port list's api entry with this id ("" while unknown).</summary>
	public static string getUrl(string id)
	{
		ProtListModel prot = ShareData.getInstance().protModel;
		if (prot != null && prot.api != null)
			foreach (ProtListModel.API api in prot.api)
				if (api.id == id)
					return api.url;
		return string.Empty;
	}

	private void send(string id, string url, WWWForm form)
	{
		if (RequestMono.instance == null)
			GameUIManger.getInstance();
		RequestMono.instance.StartCoroutine(Request.getInstance(id).url(url, form));
	}
	private void send(string id, params string[] fields)
	{
		WWWForm form = new WWWForm();
		for (int i = 0; i + 1 < fields.Length; i += 2)
			form.AddField(fields[i], fields[i + 1] ?? string.Empty);
		send(id, getUrl(id), form);
	}

	// fields: version, platform. Sent to the address of the settings file, not to the port list.
	public void RequestApiPortList()
	{
		WWWForm form = new WWWForm();
		form.AddField("version", Config.version);
		form.AddField("platform", Config.platform);
		send(Config.NETWORT_PORTLIST, Config.ServerUrl + "/index.php?r=" + Config.NETWORT_PORTLIST, form);
	}
	// fields: phone, password
	public void RequestLogin(string phone, string password)
	{
		send(Config.LOGIN_LOGIN, "phone", phone, "password", password);
	}
	// fields: phone, uid
	public void LOGIN_GETTOVERDUE(string phone, string uid)
	{
		send(Config.LOGIN_GETTOVERDUE, "phone", phone, "uid", uid);
	}
	// fields: phone (id LOGIN_CHECKNEWPASSWORD: new, old or unregistered account)
	public void DETERMINEOLDORNEW(string phone)
	{
		send(Config.LOGIN_CHECKNEWPASSWORD, "phone", phone);
	}
	// fields: phone
	public void RequestRegisterVerifycode(string phone)
	{
		send(Config.LOGIN_REGISTERVERIFYCODE, "phone", phone);
	}
	// fields: phone
	public void RequestForgetpwdVerifycode(string phone)
	{
		send(Config.LOGIN_FORGETPWDVERIFYCODE, "phone", phone);
	}
	// fields: phone, verifycode
	public void Verificationcode(string phone, string verifycode)
	{
		send(Config.VERIFICATION_CODE, "phone", phone, "verifycode", verifycode);
	}
	// fields: phone, verifycode
	public void LOGIN_GETUSERINFO(string phone, string verifycode)
	{
		send(Config.LOGIN_GETUSERINFO, "phone", phone, "verifycode", verifycode);
	}
	// fields: phone, password, verifycode, agreed, platform
	public void RequestRegister(string phone, string password, string verifycode, int agreed, string platform)
	{
		send(Config.LOGIN_REGISTER, "phone", phone, "password", password, "verifycode", verifycode, "agreed", agreed.ToString(), "platform", platform);
	}
	// fields: phone, password, verifycode
	public void RequestForgetPassword(string phone, string password, string verifycode)
	{
		send(Config.LOGIN_FORGETPWD, "phone", phone, "password", password, "verifycode", verifycode);
	}
	// fields: phone, password, verifycode, realname, nickname, avatar (password: the picture password)
	public void login_cregister(string phone, string password, string verifycode, string realname, string nickname, string avatar)
	{
		send(Config.LOGIN_CREGISTER, "phone", phone, "password", password, "verifycode", verifycode, "realname", realname, "nickname", nickname, "avatar", avatar);
	}
	// fields: phone, password, verifycode (password: the new picture password)
	public void LOGINCFORGETPWD(string phone, string password, string verifycode)
	{
		send(Config.LOGIN_CFORGETPWD, "phone", phone, "password", password, "verifycode", verifycode);
	}
	// fields: avatar, nickname, realname (an empty field leaves the stored value)
	public void RequestUpdateUserInfo(string avatar, string nickname, string realname)
	{
		send(Config.USERINFO_UPDATE, "avatar", avatar, "nickname", nickname, "realname", realname);
	}
	// fields: uid, booksid
	public void RequestUesrStateInfo(int uid, int booksid)
	{
		send(Config.USERINFO_STATISTICS, "uid", uid.ToString(), "booksid", booksid.ToString());
	}
	// fields: none (the user's book in use)
	public void RequestEduInfo()
	{
		send(Config.USEREDUINFO_INIT);
	}
	// fields: booksid
	public void UseLogIndex(int booksid)
	{
		send(Config.USELOG_INDEX, "booksid", booksid.ToString());
	}
	// fields: type ("1" the app went to the background, "2" it came back)
	public void UseLogRecord(string type)
	{
		send(Config.USELOG_RECORD, "type", type);
	}
	// fields: pid (question id, may be empty), content
	public void Feedbackmessage(string pid, string content)
	{
		send(Config.USER_FEEDBACK, "pid", pid, "content", content);
	}
	// fields: none (the guide was seen)
	public void RequestUserDoguide()
	{
		send(Config.USER_DOGUIDE);
	}
	// fields: id (question log id), reason (cause index), type ("1" first mark, "0" changed mark)
	public void QuestionMarkWrongQ(string id, string reason, string type)
	{
		send(Config.QUESTION_MARKWRONGQ, "id", id, "reason", reason, "type", type);
	}
	// fields: jtext (JSON array of SendDataModel.MetaTaskModel: the redone question's log)
	public void QuestionWrongQ(string jtext)
	{
		send(Config.QUESTION_WRONGQ, "jtext", jtext);
	}
	// fields: booksid, metaid (the user's question logs of that knowledge point)
	public void QuestionWrongList(int booksid, string metaid)
	{
		send(Config.QUESTION_WRONGLIST, "booksid", booksid.ToString(), "metaid", metaid);
	}

	/// <summary>Opens the scene after the given seconds (not a request).</summary>
	public void lazyLoadPage(string scene, float seconds)
	{
		if (RequestMono.instance == null)
			GameUIManger.getInstance();
		RequestMono.instance.StartCoroutine(lazyLoad(scene, seconds));
	}
	IEnumerator lazyLoad(string scene, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		Application.LoadLevel(scene);
	}
}
