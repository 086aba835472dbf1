namespace Meldanix.Core.Collaboration
{
    /// <summary>
    /// Value 3 is not used, so AgendaManagerAgendaItem is 4.
    /// </summary>
    public enum PostObjectType
    {
        DiscussionGroup = 0,
        Document = 1,
        WorkviewObject = 2,
        // WorkView's name for its objects' posts (the object purge).
        WorkView = WorkviewObject,
        AgendaManagerAgendaItem = 4
    }
}
