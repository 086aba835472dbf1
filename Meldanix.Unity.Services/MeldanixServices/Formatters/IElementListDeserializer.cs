/*
 * Contract for building a typed list of items from an ElementList; the list type must be a
 * reference type that implements IList<TItem>.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal interface IElementListDeserializer<TItem, TItemList>
    where TItemList : class, IList<TItem>
  {
    TItemList CreateItemList();
    TItemList DeserializeList(ElementList elementList);
  }
}
