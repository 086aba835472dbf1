/*
 * Contract for turning one Element into a TItem.
 */
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  /// <summary>
  /// The out modifier makes the interface covariant, so a deserializer of a derived type can be
  /// used where one of its base type is expected.
  /// </summary>
  internal interface IElementDeserializer<out TItem>
  {
    TItem Deserialize(Element element);
  }
}
