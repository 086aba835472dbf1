/*
 * Presents a filter constraint element's address, comparison value, and operator, grouping and
 * connector codes through the WorkView wrapper interface, reading each one from Properties on
 * access.
 */
using System.Collections.Generic;
using Meldanix.Types;
using IFilterConstraintElementWrapper =
	Meldanix.WorkView.Unity.ElementWrappers.IFilterConstraintElementWrapper;

namespace Meldanix.Core.Workview
{
	class FilterConstraintElementWrapper
		: IFilterConstraintElementWrapper
	{
		private readonly Element _element;

		/// <summary>
		/// Wraps each element in order, so empty input gives an empty list.
		/// </summary>
		public static List<IFilterConstraintElementWrapper>
			CreateFromElementList(ElementList elements)
		{
			var rtn = new List<IFilterConstraintElementWrapper>();

			foreach (var element in elements)
			{
				rtn.Add(new FilterConstraintElementWrapper(element));
			}

			return rtn;
		}

		public FilterConstraintElementWrapper(Element element)
		{
			this._element = element;
		}

		public string NamedDottedAddress
		{
			// ToString is called directly, so this entry must not be null.
			get { return _element.Properties["NamedDottedAddress"].ToString(); }
		}

		public object Value
		{
			// Returns the value as a string even though the interface types it as object.
			get { return System.Convert.ToString(_element.Properties["Value"]); }
		}

		public Meldanix.WorkView.wvOperator Operator
		{
			get
			{
				// Each code is converted to long and cast without checking that it is a defined
				// enum value.
				return (Meldanix.WorkView.wvOperator) System.Convert.ToInt64(
					_element.Properties["Operator"]);
			}
		}

		public Meldanix.WorkView.wvGrouping Grouping
		{
			get
			{
				return (Meldanix.WorkView.wvGrouping) System.Convert.ToInt64(
					_element.Properties["Grouping"]);
			}
		}

		public Meldanix.WorkView.wvConnector Connector
		{
			get
			{
				return (Meldanix.WorkView.wvConnector) System.Convert.ToInt64(
					_element.Properties["Connector"]);
			}
		}
	}
}
