/// <summary>
/// User profile fields stored as strings, with defaults of avatar t01, score 0 and sex 1. getSex
/// returns the first label only when sex is exactly "1", and the second label for any other value,
/// including empty.
/// </summary>
public class UserinfoModel
{
    public string uid = string.Empty;
    public string nickname = "小海狸";
    public string avatar = "t01";
    public string phone = string.Empty;
    public string score = "0";
    public string sex = "1";
    public string status = string.Empty;
    public string create_time = string.Empty;

    public UserinfoModel()
    {

    }
    public UserinfoModel(string nickname, string avatar, string sex)
    {
        this.nickname = nickname;
        this.avatar = avatar;
        this.sex = sex;
    }

    public string getSex()
    {
        return sex == "1"? "男" : "女";
    }


}
