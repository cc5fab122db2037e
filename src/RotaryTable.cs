using UnityEngine;

/// <summary>
/// The zodiac picture picker of the picture password. Its twelve pictures are the children
/// "01".."12" (rat to pig); each tap writes the picture's name into password[ID] and counts ID
/// up, so ID is 3 once three pictures are picked. Further taps are ignored until close().
/// </summary>
public class RotaryTable : MonoBehaviour
{
    public static string[] Zodiac = new string[] { "鼠", "牛", "虎", "兔", "龙", "蛇", "马", "羊", "猴", "鸡", "狗", "猪" };
    public int ID = 0;                              //已选的图片数
    public string[] password = new string[3];       //选中的图片
    public UILabel PasswordLabel;                   //显示已选的图片

    void Start()
    {
        for (int i = 1; i <= Zodiac.Length; i++)
        {
            UIEventListener.Get(transform.Find(i.ToString("00")).gameObject).onClick += PictureOnClick;
        }
        close();
    }

    void PictureOnClick(GameObject go)
    {
        if (ID >= password.Length)
        {
            return;
        }
        password[ID] = go.name;
        ID++;
        PasswordLabel.text = Names(password);
    }

    /// <summary>
    /// 清空已选的图片，重新选择
    /// </summary>
    public void close()
    {
        ID = 0;
        password = new string[] { string.Empty, string.Empty, string.Empty };
        PasswordLabel.text = string.Empty;
    }

    /// <summary>
    /// The pictures of a password ("010203" or its parts) by name, e.g. "鼠 牛 虎".
    /// </summary>
    public static string Names(params string[] _password)
    {
        string all = string.Join(string.Empty, _password);
        string names = string.Empty;
        for (int i = 0; i + 1 < all.Length; i += 2)
        {
            names += (names == string.Empty ? string.Empty : " ") + Zodiac[int.Parse(all.Substring(i, 2)) - 1];
        }
        return names;
    }
}
