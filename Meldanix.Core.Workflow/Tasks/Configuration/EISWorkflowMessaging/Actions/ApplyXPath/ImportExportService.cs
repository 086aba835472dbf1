/*
 * Handles the XPath action's repository references during export and import. Export lists the
 * message item type of each collection entry as an extra item to carry along. Import rewrites each
 * entry's message item type ID and XPath ID through the mapping table, then stores the
 * re-serialized collection. Both work only on the collection key, so a configuration without one
 * adds nothing and is not rewritten.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyXPath
{
	internal class ImportExportService : ImportExportServiceBase
	{
		public ImportExportService(ConfigurationModule module)
			: base(module)
		{
		}

		public override IEnumerable<ItemID> GetAdditionalItemsForExport(string dataSourceName, ITaskConfiguration configuration)
		{
			string collection;
			if (configuration.TryGetValue(Common.XPathCollection, out collection) &&
				!String.IsNullOrEmpty(collection))
			{
				var itemIDs = new List<ItemID>();
				// Adds one ID per entry with no de-duplication, so two entries on the same message
				// item type list it twice.
				foreach(XPathInfo xpath in XmlSerializerUtility.Deserialize<XPathInfoCollection>(collection).XPaths)
				{
					itemIDs.Add(xpath.MsgItemTypeItemID);
				}
				return itemIDs;
			}
			return Enumerable.Empty<ItemID>();
		}

		public override void GetUpdatedConfiguration(
			string dataSourceName,
			IDictionary<ImportId, long> mappings,
			ITaskConfiguration configuration,
			ITaskConfiguration updatedConfiguration)
		{
			string collection;
			if (configuration.TryGetValue(Common.XPathCollection, out collection) &&
				!String.IsNullOrEmpty(collection))
			{
				var settings = XmlSerializerUtility.Deserialize<XPathInfoCollection>(collection);
				foreach (var xpath in settings.XPaths)
				{
					var msgitemtypeid = new ImportId(RepositoryItemType.EISMessageItemType, xpath.MsgItemTypeID);
					long newMsgItemTypeID;
					// IDs with no mapping keep their old value. For example, item type 12 mapped
					// to 40 becomes 40, while an unmapped XPath 7 stays 7.
					if(mappings.TryGetValue(msgitemtypeid, out newMsgItemTypeID))
					{
						xpath.MsgItemTypeID = newMsgItemTypeID;
					}

					var xpathid = new ImportId(RepositoryItemType.EISMessageItemTypeXPath, xpath.XPathID);
					long newXPathID;
					if(mappings.TryGetValue(xpathid, out newXPathID))
					{
						xpath.XPathID = newXPathID;
					}
				}

				var newCollection = XmlSerializerUtility.Serialize<XPathInfoCollection>(settings);
				// Only updatedConfiguration is written. The stored string in the source
				// configuration is read but not changed.
				updatedConfiguration.Set("xpathcollection", newCollection);
			}
		}
	}
}
