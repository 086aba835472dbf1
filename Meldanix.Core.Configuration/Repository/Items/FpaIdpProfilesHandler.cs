/*
 * Serializes identity provider profile rows and carries out insert, update and delete commands on
 * them. Validate rejects an insert or update whose name is already taken, and
 * ValidateLicensesAndPrivileges requires the workflow configuration permission. ExecuteCommand
 * then writes the data object through the save context's data access. Before the write, the
 * profile number is passed through context.AllocateIDIfRequired and replaced by the value it
 * returns.
 */
using System;
using System.Threading;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.Workflow;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Services;

namespace Meldanix.Core.Configuration.Repository.Items
{
    [RepositoryCommand(RepositoryCommandType.InsertObject)]
    [RepositoryCommand(RepositoryCommandType.UpdateObject)]
    [RepositoryCommand(RepositoryCommandType.DeleteObject)]
    internal class FpaIdpProfilesHandler : WFRepositoryItemBase
    {
        public FpaIdpProfilesHandler(RepositoryItemAttribute attrib) : base(attrib)
        { }

        #region RepositoryItemBase Overrides

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList dataList = new RepositoryItemDataList(ItemType);

            WhereClause where = BuildInitialSerializeWhereClause(context);
            foreach (fpaidpprofiles profile in dataAccess.LoadAll2<fpaidpprofiles>(where))
            {
                try
                {
                    ServerRepositoryItemData data = new ServerRepositoryItemData(profile.idpprofilenum);
                    data.AddDataObject(profile);
                    dataList.AddItem(data);
                }
                catch (Exception e)
                {
                    // The failing profile's number is logged and the exception rethrown, so one
                    // bad row ends the whole serialization.
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + Convert.ToInt64(profile.idpprofilenum));
                    ConfigurationLog.Write(e);
                    throw;
                }
            }

            return dataList;
        }

        #region Validation

        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            CommandValidationError error;

            // Duplicate names are checked on insert and update; deletes pass validation
            // here.
            if ((command == RepositoryCommandType.InsertObject || command == RepositoryCommandType.UpdateObject)
                && IsUniqueNameViolation<fpaidpprofiles>(context, commandData, out error))
            {
                return error;
            }

            // Null will allow the commandData to Save if there were no validation errors
            return null;
        }

        #endregion

        /// <summary>
        /// With throwException false the method only reports the permission as a boolean; with
        /// true, a missing permission throws NotEnoughPermissionException instead of returning
        /// false.
        /// </summary>
        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            bool hasPermission = ServiceProvider.GetRequiredService<IPermissionService>().CanConfigureWorkflow(session);
            if (!hasPermission && throwException)
            {
                throw new NotEnoughPermissionException();
            }

            return hasPermission;
        }

        #endregion

        #region Command

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            // Results is never changed below, so every command returns None.
            ExecuteCommandResults results = ExecuteCommandResults.None;
            RepositoryDataAccess dataAccess = context.GetDataAccess<RepositoryDataAccess>();

            fpaidpprofiles _fpaidpprofiles = commandData.GetDataObject<fpaidpprofiles>();

            // ID allocation runs only when the command carries a profile data object.
            if (_fpaidpprofiles != null)
            {
                // The item type and the current profile number are passed with a zero argument,
                // and the returned value replaces the number, so the row written below carries the
                // allocated ID.
                _fpaidpprofiles.idpprofilenum = context.AllocateIDIfRequired(RepositoryItemType.FPAIdpProfiles, 0, _fpaidpprofiles.idpprofilenum);
            }

            // Commands other than insert, update and delete match no case and write nothing.
            switch (command)
            {
                case RepositoryCommandType.InsertObject:
                    dataAccess.Insert(_fpaidpprofiles);
                    break;
                case RepositoryCommandType.UpdateObject:
                    dataAccess.Update(_fpaidpprofiles);
                    break;
                case RepositoryCommandType.DeleteObject:
                    dataAccess.Delete(_fpaidpprofiles);
                    break;
            }

            return results;
        }

        #endregion
    }
}
