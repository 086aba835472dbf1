/*
 * Copies an existing value from the work item into an autofill keyword set. It resolves the
 * configured keyword type and walks the item's keywords of that type. The first non-blank value
 * that the autofill helper accepts is used. Unlike the fixed-value variant, only a missing keyword
 * set ID throws, while a missing or unknown keyword type is traced and returns with status Fatal.
 */
using Meldanix.Keywords;
using Meldanix.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetAutoFillValueFromKeyword;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetAutoFillValueFromKeyword
{
  internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;
    private readonly IKeywordTypeProvider _keywordTypeProvider;

    public Execution(
      ITaskExecutionUtils taskExecutionUtils,
      IKeywordTypeProvider keywordTypeProvider)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
      Guard.VerifyArgumentNotNull(keywordTypeProvider, "keywordTypeProvider");

      _taskExecutionUtils = taskExecutionUtils;
      _keywordTypeProvider = keywordTypeProvider;
    }

    public override ExecutionResult Execute(
      ISession session,
      IWorkItemWithKeywords item,
      IQueue queue,
      TaskConfiguration config,
      ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, "session");
      Guard.VerifyArgumentNotNull(item, "item");
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(config, "config");
      Guard.VerifyArgumentNotNull(args, "args");

      // Stays Fatal unless a helper call succeeds, including when the item has no keywords of this
      // type or all of them are blank.
      args.LastExecutionStatus = LastExecutionStatus.Fatal;

      if (config.KeySetID == 0)
      {
        throw new TaskTypeConfigurationException("Invalid Autofill Keyword Set not configured");
      }

      // A zero keyword type is a soft failure here: it is traced, not thrown.
      if (config.KeywordTypeID == 0)
      {
        args.WorkflowTrace.Write("Keyword type not configured");
        return ExecutionResult.None;
      }

      var keywordType = _keywordTypeProvider.GetKeywordTypes(session.DataSourceName).Find(config.KeywordTypeID);
      if (keywordType == null)
      {
        args.WorkflowTrace.Write("Keyword type #{0} is invalid", config.KeywordTypeID);
        return ExecutionResult.None;
      }

      // Values are tried in the order returned, and blank ones are skipped. If the helper rejects
      // one, the next is tried, e.g. for blank, "A", "B" where "A" fails, "B" is used.
      foreach (var keywordSearch in item.GetKeywordsOfType(keywordType))
      {
        if (keywordSearch.IsBlank)
        {
          continue;
        }

        // Logged before each attempt, so the trace shows every value tried, in masked form.
        args.WorkflowTrace.Write(
          "Use keyword value '{0}' of type {1}(#{2}) from work item #{3} to set autofill keyword set",
          keywordSearch.LocalizedStringWithSecurityMasking,
          keywordSearch.KeywordType.NameLocalized,
          keywordSearch.KeywordType.ID,
          item.ID);
        if (_taskExecutionUtils.Keywords.SetAutoFillValueToKeyword(
          session,
          config.KeySetID,
          config.SecondKeyTypeID,
          item,
          keywordSearch,
          args.WorkflowTrace))
        {
          args.LastExecutionStatus = LastExecutionStatus.Success;
          // Stops at the first success so that only one value is written.
          break;
        }
      }

      return ExecutionResult.None;
    }

  }
}
