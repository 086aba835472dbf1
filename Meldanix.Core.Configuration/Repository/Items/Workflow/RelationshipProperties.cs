namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
    /// <summary>
    /// The names of the properties a relationship element carries for a related item: its ID, and
    /// for an approval process's approval users the repository item type of the user (as the
    /// client's approval commands name it).
    /// </summary>
    internal static class RelationshipProperties
    {
        public const string ID = "ID";
        public const string ApprType = "ApprType";
    }
}
