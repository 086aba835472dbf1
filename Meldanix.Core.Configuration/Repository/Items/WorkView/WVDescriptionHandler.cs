/*
 * Moves WorkView description records between the configuration repository and the database.
 * Serialize wraps each loaded rmdescription row in its own repository item. ExecuteCommand maps
 * the description id through the save context and then creates the row on Add or overwrites it on
 * Update. All other commands do nothing.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using FenteLor;
using System;
using System.Threading;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
	[RepositoryItem(RepositoryItemTypeGroup.WorkViewConfig, RepositoryItemType.Description, typeof(rmdescription), "rmdescriptionid", "rmdescriptionid")]
	internal class WVDescriptionHandler : WVRepositoryItemBase
	{
		public WVDescriptionHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{
		}

		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			RepositoryItemDataList repositoryItemDataList = new RepositoryItemDataList(ItemType);
			Meldanix.Data.DynamicQuery.DynamicQuery dynamicQuery = BuildInitialSerializeWhereClause<rmdescription>(context);
			foreach (rmdescription datum in dataAccess.LoadAll2<rmdescription>(dynamicQuery, dataAccess.DataSourceName))
			{
				try
				{
					// Unlike the data set handler, the item is built without an id, and carries
					// only the description row.
					ServerRepositoryItemData serverRepositoryItemData = new ServerRepositoryItemData();
					serverRepositoryItemData.AddDataObject(datum);
					repositoryItemDataList.AddItem(serverRepositoryItemData);
				}
				catch (Exception ex)
				{
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + datum.rmdescriptionid);
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return repositoryItemDataList;
		}

		/// <summary>
		/// Cancellation is never checked, and the same None result is returned for every command.
		/// </summary>
		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
			rmdescription dataObject = commandData.GetDataObject<rmdescription>();
			if (dataObject != null)
			{
				dataObject.rmdescriptionid = context.AllocateIDIfRequired(RepositoryItemType.Description, 0L, dataObject.rmdescriptionid);
			}
			switch (command)
			{
				case RepositoryCommandType.Add:
					dataAccess.CreateWVConfigurationObject(dataObject);
					break;
				case RepositoryCommandType.Update:
				{
					// Clearing IsNew marks the object as an existing row before it is used in the
					// update query.
					dataObject.IsNew = false;
					rmdescription rmdescription2 = dataObject;
					// The update sets the whole object's columns on the row whose rmdescriptionid
					// equals the mapped id, and is run through the legacy update path on the
					// repository's data source.
					IModifierQuery modifierQuery = Update<rmdescription>.Set.DataObject(rmdescription2).Where.Column(rmdescription.Columns.RMDESCRIPTIONID).Equals.ConstantValue(rmdescription2.rmdescriptionid)
						.EndQuery;
					dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, modifierQuery);
					break;
				}
			}
			return ExecuteCommandResults.None;
		}
	}
}
