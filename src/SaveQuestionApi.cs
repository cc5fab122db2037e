using LitJson;

/// <summary>
/// 题目数据的保存与读取: a model is written as its JSON (layout, correct answers, the answers given,
/// time, right/wrong); the same text, or a row's layout JSON (ucontent), reads back into the model
/// of its type.
/// </summary>
public class SaveQuestionApi
{
    private static SaveQuestionApi instance;
    public static SaveQuestionApi GetInstance()
    {
        if (instance == null)
        {
            instance = new SaveQuestionApi();
        }
        return instance;
    }

    public string QuestionModelToJsonStr(QuestionModel _model)
    {
        return JsonMapper.ToJson(_model);
    }

    //按题型读出模型, 未知题型为 null
    public QuestionModel JsonStrToQuestionModel(string _json, string _type)
    {
        QuestionModel model = null;
        switch (_type)
        {
            case "A1": model = JsonMapper.ToObject<A1Model>(_json); break;
            case "A2": model = JsonMapper.ToObject<A2Model>(_json); break;
            case "B1": model = JsonMapper.ToObject<B1Model>(_json); break;
            case "B2": model = JsonMapper.ToObject<B2Model>(_json); break;
            case "D1": model = JsonMapper.ToObject<D1Model>(_json); break;
            case "E1": model = JsonMapper.ToObject<E1Model>(_json); break;
            case "E2": model = JsonMapper.ToObject<E2Model>(_json); break;
            case "F1": model = JsonMapper.ToObject<F1Model>(_json); break;
        }
        if (model != null)
        {
            model.BaseType = _type;
        }
        return model;
    }
}
