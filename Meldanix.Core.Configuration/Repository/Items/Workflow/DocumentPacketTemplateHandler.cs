using System;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
	/// <summary>
	/// Handler for document packet template objects
	/// </summary>
	[RepositoryItem(default(RepositoryItemTypeGroup), RepositoryItemType.DocumentPacketTemplate, typeof(docpackettemplate), "docpackettmplnum", "docpackettmplname")]
	internal class DocumentPacketTemplateHandler : RepositoryItemBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentPacketTemplateHandler"/> class
		/// </summary>
		/// <param name="attrib">Attribute defining handler characteristics</param>
		public DocumentPacketTemplateHandler(RepositoryItemAttribute attrib)
			: base(attrib)
		{
		}

		/// <summary>
		/// Serializes all available document packets to repository items
		/// </summary>
		/// <param name="session">Authenticated session</param>
		/// <param name="dataAccess">Data source to serialize document packet templates from</param>
		/// <param name="context">Serialization context</param>
		/// <returns>An object that contains a collection of RepositoryItemData</returns>
		public override RepositoryItemDataList Serialize(
			Session session,
			RepositoryDataAccess dataAccess,
			SerializationContext context)
		{
			RepositoryItemDataList toReturn = new RepositoryItemDataList(this.ItemType);

			WhereClause whereClause = this.BuildInitialSerializeWhereClause(context);

			foreach (var dbObject in dataAccess.LoadAll2<docpackettemplate>(whereClause))
			{
				try
				{
					// A template's item data holds the template row followed by all its keyword
					// rows, loaded with one query per template.
					var returnedItemData = new ServerRepositoryItemData(dbObject.docpackettmplnum);
					returnedItemData.AddDataObject(dbObject);

					WhereClause kwWhereClause = new WhereClause();
					// Keyword rows are matched on the template number, so a template with no
					// keywords is exported with only its own row.
					kwWhereClause.Add(docpackettemplatekw.Columns.DOCPACKETTMPLNUM, dbObject.docpackettmplnum, Operator.EqualTo);

					foreach (var keyword in dataAccess.LoadAll2<docpackettemplatekw>(kwWhereClause))
					{
						returnedItemData.AddDataObject(keyword);
					}

					toReturn.AddItem(returnedItemData);
				}
				catch (Exception ex)
				{
					ConfigurationLog.Write(
						"An error occured while serializing " + this.ItemType + " with ID: " + dbObject.docpackettmplnum);
					ConfigurationLog.Write(ex);
					throw;
				}
			}
			return toReturn;
		}
	}
}
