/*
 * Question models: QUESTION holds one question's metadata, and RealQuestion groups content arrays
 * with their answers.
 */
namespace DataModel
{
    public class QUESTION
    {
        public int id;
        public string typecode;
        public int easylevel;
        public int answermode;
        public string ucontent;
        public string question;
    }
    /// <summary>
    /// 真题数据模型
    /// </summary>
    public class RealQuestion
    {
        public ContentModel[] question;
        /// <summary>
        /// A jagged string array, so each inner array holds its own set of answer strings and the
        /// sets may differ in length.
        /// </summary>
        public string[][] answer;
        public ContentModel[] showanswer;
        public ContentModel[] prompt;
    }
}
