namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Represents a transient object.
  /// </summary>
  public interface ITransientInfo
  {
    /// <summary>
    /// The type of transient.
    /// </summary>
    TransientType TransientType { get; }

    /// <summary>
    /// Time Period Source or Equation Source.
    /// </summary>
    string SourceSpec { get; set; }

    /// <summary>
    /// Caches metadata to resolve the transient from a manifest.
    /// </summary>
    IEquationManifest Manifest { get; set; }

    /// <summary>
    /// The attribute that this transient belongs to.
    /// </summary>
    IAttribute Attribute { get; }

    /// <summary>
    /// Gets the ID of the transient object.
    /// </summary>
    long ID { get; }
  }
}
