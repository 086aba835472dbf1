namespace Meldanix.WorkView.Internal
{
  /// <summary>
  /// A collection of data addresses taken from a query.
  /// </summary>
  public interface IDataAddressList
  {
    /// <summary>
    /// Gets the list of data addresses found within the query.
    /// </summary>
    IDataAddress[] DataAddresses { get; }
  }
}
