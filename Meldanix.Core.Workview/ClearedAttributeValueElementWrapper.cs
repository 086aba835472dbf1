/*
 * Exposes a cleared attribute value element's numeric id through the WorkView wrapper interface,
 * with one wrapper per element.
 */
using System.Collections.Generic;
using Meldanix.Types;
using IClearedAttributeValueElementWrapper =
	Meldanix.WorkView.Unity.ElementWrappers.IClearedAttributeValueElementWrapper;

namespace Meldanix.Core.Workview
{
	class ClearedAttributeValueElementWrapper
		: IClearedAttributeValueElementWrapper
	{
		private readonly Element _element;

		/// <summary>
		/// Keeps the order of the elements, so an empty list gives an empty list.
		/// </summary>
		public static List<IClearedAttributeValueElementWrapper>
			CreateFromElementList(ElementList elements)
		{
			var rtn = new List<IClearedAttributeValueElementWrapper>();

			foreach (var element in elements)
			{
				rtn.Add(new ClearedAttributeValueElementWrapper(element));
			}

			return rtn;
		}

		public ClearedAttributeValueElementWrapper(Element element)
		{
			this._element = element;
		}

		public long ID
		{
			// Convert.ToInt64 turns a null id into 0.
			get { return System.Convert.ToInt64(_element["id"]); }
		}
	}
}
