/*
 * Serializes HL7 message rows and attaches to each the default values of its segment fields. The
 * segment fields of all messages are loaded once as a dictionary keyed by message number, and each
 * row's number then picks out its list.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[RepositoryItem("hl7messagenum", "hl7messagename", RepositoryItemTypeGroup.Server, RepositoryItemType.HL7Message, typeof(hl7message))]
	internal class HL7MessageHandler : RepositoryItemBase
	{
		public HL7MessageHandler(RepositoryItemAttribute attrib) : base(attrib)
		{ }

		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			RepositoryItemDataList dataList = new RepositoryItemDataList(ItemType);
			Dictionary<long, List<hl7segmentfield>> segmentFields = dataAccess.GetHL7MessageSegmentFields();

			WhereClause where = BuildInitialSerializeWhereClause(context);
			foreach (GenericDataObject obj in dataAccess.LoadAll<hl7message>(where))
			{
				long hl7messagenum = Convert.ToInt64(obj[hl7message.Columns.HL7MESSAGENUM]);
				try
				{
					ServerRepositoryItemData data = new ServerRepositoryItemData(hl7messagenum);
					data.AddDataObject(obj);

					List<string> fields = new List<string>();
					if (segmentFields.ContainsKey(hl7messagenum))
					{
						foreach (hl7segmentfield field in segmentFields[hl7messagenum])
						{
							// The first two characters of each default value are dropped; a value
							// shorter than two characters throws, and the catch logs and rethrows
							// it.
							fields.Add(field.defaultfieldvalue.Substring(2));
						}
					}
					// A message with no segment fields still gets the property, as an empty array.
					data.SetProperty("DefaultFieldValues", fields.ToArray());
					dataList.AddItem(data);
				}
				catch (Exception e)
				{
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + Convert.ToInt64(obj[hl7message.Columns.HL7MESSAGENUM]));
					ConfigurationLog.Write(e);
					throw;
				}
			}

			return dataList;
		}
	}
}
