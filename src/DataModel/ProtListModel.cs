/*
 * Serializable configuration model made of nested sections: an array of API entries plus single
 * APP, IMG, TEXT and START blocks. The nested classes carry the Serializable attribute as well, so
 * serializers that require it can fill them along with the outer object.
 */
using System;
namespace DataModel
{
    [Serializable]
    public class ProtListModel
    {
        [Serializable]
        public class API
        {
            /// <summary>
            /// API, APP and IMG fields start as empty strings, while TEXT and START fields have no
            /// default and stay null until assigned.
            /// </summary>
            public string id =string.Empty;
            public string name = string.Empty;
            public string desc = string.Empty;
            public string url = string.Empty;
        }
        [Serializable]
        public class APP
        {
            public string forced = string.Empty;
            public string link = string.Empty;
            public string title = string.Empty;
            public string text = string.Empty;
        }

        [Serializable]
        public class IMG
        {
            public string tipsTop = string.Empty;
            public string tipsBottom = string.Empty;
        }
        [Serializable]
        public class TEXT
        {
            public string privacy;
            public string about;
        }
        [Serializable]
        public class START
        {
            public string userapi;
            /// <summary>
            /// The one integer field among the sections; all other fields are strings.
            /// </summary>
            public int awardvs;
            public string awardzip;
        }
        /// <summary>
        /// An array, so several API entries can be held; the other sections are single objects.
        /// </summary>
        public API[] api;
        public APP app;
        public IMG img;
        public TEXT text;
        public START start;
    }
}
