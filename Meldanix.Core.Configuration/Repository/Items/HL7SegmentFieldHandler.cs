/*
 * Serializes HL7 segment field rows that match the context's where clause, keeping only those
 * whose default value starts with "$^".
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[RepositoryItem("hl7fieldnum", "hl7fieldname", RepositoryItemTypeGroup.Server, RepositoryItemType.HL7SegmentField, typeof(hl7segmentfield))]
	internal class HL7SegmentFieldHandler : RepositoryItemBase
	{
		public HL7SegmentFieldHandler(RepositoryItemAttribute attrib) : base(attrib)
		{ }

		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			RepositoryItemDataList dataList = new RepositoryItemDataList(ItemType);

			WhereClause where = BuildInitialSerializeWhereClause(context);
			foreach (hl7segmentfield obj in dataAccess.LoadAll2<hl7segmentfield>(where))
			{
				try
				{
					// The prefix test sits inside the try, so a null default value throws there
					// and is logged and rethrown, ending the serialization.
					if (!obj.defaultfieldvalue.StartsWith("$^"))
					{
						continue;
					}
					// The field number becomes the item's ID.
					ServerRepositoryItemData data = new ServerRepositoryItemData(obj.hl7fieldnum);
					data.AddDataObject(obj);
					dataList.AddItem(data);
				}
				catch (Exception e)
				{
					// Each caught failure is logged with the field number before it is rethrown.
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + Convert.ToInt64(obj.hl7fieldnum));
					ConfigurationLog.Write(e);
					throw;
				}
			}

			return dataList;
		}
	}
}
