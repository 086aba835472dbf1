/*
 * Serializes further configuration tables, declared by attributes in the same form as the
 * two-column handler, but hands the whole job to the base class's SerializeAllRows for the given
 * data object type. The constructor still copies the item type and the ID and name column names
 * from the attribute, while Serialize passes only the session, data access and context on.
 */
using Meldanix.Data;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Configuration.Repository.Items
{
	/// <summary>
	/// Two of these attributes use the Shared group and the rest use Server.
	/// </summary>
	[GenericRepositoryItem("wcalnum", "wcalname", RepositoryItemTypeGroup.Shared, RepositoryItemType.BusinessCalendar, typeof(FenteLor.businesscalendar))]
	[GenericRepositoryItem("orgchartnum", "orgchartname", RepositoryItemTypeGroup.Shared, RepositoryItemType.OrgChart, typeof(FenteLor.orgchart))]
	[GenericRepositoryItem("docpopurlnum", "docpopurlname", RepositoryItemTypeGroup.Server, RepositoryItemType.DocumentPopupURL, typeof(FenteLor.docpopurl))]
	[GenericRepositoryItem("holdreasonnum", "holdreasonname", RepositoryItemTypeGroup.Server, RepositoryItemType.HoldReason, typeof(FenteLor.holdreason))]
	[GenericRepositoryItem("pqueuenum", "pqueuename", RepositoryItemTypeGroup.Server, RepositoryItemType.PrintQueue, typeof(FenteLor.printqueue))]
	[GenericRepositoryItem("notetypenum", "notetypename", RepositoryItemTypeGroup.Server, RepositoryItemType.NoteType, typeof(FenteLor.notetype))]
	[GenericRepositoryItem("eventtypenum", "eventtypename", RepositoryItemTypeGroup.Server, RepositoryItemType.RIMEvent, typeof(FenteLor.rimevents))]
	[GenericRepositoryItem("statementnum", "statementname", RepositoryItemTypeGroup.Server, RepositoryItemType.StatementType, typeof(FenteLor.statementtype))]
	internal class GenericRepositoryItemHandler_AllColumns<Tdataobject> : RepositoryItemBase where Tdataobject : DataObject, new()
	{
		private RepositoryItemType _itemType;
		private string _idColumnName;
		private string _nameColumnName;

		public GenericRepositoryItemHandler_AllColumns(GenericRepositoryItemAttribute attrib)
			: base(attrib)
		{
			_itemType = attrib.ItemType;
			_idColumnName = attrib.IDColumnName;
			_nameColumnName = attrib.NameColumnName;
		}

		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			// Unlike the two-column handler, no column list is chosen here; which rows and columns
			// are loaded is left to SerializeAllRows.
			return SerializeAllRows<Tdataobject>(session, dataAccess, context);
		}
	}
}
