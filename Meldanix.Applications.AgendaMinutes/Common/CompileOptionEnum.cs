namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>
    /// The kinds of compile (line spacing) options of a meeting type, stored as amcompileitem.
    /// Child and sibling spacing are 1 and 2, as the meeting type entity's validation reads them;
    /// those two are kept per tree level.
    /// </summary>
    public enum CompileOptionEnum {
        ChildSpacing = 1,
        SiblingSpacing = 2,
        ActionSpacing = 3,
        MinutesSpacing = 4,
        MotionsSpacing = 5,
        VotesSpacing = 6,
        ExcludeSelected = 7,
    }
}
