/*
 * Presents a sort element's address and sort type code through the WorkView wrapper interface,
 * reading both from Properties on each access.
 */
using System.Collections.Generic;
using Meldanix.Types;
using IFilterSortElementWrapper =
	Meldanix.WorkView.Unity.ElementWrappers.IFilterSortElementWrapper;

namespace Meldanix.Core.Workview
{
	class FilterSortElementWrapper
		: IFilterSortElementWrapper
	{
		private readonly Element _element;

		/// <summary>
		/// Wraps each element in order, so empty input gives an empty list.
		/// </summary>
		public static List<IFilterSortElementWrapper>
			CreateFromElementList(ElementList elements)
		{
			var rtn = new List<IFilterSortElementWrapper>();

			foreach (var element in elements)
			{
				rtn.Add(new FilterSortElementWrapper(element));
			}

			return rtn;
		}

		public FilterSortElementWrapper(Element element)
		{
			this._element = element;
		}

		public string NamedDottedAddress
		{
			// The entry must not be null, because ToString is called on it directly.
			get { return _element.Properties["NamedDottedAddress"].ToString(); }
		}

		public Meldanix.WorkView.SortType SortType
		{
			get
			{
				return (Meldanix.WorkView.SortType) System.Convert.ToInt64(
					_element.Properties["SortType"]);
			}
		}
	}
}
