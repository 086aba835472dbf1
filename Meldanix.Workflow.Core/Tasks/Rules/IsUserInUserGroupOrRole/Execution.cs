/*
 * Checks whether a user belongs to a user group or to a role. The user is either the session's own
 * user or a specific user, taken by ID from the configuration or by name from a property bag. The
 * group or role likewise comes from a configured ID or from a property value, tried first as a
 * name and then as a numeric ID. A user that cannot be found ends the rule with False and a trace
 * message, while a zero user ID or a group or role that cannot be found raises a configuration
 * exception. Membership itself is decided by the task execution utilities.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks.Rules.IsUserInUserGroupOrRole;
using Meldanix.Workflow.PropertyBags;
using ITaskExecutionArgs = Meldanix.Workflow.Tasks.ITaskExecutionArgs;

namespace Meldanix.Workflow.Core.Tasks.Rules.IsUserInUserGroupOrRole
{
  using Tasks = Meldanix.Workflow.Tasks;
  internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
  {
    private readonly Tasks.ITaskExecutionUtils _taskExecutionUtils;

    public Execution(Tasks.ITaskExecutionUtils taskExecutionUtils)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
      _taskExecutionUtils = taskExecutionUtils;
    }

    public override Tasks.ExecutionResult Execute(
                            Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));
      
      IPropertyBag propertyBag = null;
      // The property bag is loaded only when some value is read from a property, so otherwise it
      // stays null; every later read from it sits behind the same two flags.
      if (configuration.IsUserNameFromProperty || configuration.IsGroupTypeFromProperty)
      {
        propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
      }

      // Get the user
      Meldanix.IUser user = null;
      if (configuration.SourceUserNameType == TaskConfiguration.SourceUserNameEnum.CurrentUser)
      {
        user = session.User;
      }
      else if (configuration.SourceUserNameType == TaskConfiguration.SourceUserNameEnum.SpecificUser)
      {
        if (configuration.IsUserNameFromProperty)
        {
          string userName;
          // If the property is absent, user stays null and the check below ends the rule with
          // False.
          if (propertyBag.TryGetValue(configuration.UserNamePropertyName, out userName))
          {
            // On institutional data sources, the lookup by name also takes the institution ID
            // found for the session user.
            if (WorkflowUtils.IsInstitutionalSystem(session.DataSourceName))
            {
              user = Meldanix.Core.User.FromName(
                      session.DataSourceName, userName, Meldanix.UserType.User, 
                          WorkflowUtils.GetInstitutionIDForUser(session, session.User, 0));
            }
            else
            {
              user = Meldanix.Core.User.FromName(session.DataSourceName, userName, Meldanix.UserType.User);
            }
          }
          if (user == null)
          {
            args.WorkflowTrace.Write("User '" + userName + "' does not exist");
            return Tasks.ExecutionResult.False;
          }
        }
        else
        {
          // For this to be 0 means the configuration is invalid
          if (configuration.UserID == 0)
          {
            throw new Tasks.TaskTypeConfigurationException("User not configured");
          }

          user = Meldanix.Core.User.FromID(session.DataSourceName, configuration.UserID);
          if (user == null)
          {
            args.WorkflowTrace.Write(string.Format("User ID '{0}' does not exist", configuration.UserID));
            return Tasks.ExecutionResult.False;
          }
        }
      }

      var retVal = Tasks.ExecutionResult.False;
      if (configuration.GroupOrRole == TaskConfiguration.GroupOrRoleEnum.Group)
      {
        Meldanix.IUserGroup userGroup = null;
        if (configuration.IsGroupTypeFromProperty)
        {
          string userGroupName;
          // A property value such as "42" that names no group is retried as group ID 42. A value
          // that fails both lookups, or a missing property, leaves userGroup null.
          if (propertyBag.TryGetValue(configuration.GroupTypePropertyName, out userGroupName))
          {
            userGroup = Meldanix.Core.UserGroup.GetUserGroups(session.DataSourceName).Find(userGroupName);
            if (userGroup == null)
            {
              long userGroupID;
              if (long.TryParse(userGroupName, out userGroupID))
              {
                userGroup = Meldanix.Core.UserGroup.GetUserGroups(session.DataSourceName).Find(userGroupID);
              }
            }
          }
        }
        else
        {
          userGroup = Meldanix.Core.UserGroup.GetUserGroups(
                        session.DataSourceName).Find(configuration.UserGroupID);
        }

        // Any group left unresolved, including one meant to come from a property, stops the rule
        // with a configuration exception rather than returning False.
        if (userGroup == null)
        {
          throw new Tasks.TaskTypeConfigurationException(
                                string.Format("User group ID {0} does not exist", configuration.UserGroupID));
        }

        args.WorkflowTrace.Write("Checking if user '" + user.Name + "' is in user group '" + userGroup.Name + "'");

        // Membership is scoped to an institution only when the data source is institutional and
        // the session user's institution ID is above zero; otherwise null is passed.
        long? institutionID = null;
        if (WorkflowUtils.IsInstitutionalSystem(session.DataSourceName))
        {
          var instID = WorkflowUtils.GetInstitutionIDForUser(session, session.User, 0);
          if (instID > 0)
          {
            institutionID = instID;
          }
        }

        if (_taskExecutionUtils.IsUserMemberOf(session, user, userGroup, institutionID))
        {
          retVal = Tasks.ExecutionResult.True;
        }
      }
      else
      {
        Meldanix.IRole role = null;
        if (configuration.IsGroupTypeFromProperty)
        {
          string roleName;
          // The same name-then-numeric-ID fallback as for groups applies, except that the numeric
          // retry uses Role.FromID instead of searching the role list.
          if (propertyBag.TryGetValue(configuration.GroupTypePropertyName, out roleName))
          {
            role = Meldanix.Core.Role.GetRoles(session.DataSourceName).Find(roleName);
            if (role == null)
            {
              long roleID;
              if (long.TryParse(roleName, out roleID))
              {
                role = Meldanix.Core.Role.FromID(session.DataSourceName, roleID);
              }
            }
          }
        }
        else
        {
          role = Meldanix.Core.Role.FromID(session.DataSourceName, configuration.RoleID);
        }
        // As with groups, a role that cannot be resolved throws instead of returning False.
        if (role == null)
        {
          throw new Tasks.TaskTypeConfigurationException(
                                string.Format("Role ID {0} does not exist", configuration.RoleID));
        }

        args.WorkflowTrace.Write("Checking if user '" + user.Name + "' is in role '" + role.Name + "'");
        if (_taskExecutionUtils.IsUserMemberOf(session, user, role))
        {
          retVal = Tasks.ExecutionResult.True;
        }
      }

      return retVal;
    }
  }
}
