/*
 * Maps workflow user form rows (wfform) into the configuration repository. Serialization returns
 * every row through the base class. Every command first passes the name-uniqueness check within
 * the form's scope and the workflow-configuration permission check. ExecuteCommand remaps the form
 * and scope IDs through the save context, stamps config versions for add and update, then inserts,
 * updates or deletes the row through the repository data access.
 */
using System;
using Meldanix.Services.Common;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Services.Client;

namespace Meldanix.Core.Configuration.Repository.Items.Workflow;

[RepositoryItem(RepositoryItemTypeGroup.Workflow, RepositoryItemType.UserForm, typeof(wfform), "formnum", "formname")]
[RepositoryCommand(RepositoryCommandType.AddUserForm)]
[RepositoryCommand(RepositoryCommandType.UpdateUserForm)]
[RepositoryCommand(RepositoryCommandType.DeleteUserForm)]
internal class WFUserFormHandler : WFRepositoryItemBase
{
    public WFUserFormHandler(RepositoryItemAttribute attrib)
        : base(attrib)
    {
    }

    public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
    {
        return base.SerializeAllRows<wfform>(session, dataAccess, context);
    }

    public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
    {
        CommandValidationError validateError;
        // Unlike the timer handler, this check runs for every command, including delete, and only
        // among forms with the same SCOPE value.
        if (this.IsUniqueNameViolation<wfform>(context, commandData, RepositoryItemType.Scope,
                                                wfform.Columns.SCOPE, null, out validateError))
        {
            // We have encountered an error while attempting to validate our object name
            return validateError;
        }
       
        return null;
    }

    public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
    {
        var permissionService = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Services.IPermissionService>();
        bool isAllowed = permissionService.CanConfigureWorkflow(session);
        if (!isAllowed && throwException)
        {
            throw new NotEnoughPermissionException();
        }
        return isAllowed;
    }

    public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
    {
        ExecuteCommandResults results = new ExecuteCommandResults();
        RepositoryDataAccess dataAccess = context.GetDataAccess<RepositoryDataAccess>();

        wfform dbObject = commandData.GetDataObject<wfform>();

        // IDs are remapped only when the command carries a form object.
        if (dbObject != null)
        {
            dbObject.formnum = context.AllocateIDIfRequired(RepositoryItemType.UserForm, 0L, dbObject.formnum);
            dbObject.scope = context.AllocateIDIfRequired(RepositoryItemType.Scope, 0L, dbObject.scope);
        }

        if ((command == RepositoryCommandType.AddUserForm) || (command == RepositoryCommandType.UpdateUserForm))
        {
            // Add and update stamp both the form's configversion and the scope's life-cycle config
            // version; delete changes neither.
            dbObject.configversion = context.StudioVersionAsInt32;
            UpdateLifeCycleConfigVersion(results, dbObject.scope);
        }

        switch (command)
        {
            case RepositoryCommandType.AddUserForm:
                {
                    dataAccess.Insert(dbObject);
                    break;
                }
            case RepositoryCommandType.UpdateUserForm:
                {
                    dataAccess.Update(dbObject);
                    break;
                }
            case RepositoryCommandType.DeleteUserForm:
                {
                    // Delete uses the form object whose IDs were remapped above.
                    dataAccess.Delete(dbObject);
                    break;
                }
        }

        return results;
    }
}
