using UnityEngine;

/// <summary>
/// Shown once the parent account is registered: its phone, and Next to the child's name,
/// nickname and avatar (Setinformation), which lead on to the picture password.
/// </summary>
public class RegispraneTips : MonoBehaviour {
    [System.Serializable]
    public class UI
    {
        public GameObject BackButton;
        public GameObject NextButton;
        public UILabel PhoneLabel;
        [System.NonSerialized]
        public GameObject BackWindows;
        [System.NonSerialized]
        public GameObject NextWindows;
    }
    public UI _UI;
    public string Phone;                //手机号码
    public string Password;             //家长密码

    void Start()
    {
        UIEventListener.Get(_UI.BackButton).onClick += BackOnClick;
        UIEventListener.Get(_UI.NextButton).onClick += NextOnClick;
    }

    public void SetPhonePassword(string _Phone, string _Password)
    {
        Phone = _Phone;
        Password = _Password;
        _UI.PhoneLabel.text = _Phone;
    }

    void BackOnClick(GameObject go)
    {
        WindowsAnimtion.AnimtionBack(_UI.BackWindows, gameObject);
    }

    void NextOnClick(GameObject go)
    {
        if (_UI.NextWindows == null)
        {
            _UI.NextWindows = WindowsAnimtion.AddWindows(Login.UIPLANE, "Prefabs/Login/Setinformation");
            _UI.NextWindows.GetComponent<Setinformation>()._UI.BackWindows = gameObject;
            _UI.NextWindows.GetComponent<Setinformation>().SetPhone(Phone);
            WindowsAnimtion.AnimtionNext(_UI.NextWindows, gameObject);
        }
    }
}
