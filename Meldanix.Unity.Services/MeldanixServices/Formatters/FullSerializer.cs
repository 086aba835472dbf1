/*
 * Base for serializers that write one item or a collection: subclasses supply Serialize and
 * ElementListName. SerializeList adds each serialized item, in enumeration order, to an
 * ElementList named by ElementListName, or to one with an empty name when that property is null.
 */
using Meldanix.Types;
using System.Collections.Generic;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
	internal abstract class FullSerializer<TItem> : IElementSerializer<TItem>, IElementListSerializer<TItem>
	{
		protected abstract string ElementListName { get; }

		public abstract Meldanix.Types.Element Serialize(TItem item);

		public virtual ElementList SerializeList(ICollection<TItem> list)
		{
			ElementList elementList = new ElementList(ElementListName ?? string.Empty);
			IEnumerator<TItem> enumerator = list.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					TItem current = enumerator.Current;
					elementList.Add(Serialize(current));
				}
			}
			finally
			{
				if (enumerator != null)
				{
					enumerator.Dispose();
				}
			}
			return elementList;
		}
	}
}
