/*
 * Manages web service projects as repository items. Serialize turns each matching project row into
 * one item with no related rows attached. The project's web services are served through
 * SerializeRelationships under their own relationship key. ExecuteCommand resolves the project
 * number, stamps lastmodified from the database clock, then creates, updates or deletes, and
 * always clears the DestinationInformation cache. The alter and rollback overrides hand everything
 * to the base class unchanged.
 */
using System;
using System.Threading;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using FenteLor;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Types;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    /// <summary>
    /// The key column webserviceprojnum is the ID Serialize gives each item, and webprojectname is
    /// given as the name column. The three commands listed match ExecuteCommand's three cases.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.ServerConfiguration, RepositoryItemType.EISGWWebProject, typeof(eisgwwebproject), "webserviceprojnum", "webprojectname")]
    [RepositoryCommand(RepositoryCommandType.CreateEISGWWebProject)]
    [RepositoryCommand(RepositoryCommandType.UpdateEISGWWebProject)]
    [RepositoryCommand(RepositoryCommandType.DeleteEISGWWebProject)]
    class EISGWWebProjectHandler : EISGWRepositoryItemBase
    {
        public EISGWWebProjectHandler(RepositoryItemAttribute attrib) : base(attrib) { }

        /// <summary>
        /// Each project is serialized on its own; its web services come through
        /// SerializeRelationships instead.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, Repository.SerializationContext context)
        {
            var retval = new RepositoryItemDataList(ItemType);
            // The base class derives the row filter from the serialization context, and each
            // matching row becomes one item.
            var getAllWC = BuildInitialSerializeWhereClause(context);

            foreach (var item in dataAccess.LoadAll2<eisgwwebproject>(getAllWC))
            {
                try
                {
                    var ri = new ServerRepositoryItemData(item.webserviceprojnum);
                    ri.AddDataObject(item);
                    retval.AddItem(ri);
                }
                catch (Exception ex)
                {
                    ConfigurationLog.Write($"An error occured while serializing {ItemType} with ID: {item.webserviceprojnum}");
                    ConfigurationLog.Write(ex);
                    // A bare throw keeps the original stack trace, so one failing project aborts
                    // the whole serialization after logging its number.
                    throw;
                }
            }

            return retval;
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, Repository.SerializationContext context,
                        RepositoryRelationshipKey relationshipKey)
        {
            // GWWEBService
            if (relationshipKey == RelationshipKeys.EIS.WebProject.GWWebService)
            {
                // Web service rows are matched to the project through their WEBSERVICEPROJNUM
                // column, and each is identified by EISWEBSERVICENUM.
                return CreateRelationshipList<eisgwwebservice>(relationshipKey, dataAccess, eisgwwebservice.Columns.WEBSERVICEPROJNUM,
                    eisgwwebservice.Columns.EISWEBSERVICENUM);
            }
            // Any other relationship key is handed to the base class unchanged.
            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData,
                                   bool throwException)
        {
            bool retval = true;
            // The result equals licensed. Either licence is enough, and with throwException false
            // a missing licence returns false rather than throwing.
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
            var dataObject = commandData.GetDataObject<eisgwwebproject>();
            // The ID is resolved for every command, so a create can use a client-side ID.
            dataObject.webserviceprojnum = context.AllocateIDIfRequired(RepositoryItemType.EISGWWebProject, 0, dataObject.webserviceprojnum);
            // The stamp is set for every command, but only create and update write the row that
            // carries it.
            dataObject.lastmodified = dataAccess.GetDatabaseDateTime();

            // A command outside these cases writes nothing, and the cache is still cleared below.
            switch (command)
            {
                case RepositoryCommandType.CreateEISGWWebProject:
                {
                    // The row is inserted with the resolved project number and the database
                    // timestamp set above.
                    dataAccess.CreateGISGWDatabaseObject(dataObject);
                    this.LogRepositoryItemChange(context, dataObject.webserviceprojnum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);
                    break;
                }
                case RepositoryCommandType.UpdateEISGWWebProject:
                {
                    // The update writes the whole project row, including the new lastmodified
                    // value.
                    dataAccess.Update(dataObject);
                    this.LogRepositoryItemChange(context, dataObject.webserviceprojnum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified);
                    break;
                }
                case RepositoryCommandType.DeleteEISGWWebProject:
                {
                    // Deletes go through DeleteWebProject rather than a plain Delete, and record
                    // no change log entry.
                    dataAccess.DeleteWebProject(dataObject.webserviceprojnum);
                    // Only the project number is passed to the delete. Any other fields in the
                    // command data are not used.
                    break;
                }
            }
            // If eisgwoperationnum is changed DestinationInformation Cache needs to be reset
            Globals.GetCache(context.Session.DataSourceName).RemoveItem(CacheKey.DestinationInformation);

            // The cache is cleared after every command, delete included, before returning None.
            return ExecuteCommandResults.None;
        }

        /// <summary>
        /// Pure pass-through to the base class; it is kept as an override point next to
        /// RollBackAlterCommand.
        /// </summary>
        public override void ExecuteAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context,
            RepositoryCommandData commandData, AlterCommandMemento successfulAlterQueries)
        {
            base.ExecuteAlterCommand(commandItemType, command, context, commandData, successfulAlterQueries);
        }

        /// <summary>
        /// Rollback also delegates straight to the base class, with the same memento of successful
        /// alter queries that the base ExecuteAlterCommand receives.
        /// </summary>
        public override void RollBackAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context,
            RepositoryCommandData commandData, AlterCommandMemento successfulAlterQueries)
        {
            base.RollBackAlterCommand(commandItemType, command, context, commandData, successfulAlterQueries);
        }
    }//class
}
