namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// The names of command data properties that the client's WorkView commands write and the
    /// server's handlers read: an item's ID, a list of IDs, a sequence of IDs, and the ID of a
    /// document type association.
    /// </summary>
    public static class RepositoryKeyType
    {
        public const string ID = "ID";
        public const string IDList = "IDList";
        public const string Sequence = "Sequence";
        public const string DocTypeAssocID = "DocTypeAssocID";
    }
}
