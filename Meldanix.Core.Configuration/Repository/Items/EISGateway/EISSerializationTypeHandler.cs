/*
 * Manages EIS serialization types, stored as eisserializationrule rows keyed by rule number and
 * tied to a gateway operation. Serialize emits one item per rule matching the base where clause,
 * and SerializeRelationships answers the rule-to-operation and user-group keys from their tables
 * while passing other keys to the base class. ExecuteCommand adds or deletes a rule and then
 * clears the serialization-type cache at both data-source and session level, so later validation
 * reloads the types. The alter command overrides only forward to the base class.
 */
using static Meldanix.Scanning.Extensions;
namespace Meldanix.Core.Configuration.Repository.Items.EISGateway
{
    using System;

    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Configuration.Repository;
    using Meldanix.Configuration.Shared;
    using Meldanix.Core.Audit;
    using Meldanix.Core.Configuration.Repository.Data;
    using Meldanix.Data;
    using Meldanix.Integrations.EISWorkflowMessaging;
    using FenteLor;

    [RepositoryItem(RepositoryItemTypeGroup.EIS,
        RepositoryItemType.EisSerializationType,
        typeof(eisserializationrule),
        Constants.EisSerializationType.EisSerialRuleNum)]
    [RepositoryCommand(RepositoryCommandType.AddEisSerializationType)]
    [RepositoryCommand(RepositoryCommandType.DeleteEisSerializationType)]

    internal class EISSerializationTypeHandler : EISGWRepositoryItemBase
    {
        public EISSerializationTypeHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var retVal = new RepositoryItemDataList(this.ItemType);

            var where = BuildInitialSerializeWhereClause(context);

            foreach (var mapping in dataAccess.LoadAll2<eisserializationrule>(where))
            {
                try
                {
                    var mappingData = new ServerRepositoryItemData(mapping.eisserliznrulenum);
                    mappingData.AddDataObject(mapping, Constants.EisSerializationType.EisSerializationType_Binding);
                    retVal.AddItem(mappingData);
                }
                catch (Exception ex)
                {
                    // The error names the rule's operation number rather than its rule number.
                    ConfigurationLog.Write($"An error occured while serializing {this.ItemType} with operation id: {mapping.eisgwoperationnum}");
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }

            return retVal;
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            // Pairs are built from the rule table: rule number on one side, operation number on
            // the other.
            if (relationshipKey == RelationshipKeys.EIS.SerializationType.SerializationTypeOperation)
            {
                return this.CreateRelationshipList<eisserializationrule>
                    (relationshipKey, dataAccess,
                        eisserializationrule.Columns.EISSERLIZNRULENUM,
                        eisserializationrule.Columns.EISGWOPERATIONNUM);
            }
            else if (relationshipKey == RelationshipKeys.EIS.SerializationType.UserGroup)
            {
                // The user-group key is answered from eismbmsgtypexusergroup, pairing message type
                // numbers with user group numbers.
                return this.CreateRelationshipList<eismbmsgtypexusergroup>
                    (relationshipKey, dataAccess,
                        eismbmsgtypexusergroup.Columns.EISMSGTYPENUM,
                        eismbmsgtypexusergroup.Columns.USERGROUPNUM);
            }

            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        /// <summary>
        /// Privilege is fixed to true, so the result depends only on the serialization-type
        /// license; with throwException false a missing license returns false.
        /// </summary>
        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            var hasWorkflowLicense = WorkflowServerUtils.IsSerializationTypeLicensed(session.DataSourceName);
            if (!hasWorkflowLicense && throwException)
            {
                throw new Exception("Serialization type is not licensed.");
            }

            var hasPrivilege = true;

            return hasWorkflowLicense && hasPrivilege;
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var commandResults = new ExecuteCommandResults();

            var dao = context.GetDataAccess<EISGWRepositoryDataAccess>();

            var serType = commandData.GetDataObject<eisserializationrule>(Constants.EisSerializationType.EisSerializationType_Binding);
            // With no rule in the binding, nothing is written, no refresh is requested and neither
            // cache is cleared.
            if (serType != null)
            {
                // A negative operation number is allocated under EisOperation, so a rule can refer
                // to an operation saved in the same command set.
                if (serType.eisgwoperationnum < 0)
                {
                    serType.eisgwoperationnum = context.AllocateIDIfRequired(RepositoryItemType.EisOperation, default, serType.eisgwoperationnum);
                }

                if (serType.eisserliznrulenum < 0)
                {
                    serType.eisserliznrulenum = context.AllocateIDIfRequired(RepositoryItemType.EisSerializationType, default, serType.eisserliznrulenum);
                }

                switch (command)
                {
                    // Add creates the row, logs the change and asks the client to refresh the
                    // rule.
                    case RepositoryCommandType.AddEisSerializationType:                        
                        dao.CreateGISGWDatabaseObject(serType);
                        LogRepositoryItemChange(context, serType.eisserliznrulenum, ExecuteCommandResults.None, RepositoryItemChangeType.Created);                        
                        commandResults.RefreshClientItem(RepositoryItemType.EisSerializationType, serType.eisserliznrulenum);
                        break;

                    case RepositoryCommandType.DeleteEisSerializationType:
                        // The timestamp record is removed before the rule, which is passed to
                        // DeleteEISSerializationType as a one-element sequence together with the
                        // session.
                        dao.DeleteRepositoryItemTimestamp(RepositoryItemType.EisSerializationType, serType.eisserliznrulenum);
                        dao.DeleteEISSerializationType(context.Session, serType.AsEnumerable<eisserializationrule>());
                        // After a delete the refresh is keyed by the rule number.
                        commandResults.RefreshClientItem(RepositoryItemType.EisSerializationType, serType.eisserliznrulenum);                        
                        break;
                }

                // Runs after both add and delete, clearing the shared cache for the data source
                // before the session's own cache.
                Globals.GetCache(context.Session.DataSourceName).RemoveItem(CacheKeys.EisSerializationType, true);

                // for rare cases when user has added new SerializationType 
                // the current session might already have the old types loaded in cache, used for validation 
                // and the new SerTypes are throwing errors(errored out). 
                // remove the old cache for the type
                context.Session.Cache.RemoveItem(CacheKeys.EisSerializationType, true);
            }

            return commandResults;
        }

        /// <summary>
        /// Adds nothing to the base alter behaviour; the rollback override below does the same.
        /// </summary>
        public override void ExecuteAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento successfulAlterQueries)
        {
            base.ExecuteAlterCommand(commandItemType, command, context, commandData, successfulAlterQueries);
        }

        public override void RollBackAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento successfulAlterQueries)
        {
            base.RollBackAlterCommand(commandItemType, command, context, commandData, successfulAlterQueries);
        }
    }
}
