/*
 * Adds an external user to one configured user group. Execute finds the user through the admin
 * services and looks up selectedUserGroup in the admin UserGroups list. It calls AddToUserGroups
 * with a one-element list and returns True; a missing user or group yields BreakAll.
 */
namespace Meldanix.Core.Workflow.Tasks.ExternalAccess.Actions.ModifyUserGroup
{
  using System.Collections.Generic;
  using Meldanix.Common;
  using Meldanix.Common.Core.Configuration;
  using Meldanix.Common.Core.Workflow;
  using Meldanix.Core.AdministrationServices;
  using Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess.Actions.ModifyUserGroup;
  using Meldanix.Workflow;
  using Meldanix.Workflow.Tasks;

  internal class Execution : ExternalAccessExecutionBase<Configuration, IWorkItem>
  {
    /// <inheritdoc />
    public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(sessionIn, nameof (sessionIn));
      Guard.VerifyArgumentNotNull(item, nameof (item));
      Guard.VerifyArgumentNotNull(configuration, nameof (configuration));
      Guard.VerifyArgumentNotNull(args, nameof (args));
      Session session = (Session) sessionIn;
      ExecutionResult executionResult = ExecutionResult.BreakAll;
      IAdministrationService adminServices = this.getAdminServices(session);
      User externalUser = this.getExternalUser(session, item, adminServices);
      // A null user skips all group work and returns BreakAll.
      if (externalUser != null)
      {
        long id;
        UserGroup userGroup = null;
        UserGroupList userGroups = adminServices.UserGroups;
        // selectedUserGroup is read first as a plain number; only when that fails is it read as an
        // ItemID and its DatabaseID used.
        if (configuration.TaskConfiguration.TryGetValue("selectedUserGroup", out id))
        {
          userGroup = userGroups.Find(id);
        }
        else
        {
          ItemID itemId;
          if (configuration.TaskConfiguration.TryGetValue("selectedUserGroup", out itemId) && itemId != null)
            userGroup = userGroups.Find(itemId.DatabaseID);
        }
        // A group ID that Find cannot resolve ends the task with BreakAll and leaves the user's
        // groups unchanged.
        if (userGroup == null)
          return executionResult;
        adminServices.AddToUserGroups(externalUser, (IEnumerable<UserGroup>) new List<UserGroup>()
        {
          userGroup
        });
        executionResult = ExecutionResult.True;
      }
      return executionResult;
    }
  }
}
