/*
 * Presents a column element's display name and attribute type through the WorkView wrapper
 * interface, reading the element afresh on each access.
 */
using System.Collections.Generic;
using Meldanix.Types;
using IAddedColumnElementWrapper
    = Meldanix.WorkView.Unity.ElementWrappers.IAddedColumnElementWrapper;

namespace Meldanix.Core.Workview
{
	class AddedColumnElementWrapper : IAddedColumnElementWrapper
	{
		private readonly Element _element;

		/// <summary>
		/// Wraps each element in order, so an empty list yields an empty result.
		/// </summary>
		public static List<IAddedColumnElementWrapper> CreateFromElementList(
			ElementList elements)
		{
			var rtn = new List<IAddedColumnElementWrapper>();

			foreach (var element in elements)
			{
				rtn.Add(new AddedColumnElementWrapper(element));
			}

			return rtn;
		}

		public AddedColumnElementWrapper(Element element)
		{
			this._element = element;
		}

		public string DisplayName
		{
			get { return (string) _element.GetProperty("displayName"); }
		}

		public Meldanix.WorkView.AttributeType Type
		{
			get
			{
				// The enum cast does not check that the converted number is a defined value.
				return (Meldanix.WorkView.AttributeType) System.Convert.ToInt64(
					_element.GetProperty("type"));
			}
		}
	}
}
