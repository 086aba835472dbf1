/*
 * Contract for turning one item into an Element.
 */
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  /// <summary>
  /// The in modifier makes the interface contravariant, so a serializer for a base type also serves
  /// derived types.
  /// </summary>
  internal interface IElementSerializer<in TItem>
  {
    Element Serialize(TItem item);
  }
}
