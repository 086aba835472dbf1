using Meldanix.Data;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface for QueueXTitle.
  /// Represents the window titles shown for this queue.
  /// </summary>
  public interface IQueueXTitle : ICoreObjectIndexedById {
    /// <summary>
    /// ID of the window
    /// </summary>
    long ID { get; }
    /// <summary>
    /// ID of the queue's window
    /// </summary>
    long WindowID { get; }
    /// <summary>
    /// ID of the title that this queue uses for the window
    /// </summary>
    long TitleID { get; }
  }
}
