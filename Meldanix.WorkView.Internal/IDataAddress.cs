/*
 * Exposes a single data address string for an item.
 */
namespace Meldanix.WorkView.Internal
{
  public interface IDataAddress
  {
    string DataAddress { get; }
  }
}
