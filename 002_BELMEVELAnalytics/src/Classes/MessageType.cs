namespace BELMEVEL.Analytics
{
    /// <summary>
    /// The dialog kinds MsgClass.Display shows. The other names the forms use are the same four
    /// kinds: YesNo asks (Yes/No buttons), OK and ProcessCompleted inform, Exclamation warns and
    /// Error is critical.
    /// </summary>
    public enum MessageType
    {
        Query,
        Information,
        Warning,
        Critical,
        YesNo = Query,
        OK = Information,
        mtInformation = Information,
        ProcessCompleted = Information,
        Exclamation = Warning,
        Error = Critical,
        CriticalLogOnly = Critical
    }
}
