public enum CurrentWindow
{
    DOANSWER,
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
