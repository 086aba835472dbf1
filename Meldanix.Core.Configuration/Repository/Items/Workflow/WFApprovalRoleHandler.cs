/*
 * Handles approval roles as repository items: it serializes them together with any external SQL
 * configuration and its parameters, exports user membership as a relationship, checks add and
 * update commands for unique names, checks workflow rights and approval licensing, and runs the
 * add, update, delete and membership commands. Connection strings of external SQL configurations
 * are decrypted while serializing and encrypted again before being written on add or update, both
 * under the ExternalSQLConfigurationV2 crypto context. ExecuteCommand passes each command to one
 * private method, and each of those works through the WFRepositoryDataAccess of the save context.
 */
using Meldanix.Common.Core.ChangeControl;
using System;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.ChangeTracking;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using FenteLor;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow
{
    /// <summary>
    /// The five command attributes list exactly the commands that Validate and ExecuteCommand
    /// switch on below.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.WF, RepositoryItemType.WFApprovalRole, typeof(approvalrole),
        "approvalrolenum", "approvalrolename")]
    [RepositoryCommand(RepositoryCommandType.AddWfApprovalRole)]
    [RepositoryCommand(RepositoryCommandType.UpdateWfApprovalRole)]
    [RepositoryCommand(RepositoryCommandType.DeleteWfApprovalRole)]
    [RepositoryCommand(RepositoryCommandType.AddUserToWfApprovalRole)]
    [RepositoryCommand(RepositoryCommandType.RemoveUserFromWfApprovalRole)]

    internal class WFApprovalRoleHandler : RepositoryItemBase
    {
        public WFApprovalRoleHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        { }

        /// <summary>
        /// Builds one item per approval role, keyed by approvalrolenum, holding the role row and,
        /// for externally configured roles, the decrypted SQL configuration and its parameter rows.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session,
            RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var dataList = new RepositoryItemDataList(ItemType);

            // The where clause filters only the roles; configurations and parameters are loaded in
            // full once, so lookups inside the loop touch no database.
            var whereClause = BuildInitialSerializeWhereClause(context);

            var sqlconfigs = context.GetDataAccess<WFRepositoryDataAccess>().GetAllExternalSqlConfig();
            // Parameters are grouped by externalconfignum so each role can fetch its list by its
            // source id in one lookup.
            var sqlConfigParams = dataAccess.LoadAll2<externalconfigsqlparam>()
                .GroupBy(i => i.externalconfignum).ToDictionary(i => i.Key, i => i.ToList());

            // One crypto helper serves every role in the loop.
            var crypto = Meldanix.Core.Security.CryptoFactory.CryptoHelper
                .CreateCryptoHelper(dataAccess.DataSourceName, CryptoContext.ExternalSQLConfigurationV2);

            foreach (var approval in dataAccess.LoadAll2<approvalrole>(whereClause))
            {
                try
                {
                    var itemdata = new ServerRepositoryItemData(
                        approval.approvalrolenum);

                    itemdata.AddDataObject(approval);

                    // Roles of other source types carry only their own row, and their source id is
                    // left as it is.
                    if (approval.approvalrolesource == (int) ApprovalRoleSourceType.ExternalConfiguration)
                    {
                        // A role whose source id has no matching configuration is still
                        // serialized, just without a configuration object.
                        if (sqlconfigs.ContainsKey(approval.approvalrolesourceid))
                        {
                            var externalSQL = sqlconfigs[approval.approvalrolesourceid];

                            if (externalSQL != null)
                            {
                                var cryptoData = new Meldanix.Core.Security.CryptoFactory.CryptoProperties()
                                {
                                    AlgorithmID = externalSQL.cryptotype,
                                    Entropy = externalSQL.initvectordata,
                                    EncryptedValue = externalSQL.connectstring
                                };
                                // The decrypted string overwrites connectstring on the loaded
                                // configuration object before it is added, so the item holds plain
                                // text.
                                externalSQL.connectstring = crypto.Decrypt(cryptoData);

                                itemdata.AddDataObject(externalSQL);
                            }
                        }

                        if (sqlConfigParams.ContainsKey(approval.approvalrolesourceid))
                        {
                            foreach (var param in sqlConfigParams[approval.approvalrolesourceid])
                            {
                                itemdata.AddDataObject(param);
                            }
                        }
                        // The reset comes after both lookups because they key on this id.
                        approval.approvalrolesourceid = 0;
                    }

                    dataList.AddItem(itemdata);
                }
                catch (Exception e)
                {
                    // The failing role's number is logged before the exception, and the rethrow
                    // aborts the whole serialization rather than skipping the role.
                    ConfigurationLog.Write(
                        string.Format("An error occured while serializing {0} with ID: {1}",
                            ItemType, approval.approvalrolenum));

                    ConfigurationLog.Write(e);

                    throw;
                }
            }

            return dataList;
        }

        /// <summary>
        /// Only the role-to-user relationship is built here, from userxapprovalrole rows linking
        /// APPROVALROLENUM to USERNUM; every other key goes to the base class.
        /// </summary>
        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session,
            RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            if (relationshipKey == RelationshipKeys.WAM.ApprovalRole.User)
            {
                return this.CreateRelationshipList<userxapprovalrole>(relationshipKey, dataAccess,
                    userxapprovalrole.Columns.APPROVALROLENUM, userxapprovalrole.Columns.USERNUM);
            }
            else
            {
                return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
            }
        }

        /// <summary>
        /// Returns null when the command passes; only add and update are checked, and only for a
        /// duplicate role name.
        /// </summary>
        public override CommandValidationError Validate(RepositoryItemType commandItemType,
            RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            switch (command)
            {
                case RepositoryCommandType.AddWfApprovalRole:
                case RepositoryCommandType.UpdateWfApprovalRole:

                    CommandValidationError validationError;
                    if (IsUniqueNameViolation<approvalrole>(context, commandData, out validationError))
                    {
                        return validationError;
                    }
                    
                    break;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Returns true only when the session may configure workflow and approval management is
        /// licensed for its data source.
        /// </summary>
        public override bool ValidateLicensesAndPrivileges(Session session,
            RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            var hasAccessRights = ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IPermissionService>()
                .CanConfigureWorkflow(session);

            // With throwException set, a failed permission check throws here, before the license
            // is checked; without it, both checks still run and the combined result is returned.
            if (!hasAccessRights && throwException)
                throw new NotEnoughPermissionException();

            var isApprovalManagementLicensed = WorkflowServerUtils.IsApprovalManagementLicensed(session.DataSourceName);

            if (!isApprovalManagementLicensed && throwException)
                throw new NotEnoughPermissionException();

            return hasAccessRights && isApprovalManagementLicensed;
        }

        /// <summary>
        /// Commands not matched below do nothing, and the result is None in every case.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType,
            RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData,
            System.Threading.CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            switch (command)
            {
                case RepositoryCommandType.AddWfApprovalRole:
                case RepositoryCommandType.UpdateWfApprovalRole:
                    AddOrUpdateApprovalRole(command, context, commandData);
                    break;

                case RepositoryCommandType.DeleteWfApprovalRole:
                    DeleteApprovalRole(command, context, commandData);
                    break;

                case RepositoryCommandType.AddUserToWfApprovalRole:
                case RepositoryCommandType.RemoveUserFromWfApprovalRole:
                    AddOrRemoveApprovalUser(command, context, commandData);
                    break;
                default:
                    break;
            }

            return ExecuteCommandResults.None;
        }

        /// <summary>
        /// Writes the role row and, for external sources, its encrypted SQL configuration and
        /// parameters; the configuration id is stored back on the role as approvalrolesourceid.
        /// </summary>
        private void AddOrUpdateApprovalRole(RepositoryCommandType command, SaveContext context,
            RepositoryCommandData commandData)
        {
            var databaseAccess = context.GetDataAccess<WFRepositoryDataAccess>();

            var role = commandData.GetDataObject<approvalrole>();

            // Allocates a role id if required, so a new role gets its number here before any
            // insert uses it.
            role.approvalrolenum = context.AllocateIDIfRequired(RepositoryItemType.WFApprovalRole, 0, role.approvalrolenum);
            // Every add or update stamps the role with the current studio version.
            role.configversion = context.StudioVersionAsInt32;

            var sourceType = (ApprovalRoleSourceType)role.approvalrolesource;
            externalconfigsql sqlConfig = null;

            switch (sourceType)
            {
                case ApprovalRoleSourceType.UnityScript:
                    break;
                case ApprovalRoleSourceType.SecurityGroup:
                    break;
                // ExternalConfiguration also lands in default, so its incoming source id is
                // cleared; e.g. an incoming id of 7 becomes 0, and the real id is set later from
                // the configuration insert or kept from the old role.
                case ApprovalRoleSourceType.UsersAssignedDirectlyToRole:
                default:
                    role.approvalrolesourceid = 0;
                    break;
            }

            // sqlConfig stays null for other sources, and also when an external role's command
            // carries no configuration object.
            if (sourceType == ApprovalRoleSourceType.ExternalConfiguration)
            {
                sqlConfig = commandData.GetDataObject<externalconfigsql>();
            }

            switch (command)
            {
                case RepositoryCommandType.AddWfApprovalRole:
                    // Without a configuration object an added external role keeps source id 0 and
                    // no parameters are written.
                    if (sqlConfig != null)
                    {
                        var crypto = Meldanix.Core.Security.CryptoFactory.CryptoHelper
                                        .CreateCryptoHelper(context.Session.DataSourceName,
                                                            CryptoContext.ExternalSQLConfigurationV2);

                        // The plain connection string from the command is replaced by its
                        // encrypted value, with the algorithm id and entropy stored beside it so
                        // Serialize can decrypt it later.
                        var cryptoProperties = crypto.Encrypt(sqlConfig.connectstring);
                        sqlConfig.connectstring = cryptoProperties.EncryptedValue;
                        sqlConfig.cryptotype = cryptoProperties.AlgorithmID.Value;
                        sqlConfig.initvectordata = cryptoProperties.Entropy;

                        // Zero is passed as the configuration id and the returned number becomes
                        // the role's source id, so the parameters below are stored under that same
                        // number.
                        var newConfigNumber = databaseAccess.InsertExternalSQLConfiguartion(0, sqlConfig);
                        role.approvalrolesourceid = newConfigNumber;
                        foreach (var parameter in commandData.GetDataObjects<externalconfigsqlparam>())
                        {
                            databaseAccess.InsertParameterToApprovalRoleSQL(role.approvalrolesourceid,
                                parameter);
                        }
                    }
                    // On add, the configuration row and the parameters sent with the command are
                    // inserted under the new configuration id.
                    databaseAccess.Insert(role);
                    break;
                case RepositoryCommandType.UpdateWfApprovalRole:
                    // The stored role is read before anything changes so its previous source type
                    // and configuration id are known.
                    var oldApprovalRole = databaseAccess.GetDataObjectByID<approvalrole>(approvalrole.Columns.APPROVALROLENUM
                        , role.approvalrolenum);
                    
                    // If no stored role has this number, nothing is written at all; update never
                    // inserts.
                    if (oldApprovalRole != null)
                    {
                        if (oldApprovalRole.approvalrolesource ==
                            (int) ApprovalRoleSourceType.ExternalConfiguration)
                        {
                            // When the role moves from an external source to another type, this
                            // delete is the only step that touches its old configuration.
                            databaseAccess.DeleteExternalConfiguration(
                                oldApprovalRole.approvalrolesourceid);
                            // The old configuration is deleted first and its id is kept on the
                            // role so the insert below can reuse it; if the new source is not
                            // external, the role keeps its own new source id.
                            if (sqlConfig != null)
                                role.approvalrolesourceid = oldApprovalRole.approvalrolesourceid;
                        }

                        // When the old role was not external, the id passed below is the 0 set by
                        // the first switch.
                        if (sqlConfig != null)
                        {
                            var crypto = Meldanix.Core.Security.CryptoFactory.CryptoHelper
                                            .CreateCryptoHelper(context.Session.DataSourceName,
                                                                CryptoContext.ExternalSQLConfigurationV2);

                            var cryptoProperties = crypto.Encrypt(sqlConfig.connectstring);
                            sqlConfig.connectstring = cryptoProperties.EncryptedValue;
                            sqlConfig.cryptotype = cryptoProperties.AlgorithmID.Value;
                            sqlConfig.initvectordata = cryptoProperties.Entropy;

                            var newConfigNumber = databaseAccess.InsertExternalSQLConfiguartion(
                                role.approvalrolesourceid, sqlConfig);

                            // Whatever id the insert returns replaces the one passed in, and the
                            // parameter delete and inserts below use it.
                            role.approvalrolesourceid = newConfigNumber;

                            // The stored parameters are cleared before the ones sent with the
                            // command are inserted, so the command's list replaces the old set
                            // instead of adding to it.
                            databaseAccess.DeleteAllApprovalRoleSQLParameters(role.approvalrolesourceid);
                            foreach (var parameter in commandData.GetDataObjects<externalconfigsqlparam>())
                            {
                                databaseAccess.InsertParameterToApprovalRoleSQL(role.approvalrolesourceid,
                                    parameter);
                            }
                        }
                        // The role row is updated last, after its source id has its final value.
                        databaseAccess.Update(role);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The role number comes from the RoleID property, 0 if absent, passed through ID
        /// allocation.
        /// </summary>
        private void DeleteApprovalRole(RepositoryCommandType command, SaveContext context,
            RepositoryCommandData commandData)
        {
            var databaseAccess = context.GetDataAccess<WFRepositoryDataAccess>();

            var roleNum = context.AllocateIDIfRequired(RepositoryItemType.WFApprovalRole, 0, 
                                                       commandData.GetProperty("RoleID", 0L));
            // The change is recorded before the delete runs, using the same role number.
            RecordChange(RepositoryItemChanged.FromCommand<approvalrole>(RepositoryItemType.WFApprovalRole, 
                                                                         ChangeType.Deleted, roleNum, context));

            databaseAccess.DeleteApprovalRole(roleNum);
        }

        /// <summary>
        /// Adds or removes one user from a role, then records the role itself as updated.
        /// </summary>
        private void AddOrRemoveApprovalUser(RepositoryCommandType command, SaveContext context,
            RepositoryCommandData commandData)
        {
            var databaseAccess = context.GetDataAccess<WFRepositoryDataAccess>();

            var roleNum = commandData.GetProperty("RoleID", 0L);
            var userNum = commandData.GetProperty("UserID", 0L);

            // Both ids go through ID allocation, the role under WFApprovalRole and the user under
            // User, before the membership row is written.
            roleNum = context.AllocateIDIfRequired(RepositoryItemType.WFApprovalRole,
                                                   0, roleNum);

            userNum = context.AllocateIDIfRequired(RepositoryItemType.User,
                                                   0, userNum);

            switch (command)
            {
                case RepositoryCommandType.AddUserToWfApprovalRole:
                    databaseAccess.AddUserToApprovalRole(roleNum, userNum);
                    break;
                case RepositoryCommandType.RemoveUserFromWfApprovalRole:
                    databaseAccess.RemoveUserFromApprovalRole(roleNum, userNum);
                    break;
                default:
                    break;
            }

            // Membership changes are recorded against the role, not the user, and this runs for
            // every command that reaches this method.
            RecordChange(RepositoryItemChanged.FromCommand<approvalrole>(RepositoryItemType.WFApprovalRole,
                                                                         ChangeType.Updated, roleNum, context));
        }
    }
}
