/*
 * Declares the public component service for active screens and views. An internal extension adds
 * lookups by class, ID and UUID, view items per screen, template and view, and component property
 * writes.
 */
using Meldanix.WorkView.Internal;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Solutions
{
	public interface IComponentService
	{
		ICoreObjectList<IScreen> GetActiveScreens(string dataSourceName);

		ICoreObjectList<IView> GetActiveViews(string dataSourceName);

		IView ActiveViewFromID(
			string dataSourceName,
			long viewId);
	}

	/// <summary>
	/// Extends the public interface, so any implementation must also provide its three members. Its
	/// GetActiveScreens and GetActiveViews are overloads with an extra parameter that return
	/// IReadOnlyList.
	/// </summary>
	internal interface IComponentServicePrivate : IComponentService
	{
		// screens
		IScreen GetDefaultScreenByClassID(string dataSourceName, long classID);

		IScreen GetActiveScreenByID(string dataSourceName, long screenId);

		IScreen GetActiveScreenByUUID(string dataSourceName, Guid screenGuid);

		IReadOnlyList<IScreen> GetActiveScreens(string dataSourceName, long classID);

		// viewitems
		ICoreObjectList<IViewItem> GetActiveViewItemsForScreenForUser(string dataSourceName, IScreen screen, IUser user, IEnumerable<IUserGroup> userGroups, IUserGroupMap ugMap);

		ICoreObjectList<IViewItem> GetActiveViewItemsForTemplatedComponent(string dataSourceName, ITemplatedComponent templatedComponent);

		ICoreObjectList<IViewItem> GetActiveViewItemsForView(string dataSourceName, IView view);

		// screens + viewitems
		IReadOnlyList<IView> GetActiveViews(string dataSourceName, IScreen screen);

		IV3Component GetActiveTemplateByUUID(string dataSourceName, Guid contentTemplateUUID);

		/// <summary>
		/// Property writes take the data source name and the IComponentProp, not a session.
		/// </summary>
		void InsertProperty(
			string dataSourceName,
			IComponentProp prop);

		void UpdateProperty(
			string dataSourceName,
			IComponentProp prop);

		void DeleteProperty(
			string dataSourceName,
			IComponentProp prop);
	}
}
