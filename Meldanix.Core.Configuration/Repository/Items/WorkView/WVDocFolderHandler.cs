/*
 * Serializes WorkView document folders together with their folder-to-document-type rows, and
 * applies the add, update, delete and resequence commands to them. Serialize loads all
 * folder-doctype rows in one query, groups them by folder id and attaches each group to the item
 * built for its folder. ExecuteCommand passes the incoming folder's own id, class id and key map
 * id through context.AllocateIDIfRequired, then hands off to one private helper per command. Each
 * helper takes its WVRepositoryDataAccess from the same SaveContext. New rows get sequence numbers
 * of the current maximum plus one, while SetDocFolderSequence rewrites them as 1..n in the order
 * supplied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Represents a WorkView document folder repository item.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.WorkView, RepositoryItemType.DocFolder, typeof(rmdocfolder),
        "docfolderid", "foldername")]
    [RepositoryCommand(RepositoryCommandType.SetDocFolderSequence)]
    internal class WVDocFolderHandler : WVRepositoryItemBase
    {
        public WVDocFolderHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {

        }

        /// <summary>
        /// Serialize All DocFolders (docfolder & docfolderdoctype)
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess,
            SerializationContext context)
        {
            var list = new RepositoryItemDataList(ItemType);
            // This query has no filter, so it reads every folder-doctype row, including rows of
            // folders that the context's where clause leaves out below.
            DynamicQuery docTypeDocFolders = new DynamicQuery();
            docTypeDocFolders.Add(Select
                .From<rmdocfolderdoctype>()
                .End);
            // The rows are sorted by folder id first and by sequence id second.
            docTypeDocFolders.Add(Order
                .AscendingBy
                .Column(rmdocfolderdoctype.Columns.DOCFOLDERID)
                .End);
            docTypeDocFolders.Add(Order
                .AscendingBy
                .Column(rmdocfolderdoctype.Columns.SEQUENCEID)
                .End);
            // Loading all relations once, keyed by DOCFOLDERID, avoids a separate query for each
            // folder inside the loop.
            var docTypeDocFoldersRelations =
                dataAccess.LoadRelatedDataObjects<rmdocfolderdoctype>(rmdocfolderdoctype.Columns.DOCFOLDERID, docTypeDocFolders);

            foreach (rmdocfolder dbDocFolder in
                dataAccess.LoadAll2<rmdocfolder>(BuildInitialSerializeWhereClause<rmdocfolder>(context), dataAccess.DataSourceName))
            {

                // Each item is keyed by the folder's own id and carries the folder row first, then
                // its doctype rows.
                ServerRepositoryItemData item = new ServerRepositoryItemData(dbDocFolder.docfolderid);
                item.AddDataObject(dbDocFolder);


                List<rmdocfolderdoctype> docTypeDocFolderList;
                // A folder that has no doctype rows still produces an item, holding only the
                // folder object.
                if (docTypeDocFoldersRelations.TryGetValue(dbDocFolder.docfolderid, out docTypeDocFolderList))
                {
                    item.AddDataObjects(docTypeDocFolderList);
                }

                list.AddItem(item);
            }

            return list;
        }

        /// <summary>
        /// Adds, updates, deletes a DocFolder and its corresponding DocFolderDoctype records.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context, Meldanix.Configuration.Repository.ServerRepositoryCommandData commandData,
            System.Threading.CancellationToken cancellation, System.IProgress<RepositoryProgressInfo> progress)
        {
            // get the db objects associated with this dataAccessor
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            // translate doc folder, class and keyword map ids
            rmdocfolder dbDocFolder = commandData.GetDataObject<rmdocfolder>();

            if (dbDocFolder != null)
            {
                // The three ids are allocated under different item types: DocFolder for the folder
                // id, Attribute for the class id, and DBColumns for the key map id.
                dbDocFolder.docfolderid = context.AllocateIDIfRequired(RepositoryItemType.DocFolder, 0, dbDocFolder.docfolderid);
                dbDocFolder.classid = context.AllocateIDIfRequired(RepositoryItemType.Attribute, 0, dbDocFolder.classid);
                dbDocFolder.keymapid = context.AllocateIDIfRequired(RepositoryItemType.DBColumns, 0, dbDocFolder.keymapid);
            }
            else if (dbDocFolder == null)
            {
                // Only add and update need the folder object. SetDocFolderSequence and
                // DeleteDocFolder read their ids from command properties, so for them a missing
                // folder is allowed.
                if (command == RepositoryCommandType.AddDocFolder ||
                    command == RepositoryCommandType.UpdateDocFolder)
                {
                    throw new Exception("DataObject dbDocFolder can not be null!");
                }
            }

            // A command value that is not listed here changes nothing, and the method still
            // returns None.
            switch (command)
            {
                case RepositoryCommandType.SetDocFolderSequence:
                    UpdateDocFolderSequence(context, commandData);
                    break;
                case RepositoryCommandType.AddDocFolder:
                    AddWVDocFolder(dbDocFolder, context, commandData);
                    break;
                case RepositoryCommandType.UpdateDocFolder:
                    UpdateWVDocFolder(dbDocFolder, context, commandData);
                    break;
                case RepositoryCommandType.DeleteDocFolder:
                    DeleteWVDocFolder(context, commandData);
                    break;
            }

            return ExecuteCommandResults.None;
        }

        /// <summary>
        /// Validates that the commandData can be saved to the database
        /// </summary>
        /// <param name="commandItemType"></param>
        /// <param name="command"></param>
        /// <param name="context"></param>
        /// <param name="commandData"></param>
        /// <returns></returns>
        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            var docFolder = commandData.GetDataObject<rmdocfolder>();
            long classID = 0;
            // When no folder object is sent, as for a delete or a resequence, no class check is
            // made and null is returned.
            if (docFolder != null)
            {
                classID = docFolder.classid;
                return ApplicationLockValidation.ValidateClass(dataAccess, classID);
            }
            return null;
        }

        /// <summary>
        /// Adds a Doc Folder to the database
        /// </summary>
        /// <param name="dbDocFolder"></param>
        /// <param name="context"></param>
        /// <param name="commandData"></param>
        private void AddWVDocFolder(rmdocfolder dbDocFolder, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            if (dbDocFolder != null)
            {
                // The folder is placed last among the folders of the same class. For example, if
                // the highest sequenceid for that classid is 4, the new folder gets 5.
                dbDocFolder.sequenceid = dataAccess.GetMaximumSequenceId<rmdocfolder>(rmdocfolder.Columns.CLASSID, dbDocFolder.classid) + 1;
                // The folder row is inserted before its doctype rows, which are then given its
                // docfolderid.
                dataAccess.CreateWVConfigurationObject(dbDocFolder);

                foreach (rmdocfolderdoctype dbDocFolderDocTypes in commandData.GetDataObjects<rmdocfolderdoctype>())
                {
                    // Any incoming doctype row id is replaced by a freshly generated WorkView id
                    // for the rmdocfolderdoctype table.
                    dbDocFolderDocTypes.docfolderdoctypeid =
                        dataAccess.GenerateWorkViewID(
                            TableDefinitionManager.GetTableDefinition<rmdocfolderdoctype>(false).TableName);
                    dbDocFolderDocTypes.docfolderid = dbDocFolder.docfolderid;
                    dbDocFolderDocTypes.keymapid = context.AllocateIDIfRequired(RepositoryItemType.DBColumns, 0, dbDocFolderDocTypes.keymapid);
                    // Each row is inserted before the next row queries the maximum. As a result,
                    // the rows of one folder take consecutive sequence numbers in the order they
                    // were supplied.
                    dbDocFolderDocTypes.sequenceid = dataAccess.GetMaximumSequenceId<rmdocfolderdoctype>(rmdocfolderdoctype.Columns.DOCFOLDERID, dbDocFolderDocTypes.docfolderid) + 1;
                    dataAccess.CreateWVConfigurationObject(dbDocFolderDocTypes);
                }
            }
        }

        /// <summary>
        /// Updates a Doc Folder in the database
        /// </summary>
        /// <param name="dbDocFolder"></param>
        /// <param name="context"></param>
        /// <param name="commandData"></param>
        private void UpdateWVDocFolder(rmdocfolder dbDocFolder, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            if (dbDocFolder != null)
            {
                dataAccess.UpdateWVConfigurationObject(dbDocFolder, null, null);
                var docTypeDocFolders = commandData.GetDataObjects<rmdocfolderdoctype>();

                // get the ids of the rows that need to be deleted and pass that to delete where the doctype doc folder id is not in list. This is done to avoid deadlocks that could occur
                // if we deleted the rows in the for each loop below
                List<long> itemsToDelete = dataAccess.GetToBeDeletedIds<rmdocfolderdoctype>(
                    new Tuple<DatabaseColumn, object>(rmdocfolderdoctype.Columns.DOCFOLDERID, dbDocFolder.docfolderid),
                    new Tuple<DatabaseColumn, List<long>>(rmdocfolderdoctype.Columns.DOCFOLDERDOCTYPEID, docTypeDocFolders.Select(x => x.docfolderdoctypeid).ToList()));
                // The delete call is skipped when every existing row for the folder is still
                // present in the incoming list.
                if (itemsToDelete.Count > 0)
                {
                    dataAccess.DeleteWVConfigurationObjectByIDList<rmdocfolderdoctype>(rmdocfolderdoctype.Columns.DOCFOLDERDOCTYPEID,
                        itemsToDelete);
                }

                foreach (rmdocfolderdoctype dbDocTypeDocFolder in docTypeDocFolders)
                {
                    dbDocTypeDocFolder.docfolderid = dbDocFolder.docfolderid;
                    dbDocTypeDocFolder.keymapid = context.AllocateIDIfRequired(RepositoryItemType.DBColumns, 0, dbDocTypeDocFolder.keymapid);

                    // A docfolderdoctypeid of 0 marks a row that is new in this save. Such a row
                    // gets a generated id and is inserted, while any other row is updated in
                    // place. Unlike AddWVDocFolder, this path keeps the sequenceid that came with
                    // the row.
                    if (dbDocTypeDocFolder.docfolderdoctypeid == 0)
                    {
                        dbDocTypeDocFolder.docfolderdoctypeid =
                            dataAccess.GenerateWorkViewID(
                                TableDefinitionManager.GetTableDefinition<rmdocfolderdoctype>(false).TableName);
                        dataAccess.CreateWVConfigurationObject(dbDocTypeDocFolder);
                    }
                    else
                    {
                        dataAccess.UpdateWVConfigurationObject(dbDocTypeDocFolder, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes a doc folder and all of its related DocTypeDocFolders
        /// </summary>
        private void DeleteWVDocFolder(SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            // The folder id comes from the command's ID property, which defaults to 0, and is
            // passed through AllocateIDIfRequired like the other folder ids.
            long rdbDocFolderID = context.AllocateIDIfRequired(RepositoryItemType.DocFolder, 0, commandData.GetProperty(RepositoryKeyType.ID, 0L));
            DeleteWVDocFolder(new long[] { rdbDocFolderID }, dataAccess);
        }

        /// <summary>
        /// This static overload takes only ids and a data access object, so it needs no handler
        /// instance or command data. Doctype rows are deleted before folder rows, children first.
        /// The sequence is enumerated by Count() and again by each delete call, so a lazy sequence
        /// is evaluated more than once.
        /// </summary>
        internal static void DeleteWVDocFolder(IEnumerable<long> docFolderIds, WVRepositoryDataAccess dataAccess)
        {
            // An empty id list issues no delete at all.
            if (docFolderIds.Count() > 0)
            {
                dataAccess.DeleteWVConfigurationObjectByIDList<rmdocfolderdoctype>(rmdocfolderdoctype.Columns.DOCFOLDERID,
                    docFolderIds);
                dataAccess.DeleteWVConfigurationObjectByIDList<rmdocfolder>(rmdocfolder.Columns.DOCFOLDERID, docFolderIds);
            }
        }

        private void UpdateDocFolderSequence(SaveContext context, RepositoryCommandData commandData)
        {
            // The position of each id in the IDList array becomes that folder's new sequence.
            long[] currentSequenceList = commandData.GetInt64ArrayProperty(RepositoryKeyType.IDList);

            // This context joins the save's transaction, so the sequence updates commit or roll
            // back together with the rest of the save.
            DatabaseContext dbContext = new DatabaseContext(context.Session.DataSourceName);
            dbContext.UseTransaction(context.TransactionScope.Transaction);

            // The update is built once with two value placeholders, which are filled on each
            // execution in this order: the sequence value, then the folder id.
            IModifierQuery modifierQuery = Update<rmdocfolder>.Set
                .Column(rmdocfolder.Columns.SEQUENCEID).Equals.Value
                .Where.Column(rmdocfolder.Columns.DOCFOLDERID).Equals.Value
                .EndQuery;

            // Worked example: for IDList [30, 12, 7], folder 30 gets sequenceid 1, folder 12 gets
            // 2 and folder 7 gets 3. Folders not in the list keep their current values.
            for (int i = 0; i < currentSequenceList.Length; i++)
            {
                long docFolderId = context.AllocateIDIfRequired(RepositoryItemType.DocFolder, 0, currentSequenceList[i]);

                rmdocfolder DDojectNewDocFoldStandAlone = new rmdocfolder();
                DDojectNewDocFoldStandAlone.sequenceid = i + 1;

                dbContext.Execute(modifierQuery, DDojectNewDocFoldStandAlone.sequenceid, docFolderId);
            }
        }
    }
}
