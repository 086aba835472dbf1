/*
 * Declares storage of named and per-user client layouts for a named data source. Layout XML is
 * loaded into an XmlDocument from an obblobnum value, and named layouts carry user group
 * assignments. Single lookups of a named or user layout may return null, and the save and delete
 * methods accept a nullable setting. SaveNamedLayoutSetting returns a long, unlike the void
 * user-layout save.
 */
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using System.Xml;
using Meldanix.Workflow.Canvas;
using Meldanix.Workflow.Shared;

#nullable enable

namespace Meldanix.Workflow.Data
{
	public interface IUnityClientLayoutDataAccess
	{
		IEnumerable<long> GetUserGroupsForNamedLayout(string dataSourceName, long layoutId);

		XmlDocument LoadLayoutXmlData(string dataSourceName, long obblobnum);

		INamedLayoutSetting? GetNamedLayout(string dataSourceName, long layoutId);

		void DeleteNamedLayoutSetting(string dataSourceName, INamedLayoutSetting? setting);

		ICoreObjectList<IUserLayoutSetting> GetAllUserLayoutSettings(string dataSourceName, long userId);

		ICoreObjectList<INamedLayoutSetting> GetNamedLayoutSettingsForUser(string dataSourceName, long usernum);

		IUserLayoutSetting? GetUserLayoutSettings(string dataSourceName, long userId, LayoutType type);

		ICoreObjectList<INamedLayoutSetting> GetAllNamedLayouts(string dataSourceName);

		void SaveUserLayoutSetting(string dataSourceName, IUserLayoutSetting? setting);

		long SaveNamedLayoutSetting(string dataSourceName, INamedLayoutSetting? setting);
	}
}
