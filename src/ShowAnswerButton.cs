/*
 * When clicked, asks the AnswerManager to show the answer, using the parent's AnswerManager if
 * none is assigned.
 */
using UnityEngine;


/// <summary>
/// 答案按钮
/// </summary>
public class ShowAnswerButton : MonoBehaviour
{
	public AnswerManager answerManager; // 答案的控制脚本
	
	void Start()
	{
		if(answerManager == null)
			answerManager = transform.parent.GetComponent<AnswerManager>();
	}

	void OnClick()
	{
		if(answerManager != null)
		{
			answerManager.ShowAnswer();
		}
	}
}
