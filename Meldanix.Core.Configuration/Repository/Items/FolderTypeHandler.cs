/*
 * Serializes folder type rows that match the context's initial where clause into repository items,
 * marking each with whether Folder Management uses it for auto filing. The auto filing list is
 * fetched once per call, before the loop, and each row's number is looked up in it.
 * SerializeRelationships answers the folder template and keyword type keys from their
 * cross-reference tables and passes every other key to the base class.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data.Legacy;
using Meldanix.Core.Configuration.Repository.Items.Workflow;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
	[RepositoryItem("foldertypenum", "foldertypename", RepositoryItemTypeGroup.Server, RepositoryItemType.FolderType, typeof(foldertype))]
	internal class FolderTypeHandler : WFRepositoryItemBase
	{
		public FolderTypeHandler(RepositoryItemAttribute attrib) : base(attrib)
		{ }

		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			RepositoryItemDataList dataList = new RepositoryItemDataList(ItemType);

			// Determine which Folder Types are in use by Folder Management for auto filing
			List<long> autoFolderFolderTypes = FolderManager.GetFolderManager(session).GetAutoFolderFolderTypes();

			WhereClause where = BuildInitialSerializeWhereClause(context);
			foreach (foldertype folderType in dataAccess.LoadAll2<foldertype>(where))
			{
				try
				{
					ServerRepositoryItemData data = new ServerRepositoryItemData(folderType.foldertypenum);
					data.AddDataObject(folderType);

					// List.Contains scans linearly, so the cost grows with the number of auto
					// filing folder types times the number of folder types.
					data.SetProperty("isAutoFolderable", autoFolderFolderTypes.Contains(folderType.foldertypenum));

					dataList.AddItem(data);
				}
				catch (Exception e)
				{
					// Logging then rethrowing means one failing row stops the whole serialization.
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + folderType.foldertypenum);
					ConfigurationLog.Write(e);
					throw;
				}
			}

			return dataList;
		}

		#region Relationship Members

		public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
		{
			// Each relationship is read from a cross-reference table pairing the folder type
			// number with the template or keyword type number.
			if (relationshipKey == RelationshipKeys.Common.FolderType.FolderTemplate)
			{
				return CreateRelationshipList<foldertypextmpl>(
					relationshipKey,
					dataAccess,
					foldertypextmpl.Columns.FOLDERTYPENUM,
					foldertypextmpl.Columns.TEMPLATENUM,
					null,
					null);
			}
			else if (relationshipKey == RelationshipKeys.Common.FolderType.KeywordType)
			{
				return CreateRelationshipList<foldtypexkeyword>(
					relationshipKey,
					dataAccess,
					foldtypexkeyword.Columns.FOLDERTYPENUM,
					foldtypexkeyword.Columns.KEYTYPENUM,
					null,
					null);
			}

			return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
		}

		#endregion
	}
}
