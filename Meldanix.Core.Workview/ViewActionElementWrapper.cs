/*
 * Presents a view action element's id and name through the WorkView wrapper interface, reading
 * each one on access.
 */
using System.Collections.Generic;
using Meldanix.Types;
using IViewActionElementWrapper
	= Meldanix.WorkView.Unity.ElementWrappers.IViewActionElementWrapper;

namespace Meldanix.Core.Workview
{
	class ViewActionElementWrapper : IViewActionElementWrapper
	{
		private readonly Element _element;

		/// <summary>
		/// Wraps each element in order, so empty input gives an empty list.
		/// </summary>
		public static List<IViewActionElementWrapper> CreateFromElementList(
			ElementList elements)
		{
			var rtn = new List<IViewActionElementWrapper>();

			foreach (var element in elements)
			{
				rtn.Add(new ViewActionElementWrapper(element));
			}

			return rtn;
		}

		public ViewActionElementWrapper(Element element)
		{
			this._element = element;
		}

		public long Id
		{
			get { return System.Convert.ToInt64(_element.GetProperty("ID")); }
		}

		public string Name
		{
			// The name entry must not be null, since ToString is called on it.
			get { return (_element.GetProperty("Name")).ToString(); }
		}
	}
}
