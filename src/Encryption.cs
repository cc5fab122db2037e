/*
 * Turns a string into its lowercase hexadecimal MD5 digest, encoding the text with the platform's
 * default encoding first.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
public class Encryption : MonoBehaviour
{
    public Encryption() { }
    /// <summary>
    /// md5加密
    /// </summary>
    /// <param name="password">传入的字符串</param>
    /// <returns></returns>
    public static string GetMd5(string password)
    {
        byte[] result = Encoding.Default.GetBytes(password);
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] output = md5.ComputeHash(result);
        string str = string.Empty;
        foreach (byte b in output)
        {
            // Padding keeps every byte at two digits, so 10 gives "0a" rather than "a".
            str += b.ToString("x").PadLeft(2, '0');
        }
        return str;
    }
}
