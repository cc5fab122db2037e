/*
 * Reads a question id typed into a child UIInput and checks that the current book has a question
 * with that id. If it does, it records the matching knowledge meta and the question id in static
 * state and loads the DoAnswer scene; if not, it shows the child warning window. Start fills any
 * unassigned references from the children or from the parent's KnowledgeManager, so it has to run
 * before a click does anything.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using LitJson;
using DataModel;
public class BrowseQuestionOne : MonoBehaviour
{
    public UIInput browseInput;
    public WarningWindow warningWindow;

    public KnowledgeManager knowledegManager;
    // Use this for initialization
    void Start()
    {
        if (browseInput == null)
        {
            browseInput = transform.GetComponentInChildren<UIInput>();
        }

        if (warningWindow == null)
        {
            warningWindow = transform.GetComponentInChildren<WarningWindow>();
        }


        if (knowledegManager == null)
        {
            knowledegManager = transform.parent.GetComponent<KnowledgeManager>();
        }
    }

    /// <summary>
    /// Only an id that fits an int opens the question; any other input, such as "3.5" or a very
    /// long digit string, shows the warning.
    /// </summary>
    public void OnQuestionBrowseoneOneStart()
    {
        if (browseInput == null)
        {
            return;
        }

        //输入的内容

        string MatchingLabelStr = @"^-?\d+\.?\d*$";
        int qid;
        if (Regex.IsMatch(browseInput.label.text, MatchingLabelStr) && int.TryParse(browseInput.label.text, out qid))
        {

            // DataApi returns the question with this id in KnowledgeManager.BookID as JSON, mapped
            // here to an array; an empty array means no such question and leads to the warning.
            QUESTION[] Browse_question = JsonMapper.ToObject<QUESTION[]>(DataApi.getInstance().Questiobyid(int.Parse(browseInput.label.text), KnowledgeManager.BookID, 1));

            if (Browse_question.Length >= 1)
            {

                // Scans every unit's metaData for an entry whose string id equals the meta id. The
                // last match wins, and when nothing matches, KnowledgeManager.meta keeps its
                // earlier value.
                int metaId = DataApi.getInstance().MetaByqid(int.Parse(browseInput.label.text), KnowledgeManager.BookID);

                for (int i = 0; i < knowledegManager.unitMeta.Length; i++)
                {
                    for (int j = 0; j < knowledegManager.unitMeta[i].metaData.Count; j++)
                    {
                        if (metaId.ToString() == knowledegManager.unitMeta[i].metaData[j].id)
                        {
                            KnowledgeManager.meta = knowledegManager.unitMeta[i].metaData[j];
                        }
                    }

                }


                // Static fields keep their values across the Application.LoadLevel below, which
                // discards the objects of this scene.
                AnswerManager.browseQuestionid = int.Parse(browseInput.label.text);
                AnswerManager.curr = CurrentWindow.QUESTIONBROWSEONE;

                GameUIManger.getInstance().lastPage = GameUIManger.LastWindow.HAILISHUXUE;
                Application.LoadLevel("DoAnswer");
            }
            else
            {
                if (warningWindow != null)
                {

                    warningWindow.ShowWindow(true);
                }
            }


        }
        else
        {
            if (warningWindow != null)
            {

                warningWindow.ShowWindow(true);
            }
        }


    }
}
