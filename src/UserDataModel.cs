/*
 * Holds inspector references to the model components for each question type listed in the field
 * comments; it has no behaviour of its own.
 */
using UnityEngine;

public class UserDataModel : MonoBehaviour
{
    public FillBlanksRectModel fillmodel;  //填空
    public SelectionBoxModel selectModel; //选择
    public TrueOrFalseRectModel trueModel; //判断
    public ElementModel elementModel;  //元素法
    public ConnectionModel connectionModel; //复线法
    public CollectionBoxModel collModel; //归类
    public OptionModel optionModel; //选项

    public NodeModel nodeModel; //随机阅读

    void Start()
    {

    }
}
