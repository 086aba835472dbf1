namespace Meldanix.Workflow
{
    /// <summary>
    /// The ways in which work items can be sorted
    /// </summary>
    public enum WorkItemSortType
    {
        /// <summary>
        /// Zero is the default value of this enum, so an unset or uninitialised sort field reads as
        /// None rather than as a real sort key.
        /// </summary>
        None = 0,

        /// <summary>
        /// The numeric values may be stored or passed across boundaries, so existing numbers should
        /// not be renumbered when members are added.
        /// </summary>
        UniqueId = 1,

        EntryDate = 2,

        Priority = 3,

        Name = 4,

        /// <summary>
        /// The two content-specific members are generic slots; what they sort by is decided outside
        /// this enum.
        /// </summary>
        ContentSpecific1 = 5,

        ContentSpecific2 = 6,

        CurrentStep = 7,

        DocumentDescription = 8,

        ReceivedDate = 9,

        /// <summary>The date the item entered the queue, under the name the queue query sorts by.</summary>
        Date = EntryDate
    }
}
