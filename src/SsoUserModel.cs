/*
 * A plain holder for a username and password, both empty by default, with a constructor that sets
 * both.
 */
using LitJson;
using Mono.Data.Sqlite;
public class SsoUserModel
{
    public string username = string.Empty;
    public string password = string.Empty;
    public SsoUserModel()
    { }

    public SsoUserModel(string username, string password)
    {
        this.username = username;
        this.password = password;
    }

}
