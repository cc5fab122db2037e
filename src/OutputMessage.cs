/// <summary>
/// CHECK shares DOANSWER's value 0, so the two compare equal and TASKFINISH is 1.
/// </summary>
public enum CurrentWindow
{
    DOANSWER,
    CHECK = DOANSWER,
    TASKFINISH,
    WRONGTITLE,
    UNITTEST,
    SIGN,
    WRONGTITLELIST,
    QUESTIONBROWSEALL,
    QUESTIONBROWSEONE
}

public enum StateEnum
{
    unstudied,
    EmptyKnowledge,
    DefaultKnowledge,
    _Uptostandard,
    _5Starstandard,
    Invisible
}
