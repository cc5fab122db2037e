/*
 * Holds review content as ContentModel arrays; OffshootTree is a jagged array of ContentModel
 * arrays.
 */
namespace DataModel
{
    public class OffshootModelTree
    {
        public ContentModel[] contentModel;
    }

    /// <summary>
    /// 快速复习数据模型
    /// </summary>
    public class QuickReviewData
    {
        public ContentModel[] Icon;
        public ContentModel[] TreeInfo;
        public ContentModel[][] OffshootTree;
    }
}
