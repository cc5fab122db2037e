/*
 * Outgoing record for one card answer: four string fields, each defaulting to empty rather than
 * null.
 */
using UnityEngine;

namespace SendDataModel
{
    /// <summary>
    /// 单个题卡回答的模型
    /// </summary>
    public class MetaTaskModel
    {
        public string qid = string.Empty;
        public string consume = string.Empty; 
        public string answer = string.Empty;  

        public string answerData = string.Empty;
     }   
}
