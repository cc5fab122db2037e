/*
 * Hides this tip panel when KnowTheButton is clicked.
 */
using UnityEngine;

public class TipsClose : MonoBehaviour
{
    public string subject_type;
    //知道了按钮
    public GameObject KnowTheButton;

    void Start()
    {
        UIEventListener.Get(KnowTheButton).onClick += ButtonClick;
    }
    void ButtonClick(GameObject go)
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// With _type 1, parses _data as JSON into ShareData's login model; any other type only logs.
    /// Both paths hide the panel.
    /// </summary>
    void GUIDE_ADD(int _type, string _data)
    {
        if (_type == 1)
        {
            ShareData.getInstance().UesrInfoLoginModel = LitJson.JsonMapper.ToObject<DataModel.UesrInfoLogin>(_data);
            Debug.Log("成功");
            gameObject.SetActive(false);
        }
        else
        {
            Debug.Log("失败");
            gameObject.SetActive(false);
        }
    }
    void Update()
    {

    }
}
