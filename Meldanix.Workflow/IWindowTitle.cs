using Meldanix.Data;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface for Window Title.
  /// Maps between window title strings and window types.
  /// </summary>
  public interface IWindowTitle : ICoreObjectIndexedById {
    /// <summary>
    /// The ID of the title.
    /// </summary>
    long ID { get; }
    /// <summary>
    /// The title text.
    /// </summary>
    string TitleText { get; }
  }
}
