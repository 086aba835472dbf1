/*
 * Presents a view element's id and name, plus a list of action wrappers built from its
 * RemovedActions entry, reading the element on every access.
 */
using System.Collections.Generic;
using Meldanix.Types;
using IViewActionElementWrapper
	= Meldanix.WorkView.Unity.ElementWrappers.IViewActionElementWrapper;
using IViewElementWrapper
	= Meldanix.WorkView.Unity.ElementWrappers.IViewElementWrapper;

namespace Meldanix.Core.Workview
{
	class ViewElementWrapper : IViewElementWrapper
	{
		private readonly Element _element;

		public static List<IViewElementWrapper> CreateFromElementList(
			ElementList elements)
		{
			var rtn = new List<IViewElementWrapper>();

			foreach (var element in elements)
			{
				rtn.Add(new ViewElementWrapper(element));
			}

			return rtn;
		}

		public ViewElementWrapper(Element element)
		{
			_element = element;
		}

		public long Id
		{
			get { return System.Convert.ToInt64(_element.GetProperty("ID")); }
		}

		public string Name
		{
			get { return (_element.GetProperty("Name")).ToString(); }
		}

		/// <summary>
		/// Builds a new list on each get, so a caller that changes it does not affect the element
		/// or later reads.
		/// </summary>
		public IList<IViewActionElementWrapper> Actions
		{
			get { return GetRemovedActions(); }
		}

		private IList<IViewActionElementWrapper> GetRemovedActions()
		{
			var removedActions = new List<IViewActionElementWrapper>();

			// The as cast leaves null for anything other than an ElementList, so this entry must
			// hold an ElementList for the loop to run.
			var removedActionsElement =
				_element.GetProperty("RemovedActions") as ElementList;
			foreach (var element in removedActionsElement)
			{
				var action = new ViewActionElementWrapper(element);
				removedActions.Add(action);
			}

			return removedActions;
		}
	}
}
