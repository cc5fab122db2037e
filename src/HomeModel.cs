/// <summary>
/// Figures of the learning evaluation as KnowledgeList1.cs reads them:
/// wrong answers by cause (count and share of all), points by state, the assessment level
/// (1 to 5 for D to A+), the page reached and the units. Nothing fills it yet.
/// </summary>
public class HomeModel
{
    public int ErrProblem_Num;                      //错题数
    public int untreated;                           //未分析错题
    public float untreated_Percent;
    public int NoUnderstandQuestion;                //不理解题意
    public float NoUnderstandQuestion_Percent;
    public int NoReadQuestions;                     //没认真读题
    public float NoReadQuestions_Percent;
    public int miscalculation;                      //计算错误
    public float miscalculation_Percent;
    public int NoRememberKnowledgeNum;              //没记住知识点
    public float NoRememberKnowledgeNum_Percent;
    public int NoKnowledgeNum;                      //没理解知识点

    public int WeiXueXiNum;                         //未学习
    public int WeiCeShiNum;                         //未测试
    public int WeiDaBiaoNum;                        //未达标
    public float WeiDaBiaoNum_Percent;
    public string WeiDaBiaoStr;                     //已测结果中未达标的百分数
    public int DaBiaoNum;                           //达标
    public float DaBiaoNum_Percent;
    public int YouXiuNum;                           //优秀
    public int LearningAssessment_Level;            //学习评估等级

    public float currentPage;                       //学到的页数
    public UnitModel[] unitModelArr;
}
