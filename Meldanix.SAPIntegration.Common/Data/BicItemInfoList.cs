using System.Collections.Generic;

namespace Meldanix.SAPIntegration.Common.Data
{
	/// <summary>
	/// Class BicItemInfoList
	/// </summary>
	public class BicItemInfoList
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BicItemInfoList"/> class.
		/// </summary>
		public BicItemInfoList()
		{
			BicItemList = new List<BicItemInfo>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BicItemInfoList"/> class.
		/// </summary>
		/// <param name="dataList">The data list.</param>
		public BicItemInfoList(List<BicItemInfo> dataList)
		{
			// The caller's list is kept as is, not copied, so changes made on either side show up
			// on both.
			BicItemList = dataList;
		}

		/// <summary>
		/// Gets the bic item information list.
		/// </summary>
		/// <returns>List&lt;BicItemInfo&gt;.</returns>
		public List<BicItemInfo> GetBicItemInfoList()
		{
			// This returns the live internal list, so callers can add to it or remove from it
			// directly.
			return BicItemList;
		}

		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>The count.</value>
		public long Count => BicItemList.Count;

		/// <summary>
		/// Adds the specified bic item.
		/// </summary>
		/// <param name="bicItem">The bic item.</param>
		public void Add(BicItemInfo bicItem)
		{
			BicItemList.Add(bicItem);
		}

		/// <summary>
		/// Finds the specified value.
		/// </summary>
		/// <param name="val">The value.</param>
		/// <returns>BicItemInfo.</returns>
		public BicItemInfo Find(long val)
		{
			// This is a linear scan that returns the first item with a matching ID, so duplicate
			// IDs hide the later items.
			foreach (var f in BicItemList)
			{
				if (f.ID == val) return f;
			}
			// When no item matches, the result is null rather than an exception.
			return null;
		}


		private readonly List<BicItemInfo> BicItemList;
	}
}
