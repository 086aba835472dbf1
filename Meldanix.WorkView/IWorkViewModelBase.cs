namespace Meldanix.WorkView
{
    /// <summary>
    /// Base interface for all strongly-typed model objects for WorkView resources, attributes, etc.
    /// </summary>
    public partial interface IWorkViewModelBase
    {
        /// <summary>
        /// ID and Name can be set, so callers may rename or re-key a model.
        /// </summary>
        long ID { get; set; }
        string Name { get; set; }
    }
}
