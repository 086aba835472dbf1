/*
 * Turns an external-access request entity into a user account linked to a portal. Execute handles
 * only items of the ENTITYTYPEID type. If no ExternalAccess user has the request's user name,
 * CreateNewUserAccountFromRequest creates one. If the user exists but has no externalxusers row
 * for the request's EXTERNALCLIENTNUM, AddUserToNewPortal adds that row. In both cases the user's
 * ID is written back to the request's USERNUM and the result is True; otherwise it is BreakAll.
 */
namespace Meldanix.Core.Workflow.Tasks.ExternalAccess.Actions.CreateUser
{
  using System;
  using System.Collections.Generic;
  using Meldanix.Common;
  using Meldanix.Common.Core;
  using Meldanix.Common.Core.Workflow;
  using Meldanix.Core.AdministrationServices;
  using Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess.Actions.CreateUser;
  using Meldanix.Entity;
  using Meldanix.Localization;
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
      // BreakAll stays the result when the item has another type, the request entity is not found,
      // or the user already exists and is linked to that portal.
      ExecutionResult executionResult = ExecutionResult.BreakAll;
      if (item.ItemTypeID == Execution.ENTITYTYPEID)
      {
        EntityItem itemById = this.GetItemById(session, item.ID);
        if (itemById != null)
        {
          if (!this.userExists(session, itemById.GetStringValue(Execution.USERNAME)))
          {
            User fromRequest = this.CreateNewUserAccountFromRequest(session, itemById);
            itemById.SetValue(Execution.USERNUM, (object) fromRequest.ID);
            itemById.Save();
            return ExecutionResult.True;
          }
          // Reached only when the user name already exists, so the request gets a portal link
          // rather than a new account.
          if (!this.userExistsOnPortal(session, itemById.GetStringValue(Execution.USERNAME), itemById.GetStringValue(Execution.EXTERNALCLIENTNUM)))
          {
            User portal = this.AddUserToNewPortal(session, itemById);
            itemById.SetValue(Execution.USERNUM, (object) portal.ID);
            itemById.Save();
            return ExecutionResult.True;
          }
        }
      }
      return executionResult;
    }

    private User CreateNewUserAccountFromRequest(Session session, EntityItem userRequest)
    {
      string stringValue1 = userRequest.GetStringValue(Execution.USERNAME);
      string stringValue2 = userRequest.GetStringValue(Execution.PASSWORD);
      // UNIQUEID and ALGORITHM are stored as strings and parsed with long.Parse, which throws on
      // empty or non-numeric text; the algorithm number is cast straight to
      // PasswordEncryptionAlgorithm.
      long uniqueId = long.Parse(userRequest.GetStringValue(Execution.UNIQUEID));
      PasswordEncryptionAlgorithm encryptionAlgorithm = (PasswordEncryptionAlgorithm) long.Parse(userRequest.GetStringValue(Execution.ALGORITHM));
      INewUserProperties userProperties = (INewUserProperties) new NewUserPropertiesDefault(stringValue1, stringValue2, uniqueId, encryptionAlgorithm);
      userProperties.EmailAddress = userRequest.GetStringValue(Execution.EMAILADDRESS);
      // The real name joins first and last names with one space, so "Ana" and "Ruiz" give "Ana
      // Ruiz".
      userProperties.RealName = userRequest.GetStringValue(Execution.FIRSTNAME) + " " + userRequest.GetStringValue(Execution.LASTNAME);
      userProperties.UserType = UserType.ExternalAccess;
      IAdministrationService adminServices = this.getAdminServices(session);
      // Only the four account-creation failures caught below are rethrown as ApplicationException
      // with a localized message; any other exception passes through unchanged.
      try
      {
        Dictionary<User.NamedLicense, Result> licenseResults = null;
        // The password read from the request goes to CreateUserUsingAlreadyHashedPassword with its
        // algorithm; the account exists before the externalxusers link row below is saved.
        User fromUserProperties = adminServices.CreateUserUsingAlreadyHashedPassword(userProperties, out licenseResults);
        TypeRepository repository = TypeRepository.GetRepository((ISession) session);
        EntityItem entityItem = repository.CreateItem((ISession) session, repository.Types.Find("externalxusers"));
        entityItem.SetValue(Execution.USERNUM, (object) fromUserProperties.ID);
        entityItem.SetValue(Execution.EXTERNALCLIENTNUM, (object) userRequest.GetStringValue(Execution.EXTERNALCLIENTNUM));
        // Each new link row starts with flag "0"; AddUserToNewPortal writes the same three values.
        entityItem.SetValue("flag", (object) "0");
        entityItem.Save();
        return fromUserProperties;
      }
      catch (PasswordTooShortException ex)
      {
        throw new ApplicationException(Strings.GetString("STR_RC_PASSWORDMINLENGTHREGUIREMENT"));
      }
      catch (PasswordTooLongException ex)
      {
        throw new ApplicationException(Strings.GetString("STR_RC_PASSWORDEXCEEDSMAXLENGTH"));
      }
      catch (UserNameAlreadyExistsException ex)
      {
        throw new ApplicationException(Strings.GetString("STR_RC_USEREXISTS"));
      }
      catch (UserNameTooLargeException ex)
      {
        // The too-long message is filled in with User.UsernameMaxLength.
        throw new ApplicationException(string.Format(Strings.GetString("STR_RC_ERRORUSERNAMETOOLONG"), User.UsernameMaxLength));
      }
    }

    private User AddUserToNewPortal(Session session, EntityItem userRequest)
    {
      string stringValue = userRequest.GetStringValue(Execution.USERNAME);
      // Execute calls this only after userExists found the name, so this lookup of the same
      // ExternalAccess user is expected to succeed.
      User fromName = User.FromName(session.DataSourceName, stringValue, UserType.ExternalAccess);
      TypeRepository repository = TypeRepository.GetRepository((ISession) session);
      EntityItem entityItem = repository.CreateItem((ISession) session, repository.Types.Find("externalxusers"));
      entityItem.SetValue(Execution.USERNUM, (object) fromName.ID);
      entityItem.SetValue(Execution.EXTERNALCLIENTNUM, (object) userRequest.GetStringValue(Execution.EXTERNALCLIENTNUM));
      entityItem.SetValue("flag", (object) "0");
      entityItem.Save();
      return fromName;
    }

    private bool userExistsOnPortal(Session session, string username, string portalId)
    {
      TypeRepository repository = TypeRepository.GetRepository((ISession) session);
      long usernum = this.getUsernum(session, username);
      // getUsernum returns -1 for an unknown name, so a missing user counts as not on the portal
      // without running the query.
      if (usernum <= 0L)
        return false;
      EntityType type = repository.Types.Find("externalxusers");
      Query query = repository.CreateQuery((ISession) session, type);
      query.AddConstraint(Execution.USERNUM, usernum);
      query.AddConstraint(Execution.EXTERNALCLIENTNUM, portalId);
      // Any externalxusers row matching both the user number and the portal ID counts as
      // membership.
      return query.ExecuteForCount() > 0L;
    }

    private bool userExists(Session session, string username) => User.FromName(session.DataSourceName, username, UserType.ExternalAccess) != null;

    private long getUsernum(Session session, string username)
    {
      User fromName = User.FromName(session.DataSourceName, username, UserType.ExternalAccess);
      return fromName == null ? -1L : fromName.ID;
    }
  }
}
