/// <summary>
/// 任务: the questions of one challenge (or unit test) from start to finish.
/// </summary>
public class TaskApi
{
    private static TaskApi instance;
    public static TaskApi GetInstance()
    {
        if (instance == null)
        {
            instance = new TaskApi();
        }
        return instance;
    }

    //知识点任务开始
    public TaskModel Start(DataModel.Meta _meta, QuestionModel[] _quest)
    {
        TaskModel task = new TaskModel();
        task.questionModel = _quest;
        return task;
    }

    //单元测试开始
    public TaskModel StartUnitTest(DataModel.UnitMetaAll _unit, QuestionModel[] _quest)
    {
        return Start(null, _quest);
    }

    /// <summary>
    /// Stops every question, so a timer still running is closed and each question is graded, also
    /// those that were never left through next/previous.
    /// </summary>
    public TaskModel Stop(TaskModel _task)
    {
        for (int i = 0; i < _task.questionModel.Length; i++)
        {
            _task.questionModel[i].Stop();
        }
        return _task;
    }
}
