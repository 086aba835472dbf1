namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// Represents an object that can be sequenced in a collection.
  /// </summary>
  public interface ISequencable
  {
    /// <summary>
    /// Sort position within the collection.
    /// </summary>
    long Sequence { get; }
  }
}
