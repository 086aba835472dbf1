namespace Meldanix.Core.Applications.AgendaMinutes.Entity
{
    /// <summary>
    /// Interface for AMP tree items.
    /// </summary>
    public interface ITreeItemEntity
    {
        /// <summary>
        /// The parent item's ID.
        /// </summary>
        long ParentId { get; set; }
    }
}
