/*
 * Contract for turning a collection of items into one ElementList.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
  internal interface IElementListSerializer<TItem>
  {
    ElementList SerializeList(ICollection<TItem> list);
  }
}
