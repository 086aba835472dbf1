/*
 * Base for single-item serializers, with a helper that joins the IDs of indexed values using
 * commas.
 */
using Meldanix.Types;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
	internal abstract class ItemSerializer<TItem> : IElementSerializer<TItem>
	{
		private readonly string Delimiter = ",";

		protected string SerializeAsIDList<T>(IList<T> values) where T : IIndexedByID
		{
			StringBuilder stringBuilder = new StringBuilder(32);
			foreach (T value in values)
			{
				// The separator goes before every ID but the first, so IDs 3, 7 and 12 give
				// "3,7,12" and an empty list gives "".
				if (stringBuilder.Length != 0)
				{
					stringBuilder.Append(this.Delimiter);
				}
				stringBuilder.Append(value.ID);
			}
			return stringBuilder.ToString();
		}

		public abstract Meldanix.Types.Element Serialize(TItem item);
	}
}
