/*
 * Holds one fixed set of display columns for external text results, built once in the static
 * constructor. The columns are document name, file name, document type and MIME type, at display
 * indexes 0 to 3, all visible and sorted ascending. Every caller, including
 * ExternalTextGenericResults.DisplayItems, gets the same list instance.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Compatibility
{
	public static class ExternalTextDisplayColumns
	{
		private static QueryDisplayItemList _qdiList;

		public static QueryDisplayItemList ExternalTextDisplayItemList
		{
			get
			{
				return _qdiList;
			}
		}

		static ExternalTextDisplayColumns()
		{
			//init new default
			List<QueryDisplayItem> list = new List<QueryDisplayItem>();
			QueryDisplayItem item;

			//Document Name
			item = new QueryDisplayItem(DisplayItemAttribute.DocumentName);
			item.SortOrder = DisplayItemOrder.Ascending;
			item.DisplayIndex = 0;
			item.Display = true;
			// The widths are 250, 350, 75 and 50 for the four columns in order.
			item.ColumnWidth = 250;
			list.Add(item);

			//File name
			item = new QueryDisplayItem(DisplayItemAttribute.FileName);
			item.SortOrder = DisplayItemOrder.Ascending;
			item.DisplayIndex = 1;
			item.Display = true;
			item.ColumnWidth = 350;
			list.Add(item);

			//Document Type
			item = new QueryDisplayItem(DisplayItemAttribute.DocumentTypeName);
			item.SortOrder = DisplayItemOrder.Ascending;
			item.DisplayIndex = 2;
			item.Display = true;
			item.ColumnWidth = 75;
			list.Add(item);

			//MIME type
			item = new QueryDisplayItem(DisplayItemAttribute.MimeType);
			item.SortOrder = DisplayItemOrder.Ascending;
			item.DisplayIndex = 3;
			item.Display = true;
			item.ColumnWidth = 50;
			list.Add(item);


			_qdiList = new QueryDisplayItemList(list);
		}

	}
}
