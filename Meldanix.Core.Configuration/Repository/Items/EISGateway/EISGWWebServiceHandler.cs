/*
 * Exposes the EIS gateway's web service rows to the configuration repository and applies add,
 * update and delete commands to them. Serialize loads every eisgwwebservice row that matches the
 * context's where clause and wraps each one under its eiswebservicenum. SerializeRelationships
 * supplies the web-service-to-operation links. ValidateLicensesAndPrivileges allows commands when
 * either of two licenses is present. ExecuteCommand resolves ids, stamps the row with the database
 * time and writes it through EISGWRepositoryDataAccess. It then evicts the cached active web
 * service info for the data source, so later reads see the change.
 */
using System;
using System.Threading;

using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    /// <summary>
    /// The item attribute binds this handler to the eisgwwebservice row type, with eiswebservicenum
    /// as its id column and webservicename as its name column; the three command attributes match
    /// the three cases handled in ExecuteCommand.
    /// </summary>
    [RepositoryItemAttribute(RepositoryItemTypeGroup.EIS, RepositoryItemType.EISGWWebService, typeof(eisgwwebservice), "eiswebservicenum", "webservicename")]
    [RepositoryCommandAttribute(RepositoryCommandType.AddEISGWWebService)]
    [RepositoryCommandAttribute(RepositoryCommandType.UpdateEISGWWebService)]
    [RepositoryCommandAttribute(RepositoryCommandType.DeleteEISGWWebService)]
    internal class EISGWWebServiceHandler : EISGWRepositoryItemBase
    {
        public EISGWWebServiceHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var resultList = new RepositoryItemDataList(ItemType);

            // The where clause is built from the serialization context, so the rows loaded below
            // are only those the context selects; if none match, the empty result list is
            // returned.
            WhereClause where = BuildInitialSerializeWhereClause(context);

            var eisGatewayWebServiceList = dataAccess.LoadAll2<eisgwwebservice>(where);
            foreach (eisgwwebservice item in eisGatewayWebServiceList)
            {
                // A failure on one row is logged and rethrown, so the whole serialization stops
                // rather than returning a partial list.
                try
                {
                    var repItemData = new ServerRepositoryItemData(item.eiswebservicenum);
                    repItemData.AddDataObject(item);
                    resultList.AddItem(repItemData);
                }
                catch (Exception e)
                {
                    // Unlike the item key, which is eiswebservicenum, the log line identifies the
                    // failing row by its webservicename.
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + item.webservicename);
                    ConfigurationLog.Write(e);
                    throw;
                }
            }
            return resultList;
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess,
            SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            if (relationshipKey == RelationshipKeys.EIS.GWWebService.GWOperation)
            {
                // Pairs each eiswebservicenum with its eisgwoperationnum from the link table; any
                // other relationship key falls through to the base class.
                return CreateRelationshipList<eisgwwebsvcxoperation>(
                    relationshipKey,
                    dataAccess,
                    eisgwwebsvcxoperation.Columns.EISWEBSERVICENUM,
                    eisgwwebsvcxoperation.Columns.EISGWOPERATIONNUM);
            }

            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        /// <summary>
        /// Asserts a license is available to perform the command requested
        /// </summary>
        /// <param name="session">The session to work with</param>
        /// <param name="commandType">The command to be processed</param>
        /// <param name="commandData">The extra data about the command</param>
        /// <param name="throwException">Set to False to return the valid result and suppress the exception.  Set to true to throw the exception automatically.</param>
        /// <returns>True if the item is licensed for the command, False if not.</returns>
        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            // Either license is enough on its own for every command this handler accepts.
            bool IsLicensed = WorkflowServerUtils.IsEISGatewayLicensed(session.DataSourceName) ||
                                WorkflowServerUtils.IsEnterpriseIntegrationServerLicensed(session.DataSourceName);
            if (!IsLicensed && throwException)
                throw new Exception("Web Service Publishing or Enterprise Integration Server license is required for this operation.");

            // fieldsAreValid is never set to false, so the result equals IsLicensed; with
            // throwException false, an unlicensed caller gets false instead of an exception.
            bool fieldsAreValid = true;

            return IsLicensed && fieldsAreValid;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
            SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            EISGWRepositoryDataAccess dataAccess = context.GetDataAccess<EISGWRepositoryDataAccess>();

            var webService = commandData.GetDataObject<eisgwwebservice>();

            // The web service id goes through AllocateIDIfRequired on every command, while the
            // project id below is only passed through when it is negative.
            webService.eiswebservicenum = context.AllocateIDIfRequired(RepositoryItemType.EISGWWebService, 0, webService.eiswebservicenum);

            if (webService.webserviceprojnum < 0)
            {
                webService.webserviceprojnum = context.AllocateIDIfRequired(RepositoryItemType.EISGWWebProject, 0, webService.webserviceprojnum);
            }

            // The timestamp is read from the database through the data access, not from this
            // machine's clock.
            webService.lastmodified = dataAccess.GetDatabaseDateTime();

            switch (command)
            {
                case RepositoryCommandType.AddEISGWWebService:
                    dataAccess.CreateGISGWDatabaseObject<eisgwwebservice>(webService);
                    LogRepositoryItemChange(context, webService.eiswebservicenum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);
                    break;
                case RepositoryCommandType.UpdateEISGWWebService:
                    dataAccess.Update<eisgwwebservice>(webService);
                    LogRepositoryItemChange(context, webService.eiswebservicenum, ExecuteCommandResults.None, RepositoryItemChangeType.Modified);
                    break;
                // Delete passes only the id to DeleteWebService and, unlike add and update, logs
                // no repository change.
                case RepositoryCommandType.DeleteEISGWWebService:
                    dataAccess.DeleteWebService(webService.eiswebservicenum);
                    break;
            }

            //reset the cache for the Web Services that are stored in session.Cache or session.Globals
            Meldanix.Core.Globals.GetCache(context.Session.DataSourceName).RemoveItem(CacheKeys.ActiveWebServiceInfo, true);

            // None is returned for every command, so this handler asks for no client refresh; the
            // only side effect besides the write is the cache eviction above.
            return ExecuteCommandResults.None;
        }

    }
}
