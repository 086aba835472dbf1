namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// Whose signature the document was signed by rule looks for, as stored under SignedByType.
    /// The values follow the rule's report (SignedByEnum: User, Group, KeyType, Prop); the rule's
    /// execution names Group UserGroup, and Property CurrentUser (it reads the user from a
    /// configured property).
    /// </summary>
    public enum SignedByType : long
    {
        User = 0,
        Group = 1,
        KeywordType = 2,
        Property = 3,
        UserGroup = Group,
        CurrentUser = Property,
    }
}
