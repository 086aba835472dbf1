/*
 * Serializes WorkView document type associations as one item per row, and applies the add, update,
 * resequence, delete and remove commands to them. ExecuteCommand passes the incoming association's
 * attribute key, association id, item type number and key map id through
 * context.AllocateIDIfRequired. When no association object is sent, it builds a blank one carrying
 * only the id from the DocTypeAssocID property. It then acts on that object according to the
 * command. Validate checks the application lock on the attribute named by rmobjectkey.
 * Resequencing writes sequence ids 1..n in the order of the Sequence property.
 */
using System;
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
    /// Represents a WorkView document type association repository item.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.WorkView, RepositoryItemType.DocumentTypeAssociation, typeof(rmdoctypeassociation),
        "doctypeassocid", "rmname")]
    [RepositoryCommand(RepositoryCommandType.AddDocTypeAssociation)]
    [RepositoryCommand(RepositoryCommandType.UpdateDocTypeAssociation)]
    [RepositoryCommand(RepositoryCommandType.SetDocTypeAssociationSequence)]
    [RepositoryCommand(RepositoryCommandType.DeleteDocTypeAssociation)]
    [RepositoryCommand(RepositoryCommandType.RemoveDocTypeAssociationFromSupportedType)]
    internal class WVDocTypeAssociationHandler : WVRepositoryItemBase
    {
        public WVDocTypeAssociationHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        /// <summary>
        /// Serialize all document type associations
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess,
            SerializationContext context)
        {
            var list = new RepositoryItemDataList(ItemType);

            var query = BuildInitialSerializeWhereClause<rmdoctypeassociation>(context);
            foreach (rmdoctypeassociation dbDocTypeAssociation in
                                                    dataAccess.LoadAll2<rmdoctypeassociation>(query, dataAccess.DataSourceName))
            {
                // A failure on one row is logged with that row's id and then rethrown, so
                // serialization stops at the first failing association and returns no partial
                // list.
                try
                {
                    ServerRepositoryItemData item = new ServerRepositoryItemData(dbDocTypeAssociation.doctypeassocid);
                    item.AddDataObject(dbDocTypeAssociation);

                    list.AddItem(item);
                }
                catch (Exception ex)
                {
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " +
                        Convert.ToInt64(dbDocTypeAssociation.doctypeassocid));
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }

            return list;
        }

        /// <summary>
        /// Adds, updates, deletes or resequences a Document Type Association.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context, Meldanix.Configuration.Repository.ServerRepositoryCommandData commandData,
            System.Threading.CancellationToken cancellation, System.IProgress<RepositoryProgressInfo> progress)
        {
            // get the db objects associated with this dataAccessor
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            // Check to see if the object is there
            rmdoctypeassociation dbDocTypeAssociation = commandData.GetDataObject<rmdoctypeassociation>();

            if (dbDocTypeAssociation != null)
            {
                // Each id is allocated under its own item type: Attribute for rmobjectkey,
                // DocumentTypeAssociation for the association id, ItemType for itemtypenum, and
                // DBColumns for keymapid.
                dbDocTypeAssociation.rmobjectkey = context.AllocateIDIfRequired(RepositoryItemType.Attribute, 0, dbDocTypeAssociation.rmobjectkey);
                dbDocTypeAssociation.doctypeassocid = context.AllocateIDIfRequired(RepositoryItemType.DocumentTypeAssociation, 0, dbDocTypeAssociation.doctypeassocid);
                dbDocTypeAssociation.itemtypenum = context.AllocateIDIfRequired(RepositoryItemType.ItemType, 0, dbDocTypeAssociation.itemtypenum);
                dbDocTypeAssociation.keymapid = context.AllocateIDIfRequired(RepositoryItemType.DBColumns, 0, dbDocTypeAssociation.keymapid);
            }
            else
            {
                // The blank object takes the place of a missing association, so every later branch
                // has a non-null object to work with.
                dbDocTypeAssociation = new rmdoctypeassociation();
                dbDocTypeAssociation.doctypeassocid = context.AllocateIDIfRequired(RepositoryItemType.DocumentTypeAssociation, 0, commandData.GetProperty(RepositoryKeyType.DocTypeAssocID, 0L));
            }

            switch (command)
            {
                case RepositoryCommandType.AddDocTypeAssociation:
                    dataAccess.CreateWVConfigurationObject(dbDocTypeAssociation);
                    break;
                case RepositoryCommandType.UpdateDocTypeAssociation:
                    dataAccess.UpdateWVConfigurationObject(dbDocTypeAssociation, null, null);
                    break;
                case RepositoryCommandType.SetDocTypeAssociationSequence:
                // DeleteDocTypeAssociation shares the resequencing branch. This branch deletes no
                // row and renumbers the associations listed in the Sequence property.
                case RepositoryCommandType.DeleteDocTypeAssociation:
                    UpdateDocTypeAssociationSequence(dataAccess, commandData, context);
                    break;

                case RepositoryCommandType.RemoveDocTypeAssociationFromSupportedType:
                    // The id is read again from the DocTypeAssocID property. The row is then
                    // loaded by that id, and the loaded object is what gets deleted.
                    long docTypeAssocID = context.AllocateIDIfRequired(RepositoryItemType.DocumentTypeAssociation, 0, commandData.GetProperty(RepositoryKeyType.DocTypeAssocID, 0L));
                    dbDocTypeAssociation = dataAccess.GetWVConfigurationObjectByID<rmdoctypeassociation>(rmdoctypeassociation.Columns.DOCTYPEASSOCID, docTypeAssocID);
                    dataAccess.DeleteWVConfigurationObject(dbDocTypeAssociation);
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
            var docTypeAssociation = commandData.GetDataObject<rmdoctypeassociation>();
            long attributeID = 0;
            // When no association object is sent, as for resequence, delete or remove, no
            // attribute check is made and null is returned.
            if (docTypeAssociation != null)
            {
                attributeID = docTypeAssociation.rmobjectkey;
                // The lock check uses the attribute key exactly as sent, before any id allocation
                // that ExecuteCommand applies.
                return ApplicationLockValidation.ValidateAttribute(dataAccess, attributeID);
            }
            return null;
        }

        #region Private

        /// <summary>
        /// Updates the sorting of the Document Type Association.
        /// </summary>
        /// <param name="dataAccess"></param>
        /// <param name="commandData"></param>
        /// <param name="context"></param>
        private void UpdateDocTypeAssociationSequence(WVRepositoryDataAccess dataAccess,
            RepositoryCommandData commandData, SaveContext context)
        {
            // This context is opened on the data access's data source name, and this method
            // attaches no transaction to it.
            DatabaseContext dbContext = new DatabaseContext(dataAccess.DataSourceName);
            // The position of each id in the Sequence array becomes that association's new
            // sequenceid.
            long[] currentSequenceList = commandData.GetInt64ArrayProperty(RepositoryKeyType.Sequence);

            for (int i = 0; i < currentSequenceList.Length; i++)
            {
                // Worked example: for Sequence [8, 3, 5], association 8 gets 1, association 3 gets
                // 2 and association 5 gets 3.
                long docTypeAssocID = context.AllocateIDIfRequired(RepositoryItemType.DocumentTypeAssociation, 0, currentSequenceList[i]);

                // A new object is made on each pass and holds only the sequence value. IsNew is
                // set to false so that it is treated as an existing row for the update.
                rmdoctypeassociation docTypeAssoc = new rmdoctypeassociation();
                docTypeAssoc.sequenceid = i + 1;
                docTypeAssoc.IsNew = false;
                // The update is rebuilt on each pass from that pass's object. Its one value
                // placeholder is the association id passed to Execute below.
                var modifierQuery = Update<rmdoctypeassociation>.Set.DataObject(docTypeAssoc)
                    .Where
                        .Column(rmdoctypeassociation.Columns.DOCTYPEASSOCID)
                            .Equals.Value
                            .EndQuery;
                
                dbContext.Execute(modifierQuery, docTypeAssocID);
            }
        }

        #endregion
    }
}
