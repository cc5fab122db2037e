/*
 * Plain record of four string fields, each defaulting to empty rather than null.
 */
using UnityEngine;
namespace DataModel
{
    public class ShowQuick
    {
        public string id = string.Empty;
        public string unitid = string.Empty;
        public string metaid = string.Empty;
        public string content = string.Empty;
    }
}
