/*
 * Holds the app's shared state in one lazily made instance and turns the server's question data
 * into QuestionModel objects through SaveQuestionApi. ConvertedIntoQuestion maps the question
 * array into questModel, giving each model the question id as its QID. ConvertedToQuestModel
 * builds topic from singleQuestion, and ConvertedShowWrongQuest reads topic.questModel to fill
 * showTopic with the result, so it must run after a topic with a model has been set.
 * ToQuestModelBack rebuilds the models of a returned task result, pairing questionModel and
 * showQuestionModel by index. getMeta looks up a knowledge point by id across every unit's
 * metaData.
 */
using UnityEngine;
using DataModel;
using LitJson;

/// <summary>
/// The shared state of the running app: the server's port list, the logged-in user and the
/// models the screens pass to each other.
/// </summary>
public class ShareData
{
	private static ShareData instance;
	/// <summary>
	/// The instance is created on the first call, and every later caller gets that same object, so
	/// a field set by one screen is what the next one reads.
	/// </summary>
	public static ShareData getInstance()
	{
		if (instance == null)
			instance = new ShareData();
		return instance;
	}

	public ProtListModel protModel;
	public UesrInfoLogin UesrInfoLoginModel;
	public UnitMetaAll[] unitMetaModel;
	public UserEduInfo userEduModel;
	public LearnStateInfo learnInfoModel;
	public StaticTime staticTime;

	// question members
	//题目
	public QUESTION[] question;
	public QuestionModel[] questModel;
	//任务结果
	public MetaTaskBack metaTaskBack;
	//再做一题
	public QUESTION singleQuestion;
	public TopicModel topic;
	public ShowTopicModel showTopic;

	//把题目(ucontent)转换为题型模型
	public void ConvertedIntoQuestion()
	{
		// The array is replaced on each call and keeps the order and length of question; an empty
		// question array gives an empty questModel.
		questModel = new QuestionModel[question.Length];
		for (int i = 0; i < question.Length; i++)
		{
			questModel[i] = ToQuestModel(question[i]);
		}
	}

	QuestionModel ToQuestModel(QUESTION _question)
	{
		QuestionModel model = SaveQuestionApi.GetInstance().JsonStrToQuestionModel(_question.ucontent, _question.typecode);
		// The numeric question id is stored as text, so a model can be matched back to its
		// question.
		model.QID = _question.id.ToString();
		return model;
	}

	//按id取知识点
	public Meta getMeta(string _id)
	{
		// Units are searched in array order and the first match wins; null is returned when no
		// unit holds the id.
		for (int i = 0; i < unitMetaModel.Length; i++)
		{
			Meta meta = unitMetaModel[i].metaData.Find(m => m.id == _id);
			if (meta != null)
			{
				return meta;
			}
		}
		return null;
	}

	//再做一题: singleQuestion -> topic
	public void ConvertedToQuestModel()
	{
		topic = new TopicModel();
		topic.id = singleQuestion.id.ToString();
		topic.typecode = singleQuestion.typecode;
		// content holds the whole question serialized by LitJson, while ipad keeps only its
		// ucontent, which ToQuestModel parses.
		topic.content = JsonMapper.ToJson(singleQuestion);
		topic.ipad = singleQuestion.ucontent;
		topic.questModel = ToQuestModel(singleQuestion);
	}

	//做完的再做一题 -> showTopic
	public void ConvertedShowWrongQuest()
	{
		QuestionModel model = topic.questModel;
		showTopic = new ShowTopicModel();
		showTopic.qid = topic.id;
		showTopic.questionModel = topic;
		showTopic.questModel = model;
		showTopic.consume = model.LastTime.ToString();
		showTopic.right = model.IsTrueOrFalse ? "1" : "0";
		showTopic.answer = model.GetResult();
		showTopic.answerData = SaveQuestionApi.GetInstance().QuestionModelToJsonStr(model);
		showTopic.reason = "0";
	}

	//服务器返回的任务结果: 每题按作答数据(无则按题目)读回模型
	public void ToQuestModelBack()
	{
		// The two arrays are paired by index, so showQuestionModel must be at least as long as
		// questionModel.
		for (int i = 0; i < metaTaskBack.questionModel.Length; i++)
		{
			TopicModel t = metaTaskBack.questionModel[i];
			ShowTopicModel s = metaTaskBack.showQuestionModel[i];
			// The saved answer data is preferred; when it is null or empty, the question content
			// in ipad is parsed instead.
			string json = string.IsNullOrEmpty(s.answerData) ? t.ipad : s.answerData;
			t.questModel = SaveQuestionApi.GetInstance().JsonStrToQuestionModel(json, t.typecode);
			t.questModel.QID = t.id;
			// Correctness is taken from the server's "1" flag, and it replaces whatever the parse
			// set.
			t.questModel.IsTrueOrFalse = s.right == "1";
			s.questionModel = t;
			s.questModel = t.questModel;
		}
	}
}
