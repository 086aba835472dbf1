namespace Meldanix.Workflow.Data
{
    /// <summary>
    /// The RELATIONSHIPTYPE stored in an org chart's userrelationship rows. The numbers are those
    /// of <see cref="RelationshipType"/> for the same relationships: a user reporting directly to
    /// a manager, an assistant, an ad hoc manager.
    /// </summary>
    public enum ORCHARTRELATIONSHIPTYPE : long
    {
        DirectReport = RelationshipType.Manager,
        Assistant = RelationshipType.Assistant,
        AdHoc = RelationshipType.AdHocManager,
    }
}
