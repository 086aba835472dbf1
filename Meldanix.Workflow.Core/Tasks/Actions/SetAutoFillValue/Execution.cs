/*
 * Builds one keyword value from the task configuration and passes it to the autofill helper for
 * the configured keyword set. Execute checks the configured IDs, resolves the keyword type from
 * the session's data source, and creates an empty keyword. It fills that keyword either with the
 * data source's current time or with the configured text. The status starts as Fatal and becomes
 * Success only when the helper reports success. Rejected values and failed sets are written to the
 * workflow trace, while missing or unusable configuration throws TaskTypeConfigurationException.
 */
using System;

using Meldanix.Keywords;
using Meldanix.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetAutoFillValue;


namespace Meldanix.Workflow.Core.Tasks.Actions.SetAutoFillValue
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

      // Pessimistic default: every throw, rejected value or failed set leaves the status Fatal,
      // and only a successful helper call changes it.
      args.LastExecutionStatus = LastExecutionStatus.Fatal;

      // Zero means "not set" for both IDs, and both are checked before any provider lookup.
      if (config.KeywordSetID == 0)
      {
        throw new TaskTypeConfigurationException("Autofill Keyword Set not configured");
      }

      if (config.KeywordTypeID == 0)
      {
        throw new TaskTypeConfigurationException("Keyword Type not configured");
      }

      // The lookup is scoped to the session's data source, so an ID that is not found there yields
      // null and a configuration exception.
      var keywordType = _keywordTypeProvider.GetKeywordTypes(session.DataSourceName).Find(config.KeywordTypeID);
      if (keywordType == null)
      {
        throw new TaskTypeConfigurationException("Invalid Keyword Type to set");
      }

      // The keyword starts empty, and hasValueToSet records whether a value was placed in it, so
      // the helper is never called with an unset keyword.
      var keyword = keywordType.CreateKeyword(session);
      var hasValueToSet = false;

      if (config.UseCurrentDate)
      {
        var currenttime = _taskExecutionUtils.GetDataSourceTime(session);
        // Date and DateTime keywords take the time value directly, with no string conversion.
        if (keywordType.DataType ==
            KeywordDataType.DateTimeData ||
            keywordType.DataType ==
            KeywordDataType.DateData)
        {
          keyword.SetValue(currenttime);
          hasValueToSet = true;
        }
        else if (keywordType.DataType ==
            KeywordDataType.AlphaNumericData ||
            keywordType.DataType ==
            KeywordDataType.MultipleTableMatch ||
            keywordType.DataType ==
            KeywordDataType.SingleTableMatch ||
            keywordType.DataType ==
            KeywordDataType.TimeData)
        {
          // Text-like types get a formatted string, e.g. 3 March 2024 at 14:05:07 becomes
          // "3/3/2024 - 14:05:7". The keyword type still decides whether to accept it.
          var str = currenttime.ToString("M/d/yyyy - HH:mm:s");

          if (keyword.TrySetLocalizedString(str))
          {
            hasValueToSet = true;
          }
          else
          {
            args.WorkflowTrace.Write(
              "'{0}' is not a valid value for keyword type {1}(#{2})",
              str,
              keywordType.NameLocalized,
              keywordType.ID);
          }
        }
        else
        {
          // Any other data type combined with UseCurrentDate is a configuration error and is
          // thrown rather than traced.
          throw
            new TaskTypeConfigurationException(
              "'Current Date' can only be used for keyword with keyword type of Date/DateTime and alphanumeric-like");
        }
      }
      else
      {
        // Without UseCurrentDate, the keyword type parses the configured text, and a rejected
        // value is traced and ends the task Fatal.
        if (keyword.TrySetLocalizedString(config.ValueToSet))
        {
          hasValueToSet = true;
        }
        else
        {
          args.WorkflowTrace.Write(
            "'{0}' is not a valid value for keyword type {1}(#{2})",
            config.ValueToSet,
            keywordType.NameLocalized,
            keywordType.ID);
        }
      }

      if (hasValueToSet)
      {
        // SecondKeyTypeID is passed through unchanged, and the helper gets the same trace so it
        // can log its own detail.
        if (_taskExecutionUtils.Keywords.SetAutoFillValueToKeyword(
          session,
          config.KeywordSetID,
          config.SecondKeyTypeID,
          item,
          keyword,
          args.WorkflowTrace))
        {
          args.LastExecutionStatus = LastExecutionStatus.Success;
        }
        else
        {
          args.WorkflowTrace.Write(
            "Failed to set autofill keyword set #{0} with new value '{1}' for keyword type {2}(#{3}) from work item #{4}",
            config.KeywordSetID,
            keyword.LocalizedStringWithSecurityMasking,
            keywordType.NameLocalized,
            keywordType.ID,
            item.ID);
        }
      }
      else
      {
        // Reached only when the value was rejected, so the status stays Fatal.
        args.WorkflowTrace.Write(
          "Failed to create a keyword of type {0}(#{1}) to set autofill keyword set",
          keywordType.NameLocalized,
          keywordType.ID);
      }

      // None is returned on every path that does not throw, so the outcome is reported only
      // through args.LastExecutionStatus.
      return ExecutionResult.None;
    }
  }
}
