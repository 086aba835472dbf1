namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// The names under which repository command data carries a WorkView item's data model values.
    /// </summary>
    public static class RepositoryToDataModel
    {
        /// <summary>
        /// The element names of the command data the mobile app page handler reads.
        /// </summary>
        public static class Elements
        {
            public const string ID = PropertyNames.ID;
        }
    }
}
