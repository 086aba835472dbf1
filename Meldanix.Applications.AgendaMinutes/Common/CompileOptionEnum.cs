namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum CompileOptionEnum {
        SiblingSpacing = 0,
        ChildSpacing = 1,
        ActionSpacing = 2,
        MinutesSpacing = 3,
        MotionsSpacing = 4,
        VotesSpacing = 5,
        ExcludeSelected = 6,
    }
}
