/*
 * Base for deserializers that read both single elements and lists: subclasses supply Deserialize
 * and CreateItemList. DeserializeList creates an empty list, deserializes each element in order
 * and adds every result, including any null returned by Deserialize.
 */
using Meldanix.Types;
using System.Collections.Generic;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
	internal abstract class FullDeserializer<TItem, TItemList> : IElementDeserializer<TItem>, IElementListDeserializer<TItem, TItemList> 
		where TItemList : class, IList<TItem>
	{
		public Application Application { get; }

		protected FullDeserializer(Application application)
		{
			this.Application = application;
		}

		public abstract TItem Deserialize(Meldanix.Types.Element element);

		public abstract TItemList CreateItemList();

		public virtual TItemList DeserializeList(ElementList elementList)
		{
			TItemList itemList = CreateItemList();
			foreach (Meldanix.Types.Element element in elementList)
			{
				itemList.Add(Deserialize(element));
			}
			return itemList;
		}
	}
}
