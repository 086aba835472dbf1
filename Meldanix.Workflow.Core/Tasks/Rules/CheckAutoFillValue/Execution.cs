/*
 * Evaluates a rule that compares values in autofill keyset rows, found through the work item's
 * keywords, against configured values using a chosen operator. Execute validates the configuration
 * and then takes one of two paths. One path runs a local keyset scan for full-field equality or
 * inequality. The other parses the configured values into keywords and hands them to the shared
 * keyset check. Both paths give True on a match and False otherwise.
 */
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckAutoFillValue;
using Meldanix.Workflow.WorkItemQuery;
using System;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckAutoFillValue
{
  internal class Execution
    : ExecutionBase<TaskConfiguration, IWorkItem>
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    public Execution(ITaskExecutionUtils taskExecutionUtils)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

      _taskExecutionUtils = taskExecutionUtils;
    }

    public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.DoNotVerify( queue );
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      ExecutionResult result = ExecutionResult.False;

      // The item is converted to a keyword-bearing work item before the configuration checks,
      // because both comparison paths read its keywords.
      IWorkItemWithKeywords workItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);

      // The keyset ID and the keyword type must both be positive; zero or negative values are
      // configuration errors.
      if (configuration.KeySetID <= 0)
      {
        throw new TaskTypeConfigurationException("Invalid Keyword Set ID");
      }

      if (configuration.KeywordType <= 0)
      {
        throw new TaskTypeConfigurationException("Invalid Keyword Type");
      }

      // Full-field matching is turned on by a rule flag. It picks the local scan below and is also
      // forwarded to the shared check in the other branch.
      bool fullFieldMatch = configuration.Flags.IsFlagSet(RuleTableFlags.KeysetValueEqualsFullField);

      IKeywordType keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, configuration.KeywordType);
      // A positive ID that names no keyword type in this data source is also rejected.
      if (keywordType is null)
      {
        throw new TaskTypeConfigurationException("Invalid Keyword Type");
      }

      // The local scan is used only when all three conditions hold: the flag is set, the keyword
      // type itself requires full fields, and the operator is Equals or NotEqual.
      if (fullFieldMatch && keywordType.FullFieldRequired && (configuration.Operator == OperatorType.Equals || configuration.Operator == OperatorType.NotEqual))
      {
        // This logic constitutes a workaround for an issue when Case Sensitive option is selected for keyset with wildcards
        // Standard code used below ignores passed in operator parameter and performs LIKE comparison for wildcards situation,
        // that cannot be changed as it affects lots of customer installations.
        if (CheckAFValuesWithWildcards(session, configuration.KeySetID, configuration.SecondKeyTypeID, workItem, configuration.KeywordType, configuration.KeyValues, configuration.Operator))
        {
          result = ExecutionResult.True;
        }
      }
      else if (_taskExecutionUtils.Keywords.CheckAutofillKeySetValue(session, RuleType.CheckAutoFillValue, configuration.KeySetID, configuration.SecondKeyTypeID, workItem, configuration.KeywordType, GetRuleCheckKeywords(session, keywordType, configuration.KeyValues), configuration.Operator, fullFieldMatch, args.WorkflowTrace))
      {
        // Reached when the shared check succeeds. That check is given the configured strings
        // parsed into keywords, or null when none of them parse.
        result = ExecutionResult.True;
      }

      return result;
    }

    /// <summary>
    /// Get keywords to check for a rule
    /// </summary>
    /// <param name="keyType">The key type of the keywords to get</param>
    /// <param name="ruleKeyValues">The configured keyword values for the rule</param>
    /// <returns>The list of keyword values where the index is the index in the given lists</returns>
    private CoreObjectList<IKeyword> GetRuleCheckKeywords(ISession session, IKeywordType keyType, string[] ruleKeyValues)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(keyType, nameof(keyType));
      Guard.DoNotVerify( ruleKeyValues );

      CoreObjectList<IKeyword> keywords = null;

      // Null or empty configuration yields null. So does a list whose entries were all empty or
      // unparseable, so callers only get a non-null list when it holds at least one keyword.
      if (ruleKeyValues is not null && ruleKeyValues.Length != 0)
      {
        keywords = new CoreObjectList<IKeyword>();
        foreach (string keyVal in ruleKeyValues)
        {
          if (keyVal.Length > 0)
          {
            IKeyword keyword = keyType.CreateKeyword(session);

            // Each value is tried in normalized form first. Date and document-date types also
            // accept the localized form as a fallback, and values that fail both are dropped
            // without error.
            if (keyword.TrySetNormalizedString(keyVal))
            {
              keywords.Add( keyword );
            }
            else if (keyType.DataType == KeywordDataType.Date || keyType.DataType == KeywordDataType.DocumentDate)
            {
              if(keyword.TrySetLocalizedString(keyVal))
              {
                keywords.Add(keyword);
              }
            }
          }
        }

        if (keywords.Count == 0)
        {
          keywords = null;
        }
      }

      return keywords;
    }

    /// <summary>
    /// Scans the keyset rows keyed by each of the item's primary keyword values and optionally
    /// filters them by the secondary keyword type. In each row that passes, it compares the first
    /// value of the checked keyword type with the configured values. It returns True as soon as one
    /// row satisfies the operator and False when none does.
    /// </summary>
    protected bool CheckAFValuesWithWildcards(ISession session, long keySetID, long secondaryKTID, IWorkItemWithKeywords item, long checkKeyTypeID, string[] valuesToBeChecked, OperatorType keyOp)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentGreaterThanZero(keySetID, nameof(keySetID));
      Guard.DoNotVerify( secondaryKTID );
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.VerifyArgumentGreaterThanZero(checkKeyTypeID, nameof(checkKeyTypeID));
      Guard.DoNotVerify( valuesToBeChecked );
      Guard.DoNotVerify( keyOp );

      bool returnValue = false;

      IKeyset keySet = Meldanix.Core.Keyset.GetKeysets(session.DataSourceName).Find(keySetID);

      long keyType1 = 0;

      // The keyset's first keyword type is treated as its primary key; a keyset with no keyword
      // types throws a plain exception.
      if (keySet.KeywordTypes.Count > 0)
      {
        keyType1 = keySet.KeywordTypes[0].ID;
      }
      else
      {
        throw new Exception("Invalid autofill keyset: no keywords");
      }

      IKeywordType primaryKeyword = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, keyType1);
      if (primaryKeyword == null)
      {
        throw new Exception("Invalid primary keyword type");
      }

      // find all the custom keywords the item has
      foreach (IKeyword customKeyword in item.GetKeywordsOfType(primaryKeyword))
      {
        // Keyset security checks are overridden only for this using block. The row lookup is keyed
        // by the primary keyword's unmasked localized string.
        using (session.Security.OverrideKeysetSecurtyKeywordCheck())
        {
          using (IKeysetDataResults rows = keySet.FindData(session, customKeyword.LocalizedStringWithoutSecurityMasking))
          {
            if (rows != null)
            {
              while (rows.MoveNext())
              {
                IKeysetData keySetData = rows.Current;

                // Without a secondary keyword type every row passes the filter. With one, a row
                // passes only if one of its values of that type equals one of the item's keywords
                // of that type.
                bool rowFilterMatch = true;
                if (secondaryKTID > 0)
                {
                  rowFilterMatch = false;
                  // loop through the values in the keyset data row
                  IKeywordType secondaryKeyword = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, secondaryKTID);
                  if (secondaryKeyword == null)
                  {
                    throw new Exception("Invalid secondary keyword type");
                  }
                  foreach (IKeysetValue keySetValue in keySetData.KeysetValues)
                  {
                    // is this the item customer selected in the client prompt
                    if (keySetValue.KeywordType.ID == secondaryKTID)
                    {
                      // find all the custom keywords the item has
                      foreach (IKeyword customKeyword1 in item.GetKeywordsOfType(secondaryKeyword))
                      {
                        if (keySetValue.CompareToKeyword(customKeyword1) == 0)
                        {
                          rowFilterMatch = true;
                          break;
                        }
                      }
                    }
                    if (rowFilterMatch)
                    {
                      break;
                    }
                  }
                }

                if (rowFilterMatch)
                {
                  // Missing configured values are reported only once a row passes the filter, so
                  // an item with no matching rows returns False without throwing.
                  if (valuesToBeChecked == null)
                  {
                    throw new TaskTypeConfigurationException("Check Autofill Value rule should have some values configured");
                  }
                  // loop through the values in the keyset data row
                  foreach (IKeysetValue keySetValue in keySetData.KeysetValues)
                  {
                    // is this the item type(s) we are checking
                    if (keySetValue.KeywordType.ID == checkKeyTypeID && checkKeyTypeID != 0)
                    {
                      // For NotEqual with two or more values, the row value must differ from every
                      // value; otherwise one matching value is enough. Example: with values A and
                      // B and NotEqual, row value C gives True, while row value A stops at the
                      // first comparison with False. With Equals, row value B gives True on the
                      // second comparison.
                      var matchAllAnyValue = false;
                      // for multiple values with the not equal operator every value has to match
                      if (valuesToBeChecked.Length > 1 && keyOp == OperatorType.NotEqual)
                      {
                        returnValue = true;
                        matchAllAnyValue = true;
                      }
                      foreach (var valueToBeChecked in valuesToBeChecked)
                      {
                        // Each comparison overwrites returnValue, so after the loop it holds the
                        // deciding comparison in both modes. Case sensitivity follows the keyword
                        // type.
                        returnValue = WorkflowUtils.CompareStringValues(keySetValue.GetLocalizedString(), keyOp, valueToBeChecked, keySetValue.KeywordType.CaseSensitive, true);
                        if (returnValue)
                        {
                          if (!matchAllAnyValue)
                          {
                            break;
                          }
                        }
                        else
                        {
                          if (matchAllAnyValue)
                          {
                            break;
                          }
                        }
                      }
                      // only the first keyset value of the checked type is compared
                      break;
                    }
                  }

                  // A True row ends the whole scan across rows and primary keywords; a False row
                  // lets the scan go on to the next row.
                  if (returnValue)
                  {
                    return returnValue;
                  }
                }
              }
            }
          }
        }
      }

      // Reached only when no row produced True, so the value here is False.
      return returnValue;
    }
  }
}
