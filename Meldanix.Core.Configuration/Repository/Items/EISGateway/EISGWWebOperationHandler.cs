/*
 * Manages web service operations as repository items. Serialize bundles each operation row with
 * its web service link rows under the WEBSERVICE tag and its op item rows under OPITEMS.
 * ExecuteCommand reads back those same tags. SerializeRelationships exposes the on-ramp options
 * that point at an operation, and passes any other key to the base class. ExecuteCommand resolves
 * the operation number and stamps lastmodified from the database. It then creates, updates,
 * replaces op items or deletes, and always clears the DestinationInformation cache afterwards.
 */
using System;
using System.Threading;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using FenteLor;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    /// <summary>
    /// The key column eisgwoperationnum identifies each item and weboperationname is given as its
    /// name column. The four commands listed are the four cases in ExecuteCommand.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.ServerConfiguration, RepositoryItemType.EISGWOperation, typeof(eisgwoperation), "eisgwoperationnum", "weboperationname")]
    [RepositoryCommand(RepositoryCommandType.CreateEISGWWebSvcOperation)]
    [RepositoryCommand(RepositoryCommandType.UpdateEISGWWebSvcOperation)]
    [RepositoryCommand(RepositoryCommandType.UpdateEISGWWSOperationOpItems)]
    [RepositoryCommand(RepositoryCommandType.DeleteEISGWWebSvcOperation)]
    class EISGWWebOperationHandler : EISGWRepositoryItemBase
    {
        public EISGWWebOperationHandler(RepositoryItemAttribute attrib) : base(attrib) { }

        /// <summary>
        /// Operations with no web service link are skipped silently, so they never appear in the
        /// serialized list. Op items are optional.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, Repository.SerializationContext context)
        {
            var retval = new RepositoryItemDataList(ItemType);
            var getAllWC = BuildInitialSerializeWhereClause(context);
            // Related rows are loaded once and grouped by operation number, which avoids a query
            // for each operation.
            var relatedOPItems = dataAccess.LoadRelatedDataObjects<eisgwopitem>(eisgwopitem.Columns.EISGWOPERATIONNUM);
            var relatedWebSvcXOp = dataAccess.LoadRelatedDataObjects<eisgwwebsvcxoperation>(eisgwwebsvcxoperation.Columns.EISGWOPERATIONNUM);
            // Each operation is looked up in the two maps built above by its number, so the loop
            // itself runs no further queries.
            foreach (var item in dataAccess.LoadAll2<eisgwoperation>(getAllWC))
            {
                try
                {
                    List<eisgwwebsvcxoperation> eisgwwebsvcxoperationitem;
                    if (relatedWebSvcXOp.TryGetValue(item.eisgwoperationnum, out eisgwwebsvcxoperationitem))
                    {
                        var ri = new ServerRepositoryItemData(item.eisgwoperationnum);
                        // Link rows use the WEBSERVICE tag, which is the tag ExecuteCommand reads
                        // when creating an operation.
                        ri.AddDataObjects(eisgwwebsvcxoperationitem, "WEBSERVICE");
                        List<eisgwopitem> eisgwopitems;
                        if (relatedOPItems.TryGetValue(item.eisgwoperationnum, out eisgwopitems))
                        {
                            // Op items use the OPITEMS tag, which ExecuteCommand reads for create
                            // and for op-item updates. When an operation has none, the tag is left
                            // out.
                            ri.AddDataObjects(eisgwopitems, "OPITEMS");
                        }
                        // The operation row is added without a tag, matching the untagged
                        // GetDataObject read in ExecuteCommand.
                        ri.AddDataObject(item);
                        retval.AddItem(ri);
                    }
                }
                catch (Exception ex)
                {
                    ConfigurationLog.Write($"An error occured while serializing {ItemType} with ID: {item.eisgwoperationnum}");
                    ConfigurationLog.Write(ex);
                    // A bare throw keeps the original stack trace, so one failing operation aborts
                    // the whole list.
                    throw;
                }
            }

            return retval;
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, Repository.SerializationContext context, 
                        RepositoryRelationshipKey relationshipKey)
        {
            if (relationshipKey == RelationshipKeys.EIS.GWWebOperation.GWOnRampOptions)
            {
                // On-ramp options rows are matched to the operation through their
                // EISGWOPERATIONNUM column, and each is identified by EISONRAMPOPTNSNUM.
                return CreateRelationshipList<eisgwonrampoptions>(relationshipKey, dataAccess, eisgwonrampoptions.Columns.EISGWOPERATIONNUM, eisgwonrampoptions.Columns.EISONRAMPOPTNSNUM);
            }
            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData,
                                   bool throwException)
        {
            bool retval = true;
            // The result equals licensed. Either the gateway or the integration server licence is
            // enough, and the second is checked only when the first is missing.
            bool licensed = WorkflowServerUtils.IsEISGatewayLicensed(session.DataSourceName) ||
                WorkflowServerUtils.IsEnterpriseIntegrationServerLicensed(session.DataSourceName);

            if ((!licensed) && throwException)
            {
                throw new Exception("Web Service Publishing or Enterprise Integration Server license is required for this operation.");
            }
            retval &= licensed;
            return retval;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
                                       SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation,
                                       IProgress<RepositoryProgressInfo> progress)
        {
            EISGWRepositoryDataAccess dataAccess = context.GetDataAccess<EISGWRepositoryDataAccess>();
            var dataObject = commandData.GetDataObject<eisgwoperation>();
            // The number is resolved before the switch, so every command, delete included, uses
            // the resolved value.
            dataObject.eisgwoperationnum = context.AllocateIDIfRequired(RepositoryItemType.EISGWWebOperation, 0, dataObject.eisgwoperationnum);
            // The database clock is used, not the local one, so timestamps stay consistent across
            // servers.
            dataObject.lastmodified = dataAccess.GetDatabaseDateTime();
            // Null here means no op items were supplied. The create and op-item cases test for
            // null before touching op items.
            IEnumerable<eisgwopitem> eisgwopitemItemData = null;

            // Empty op item lists are treated as absent, so create and op-item updates then skip
            // op items entirely.
            if (commandData.GetDataObjects<eisgwopitem>("OPITEMS").Any())
            {
                eisgwopitemItemData = commandData.GetDataObjects<eisgwopitem>("OPITEMS");
            }
            // A command outside these cases writes nothing, but the cache below is still cleared.
            switch (command)
            {
                case RepositoryCommandType.CreateEISGWWebSvcOperation:
                {
                    // A create expects a WEBSERVICE link object in the command data. The link is
                    // reused to join the new operation to its service.
                    var eisgwWebSvcXOperationItem = commandData.GetDataObject<eisgwwebsvcxoperation>("WEBSERVICE");
                    // The link takes the resolved operation number, so it points at the row
                    // inserted just below.
                    eisgwWebSvcXOperationItem.eisgwoperationnum = dataObject.eisgwoperationnum;
                    // Only negative web service numbers are allocated. This lets a new operation
                    // join an existing service, or one created in the same save.
                    if (eisgwWebSvcXOperationItem.eiswebservicenum < 0)
                    {
                        // A number such as -3 goes through allocation, while a positive number
                        // such as 12 is kept and links to that existing service.
                        eisgwWebSvcXOperationItem.eiswebservicenum = context.AllocateIDIfRequired(RepositoryItemType.EISGWWebService, 0,
                            eisgwWebSvcXOperationItem.eiswebservicenum);
                    }
                    // The operation row is inserted before its link and op items, which reference
                    // its number.
                    dataAccess.CreateGISGWDatabaseObject(dataObject);
                    dataAccess.CreateGISGWDatabaseObject(eisgwWebSvcXOperationItem);
                    if (eisgwopitemItemData != null)
                    {
                        foreach (eisgwopitem opItem in eisgwopitemItemData)
                        {
                            opItem.eisgwopitemnum = context.AllocateIDIfRequired(RepositoryItemType.EISGWOpItem, 0, opItem.eisgwopitemnum);
                            // The operation and parent numbers go through ID allocation, so they
                            // can refer to items created earlier in the same save.
                            opItem.eisgwoperationnum = context.AllocateIDIfRequired(RepositoryItemType.EISGWWebOperation, 0, 
                                opItem.eisgwoperationnum);
                            opItem.eisgwparentopnum = context.AllocateIDIfRequired(RepositoryItemType.EISGWOpItem, 0,
                                opItem.eisgwparentopnum);
                            // Each op item is inserted right after its three numbers are resolved,
                            // in the order the command data gives them.
                            dataAccess.CreateGISGWDatabaseObject(opItem);
                        }
                    }
                    // The change is logged only after every insert has succeeded. An exception
                    // from any insert skips the log entry.
                    this.LogRepositoryItemChange(context, dataObject.eisgwoperationnum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);
                    break;
                }
                case RepositoryCommandType.UpdateEISGWWebSvcOperation:
                {
                    // An update writes only the operation row, with its fresh lastmodified. The
                    // link and op items are left untouched.
                    dataAccess.Update(dataObject);
                    this.LogRepositoryItemChange(context, dataObject.eisgwoperationnum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified);
                    break;
                }
                case RepositoryCommandType.UpdateEISGWWSOperationOpItems:
                {
                    // With no op items supplied, the existing ones are left as they are rather
                    // than cleared.
                    if (eisgwopitemItemData != null)
                    {
                        foreach (eisgwopitem opItem in eisgwopitemItemData)
                        {
                            // The same three numbers are resolved as in create. Here no row is
                            // inserted one by one; the whole set goes to UpdateOpItems at the end.
                            opItem.eisgwopitemnum = context.AllocateIDIfRequired(RepositoryItemType.EISGWOpItem, 0, opItem.eisgwopitemnum);
                            opItem.eisgwoperationnum = context.AllocateIDIfRequired(RepositoryItemType.EISGWWebOperation, 0, opItem.eisgwoperationnum);
                            opItem.eisgwparentopnum = context.AllocateIDIfRequired(RepositoryItemType.EISGWOpItem, 0, opItem.eisgwparentopnum);
                        }
                        // UpdateOpItems receives the operation number with the set of items. This
                        // command records no change log entry.
                        dataAccess.UpdateOpItems(dataObject.eisgwoperationnum, eisgwopitemItemData);
                    }
                    break;
                }
                case RepositoryCommandType.DeleteEISGWWebSvcOperation:
                {
                    // Deletion goes through DeleteWebOperation with the number alone. No change
                    // log entry is written, and the lastmodified stamp set above goes unused.
                    dataAccess.DeleteWebOperation(dataObject.eisgwoperationnum);
                    break;
                }
            }//switch
             // If eisgwoperationnum is changed DestinationInformation Cache needs to be reset
            Globals.GetCache(context.Session.DataSourceName).RemoveItem(CacheKey.DestinationInformation);
            
            // Unlike the on-ramp handler, this handler clears the cache after every command,
            // whatever the operation number. Every command returns None.
            return ExecuteCommandResults.None;
        }
    }//class
}
