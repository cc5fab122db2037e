/*
 * Popup with two buttons that Start wires up. One loads the DoAnswer scene. The other restores the
 * KnowledgeManager.EselfClass background, hands the current meta to its start-challenge component,
 * runs a memory clean and destroys the popup.
 */
using UnityEngine;

public class Challenge_Tips : MonoBehaviour
{

    public GameObject BackButton;

    public GameObject StackButton;


    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(BackButton).onClick = backButtonOnClick;

        UIEventListener.Get(StackButton).onClick = StackButtonOnClick;

    }

    void StackButtonOnClick(GameObject go)
    {

        Application.LoadLevel("DoAnswer");


    }

    void backButtonOnClick(GameObject go)
    {
        // When EselfClass is null the popup is still cleaned up and destroyed; only the restore
        // step is skipped.
        if (KnowledgeManager.EselfClass != null)
        {
            KnowledgeManager.EselfClass.Background.SetActive(true);
            KnowledgeManager.EselfClass.StartChallenge.GetComponent<JLstartChallenge>().SetMeta(KnowledgeManager.meta);
        }
        CleanRam.ThreadCleanRam.CleanRamAll();
        Destroy(gameObject);

    }
}
