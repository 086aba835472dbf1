using Meldanix.Data;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface for Repository Property.
  /// </summary>
  public interface IRepositoryProperty : ICoreObjectIndexedById {
    /// <summary>
    /// ID uniquely identifying the property.
    /// </summary>
    long ID { get; }
    /// <summary>
    /// The name of the property.
    /// </summary>
    string PropertyName { get; }
    /// <summary>
    /// The value of the property.
    /// </summary>
    string PropertyValue { get; }
    /// <summary>
    /// The description of the property.
    /// </summary>
    string Description { get; }
  }
}
