/*
 * Login result model: a cookie string and a uid, plus the nested UserInfo profile and Guinfo
 * blocks.
 */
using UnityEngine;

namespace DataModel
{
    public class UesrInfoLogin
    {
        public class UserInfo
        {
            public string nickname;
            public string sex;
            public string realname;
            /// <summary>
            /// The avatar is t01 when no other value is assigned.
            /// </summary>
            public string avatar = "t01";
        }
        public class Guinfo
        {
            public string e1;
            public string e2;
        }
        public string cookie;
        public UserInfo uinfo;
        public string uid;
        public Guinfo guinfo;
    }
}
