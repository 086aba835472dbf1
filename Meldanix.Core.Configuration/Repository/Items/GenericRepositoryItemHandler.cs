/*
 * Serializes many simple configuration tables through one generic handler, each attribute naming a
 * table's ID column, name column, item type and data object type. The constructor copies the
 * column names and item type from the attribute. Serialize loads only the ID and name columns of
 * rows that match the context's initial where clause, so each item carries a two-column object
 * rather than the full row.
 */
using System;
using Meldanix.Data;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[GenericRepositoryItem("institution", "institutionname", RepositoryItemTypeGroup.Server, RepositoryItemType.Institution, typeof(FenteLor.institutions))]
	[GenericRepositoryItem("diskgroupnum", "diskgroupname", RepositoryItemTypeGroup.Server, RepositoryItemType.DiskGroup, typeof(FenteLor.diskgroup))]
	[GenericRepositoryItem("wkstemplatenum", "wkstemplatename", RepositoryItemTypeGroup.Server, RepositoryItemType.WkstTemplate, typeof(FenteLor.cbwkstemplate))]
	[GenericRepositoryItem("filetypenum", "filetypestr", RepositoryItemTypeGroup.Server, RepositoryItemType.FileType, typeof(FenteLor.filetype))]
	[GenericRepositoryItem("cachenum", "cachename", RepositoryItemTypeGroup.Server, RepositoryItemType.Cache, typeof(FenteLor.cache))]
	[GenericRepositoryItem("templatenum", "templatename", RepositoryItemTypeGroup.Server, RepositoryItemType.FolderTemplate, typeof(FenteLor.dynfoldtemplate))]
	[GenericRepositoryItem("texttypenum", "agendatextdesc", RepositoryItemTypeGroup.Server, RepositoryItemType.AgendaTextType, typeof(FenteLor.amagendatexttype))]
	[GenericRepositoryItem("approvalgroupnum", "approvalgroupname", RepositoryItemTypeGroup.Server, RepositoryItemType.ApprovalGroup, typeof(FenteLor.rgapprovalgroup))]
	[GenericRepositoryItem("appservgatewaynum", "appservgatewayname", RepositoryItemTypeGroup.Server, RepositoryItemType.ApplicationServerGateway, typeof(FenteLor.appservergateway))]
	[GenericRepositoryItem("printformatnum", "printformatname", RepositoryItemTypeGroup.Server, RepositoryItemType.PrintFormat, typeof(FenteLor.printformat))]
	[GenericRepositoryItem("ctsourcenum", "ctsourcename", RepositoryItemTypeGroup.Server, RepositoryItemType.ContentServerStore, typeof(FenteLor.contentsource))]
	[GenericRepositoryItem("distprocessnum", "distprocessname", RepositoryItemTypeGroup.Server, RepositoryItemType.DistributionProcess, typeof(FenteLor.distprocess))]
	internal class GenericRepositoryItemHandler<Tdataobject> : RepositoryItemBase where Tdataobject : DataObject, new()
	{
		private RepositoryItemType _itemType;
		private string _idColumnName;
		private string _nameColumnName;

		// Storing the column names per instance is what lets the same generic class serve every
		// table listed in the attributes.
		public GenericRepositoryItemHandler(GenericRepositoryItemAttribute attrib)
			: base(attrib)
		{
			_itemType = attrib.ItemType;
			_idColumnName = attrib.IDColumnName;
			_nameColumnName = attrib.NameColumnName;
		}

		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			RepositoryItemDataList dataList = new RepositoryItemDataList(ItemType);

			WhereClause where = BuildInitialSerializeWhereClause(context);
			// Rows come back as generic data objects indexed by column name, which is why the ID
			// is read with obj[_idColumnName] rather than through a typed property.
			foreach (GenericDataObject obj in dataAccess.LoadSpecificColumnsOnly<Tdataobject>(new string[] { _idColumnName, _nameColumnName }, where))
			{
				try
				{
					// As in the typed handlers, the ID is passed to the item data here.
					ServerRepositoryItemData data = new ServerRepositoryItemData(Convert.ToInt64(obj[_idColumnName]));
					data.AddDataObject(obj);
					dataList.AddItem(data);
				}
				catch (Exception e)
				{
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + Convert.ToInt64(obj[_idColumnName]));
					ConfigurationLog.Write(e);
					// Rethrowing after the log means one failing row ends the serialization of
					// this item type.
					throw;
				}
			}

			return dataList;
		}
	}
}
