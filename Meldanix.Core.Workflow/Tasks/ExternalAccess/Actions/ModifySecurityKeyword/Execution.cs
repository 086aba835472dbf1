/*
 * Grants an external user a system security keyword built from a field of the work item's entity.
 * Execute resolves the user through the admin services. It builds a keyword of the configured type
 * whose value is the entity's fieldname value and picks Equal or NotEqual from the condition
 * setting. It then adds the keyword with AddSecurityKeyword and returns True on success.
 */
namespace Meldanix.Core.Workflow.Tasks.ExternalAccess.Actions.ModifySecurityKeyword
{
  using System;
  using Meldanix.Common;
  using Meldanix.Common.Core.Configuration;
  using Meldanix.Common.Core.Workflow;
  using Meldanix.Common.Core.Keywords;
  using Meldanix.Core.AdministrationServices;
  using Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess.Actions.ModifySecurityKeyword;
  using Meldanix.Entity;
  using Meldanix.Keywords;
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
      IAdministrationService services = this.getAdminServices(session);
      User user = this.getExternalUser(session, item, services);
      long keywordTypeId = 0;
      // keywordid may be stored as an ItemID, whose DatabaseID is used, or otherwise read as a
      // plain number.
      if (configuration.TaskConfiguration.TryGetValue("keywordid", out ItemID keywordItemId))
        keywordTypeId = keywordItemId.DatabaseID;
      else
        configuration.TaskConfiguration.TryGetValue("keywordid", out keywordTypeId);
      string fieldName;
      configuration.TaskConfiguration.TryGetValue("fieldname", out fieldName);
      string condition;
      configuration.TaskConfiguration.TryGetValue("condition", out condition);
      Keyword keyword = KeywordType.CreateKeyword((ISession) session, keywordTypeId);
      keyword.SetNormalizedString(this.GetItemById(session, item.ID).GetStringValue(fieldName));
      SecurityKeywordOperator keywordOperator = SecurityKeywordOperator.Equal;
      // Only "NotEqual", compared ignoring case, selects NotEqual; any other or missing condition
      // keeps Equal.
      if (string.Equals("NotEqual", condition, StringComparison.InvariantCultureIgnoreCase))
        keywordOperator = SecurityKeywordOperator.NotEqual;
      // Only AddSecurityKeyword is guarded: its failure becomes BreakAll, while errors in the
      // lookups above propagate to the caller.
      try
      {
        services.AddSecurityKeyword(user, keyword, (SecurityKeywordOperator) keywordOperator, SecurityKeywordType.System);
        return ExecutionResult.True;
      }
      catch (Exception ex)
      {
        return ExecutionResult.BreakAll;
      }
    }
  }
}
