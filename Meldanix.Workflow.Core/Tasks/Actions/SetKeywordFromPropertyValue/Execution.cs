using System;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetKeywordFromPropertyValue;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetKeywordFromPropertyValue
{
  /// <summary>
  /// Internal class for executing tasks
  /// </summary>
  internal class Execution : ExecutionBase<Meldanix.Workflow.Tasks.Actions.SetKeywordFromPropertyValue.TaskConfiguration, IWorkItemWithKeywords>
  {
    private readonly ITaskExecutionUtils _taskExecutionUtils;
    private readonly IIntermediateKeywordRecordListProvider _intermediateKeywordRecordListProv;

    /// <summary>
    /// Initializes a new instance of the <see cref="Execution"/> class.
    /// </summary>
    /// <param name="taskExecutionUtils">The task execution utils to use.</param>
    /// <param name="intermediateKeywordRecordListProv">The intermediate keyword record list provider to use.</param>
    public Execution(
      ITaskExecutionUtils taskExecutionUtils,
      IIntermediateKeywordRecordListProvider intermediateKeywordRecordListProv)
    {
      Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
      Guard.VerifyArgumentNotNull(intermediateKeywordRecordListProv, "intermediateKeywordRecordListProv");
      _taskExecutionUtils = taskExecutionUtils;
      _intermediateKeywordRecordListProv = intermediateKeywordRecordListProv;
    }

    /// <summary>
    /// Execute the action of this task with the given tool kit and item
    /// </summary>
    /// <param name="session">The session to use</param>
    /// <param name="item">The item on which the action occurs</param>
    /// <param name="queue">The queue the item is in</param>
    /// <param name="configuration">The configuration for the task type</param>
    /// <param name="args">The task execution arguments</param>
    /// <returns>The result of executing the task, for now, always returns 0</returns>
    public override ExecutionResult Execute(
      ISession session,
      IWorkItemWithKeywords item,
      IQueue queue,
      Meldanix.Workflow.Tasks.Actions.SetKeywordFromPropertyValue.TaskConfiguration configuration,
      ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, "session");
      Guard.VerifyArgumentNotNull(item, "item");
      Guard.DoNotVerify(queue);
      Guard.VerifyArgumentNotNull(configuration, "configuration");
      Guard.VerifyArgumentNotNull(args, "args");

      // Starts true so that a successful change is reported as Success unless an add step later
      // reports otherwise.
      bool addedKeywords = true;

      // Read-only keywords end the task before the property bag is read, so the status stays as it
      // was on entry.
      if (_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
      {
        return ExecutionResult.None;
      }

      PropertyBagType configType = ((TaskConfigurationBase)configuration).PropertyBagType;
      IPropertyBag propertyBagForKeywordValue = _taskExecutionUtils.PropertyBags.GetPropertyBag(
        session,
        configType,
        item,
        args);

      // Warning is the default outcome. Only a saved change with keywords added raises it to
      // Success.
      args.LastExecutionStatus = LastExecutionStatus.Warning;

      bool changedDoc = false;

      // get the value of the property
      Array propertyValue = null;
      // A missing property is not an error here. It leaves propertyValue null, and the empty-value
      // check below treats that the same as a zero-length array.
      propertyBagForKeywordValue.TryGetPropertyValueAsArray(configuration.PropertyName, out propertyValue);

      bool hasValue = true;

      if (propertyValue == null || propertyValue.Length == 0)
      {
        args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, "Property Name '" + configuration.PropertyName + "' is null or empty");
        hasValue = false;
      }

      // Handle Blank/Empty values
      // We don't really do anything if there is no value in the property
      // unless "Delete keyword if property is empty" is enabled.
      if (hasValue || configuration.DeleteKeywordIfPropertyIsEmpty)
      {
        long keywordTypeID = configuration.KeywordTypeID;
        long objDefTypeID = args.LifeCycleID;

        // Add KW Style
        if (configuration.SetKeywordStyle == TaskConfiguration.SetKeywordFromPropertyStyle.AddKeyword)
        {
          // Deleting all existing values runs before the add, so the new values end up as the only
          // values of this type. Negative (system) type IDs skip the delete.
          if (configuration.DeleteAllExistingValues && keywordTypeID > 0)
          {
            IKeywordType keywordTypeToDelete = KeywordType.FromID(session.DataSourceName, keywordTypeID);
            args.WorkflowTrace.Write("Attempting to delete all keywords of type '" + keywordTypeToDelete.NameLocalized + "'");

            long totalDeleted = 0;
            foreach (IKeyword keywordToDelete in item.GetKeywordsOfType(keywordTypeToDelete))
            {
              keywordToDelete.SetBlank();
              ++totalDeleted;
            }

            // Blanking values counts as a change even when no new value is added, so the document
            // is still saved.
            changedDoc = totalDeleted > 0;
          }

          // With an empty property and delete-if-empty set, only the delete above happens.
          if (hasValue)
          {
            changedDoc |= AddKeywordsToDocument(
              session,
              item,
              keywordTypeID,
              propertyValue,
              objDefTypeID,
              args,
              out addedKeywords);
          }
        }
        else if (configuration.SetKeywordStyle == TaskConfiguration.SetKeywordFromPropertyStyle.ReplaceExistingKeywordValues)
        {
          bool multipleValues = false;
          IKeywordRecordType krt = null;

          // This finds the record type that holds the keyword type. If several record types hold
          // it, the last one in the loop wins.
          if (KeywordType.FromID(session.DataSourceName, keywordTypeID) is IKeywordType kwt)
          {
            foreach (KeywordRecordType currKrt in item.KeywordRecordTypes.Cast<KeywordRecordType>())
            {
              if (currKrt.KeywordTypes.Find(keywordTypeID) != null)
              {
                krt = currKrt;
              }
            }
          }

          // Multiple values are only handled for keyword list record types
          if (hasValue && propertyValue.Length > 1 && krt != null && krt.Type == KeywordStorageType.KeywordList)
          {
            multipleValues = true;
          }

          object valueToReplace = null;
          Array valuesToReplace = null;
          // The value to replace comes either from a configured constant or from a second property
          // in the same bag. Either way it is held as an array, so the multi-value path can use
          // it.
          if (!configuration.UseExistingFromProperty)
          {
            if (string.IsNullOrEmpty(configuration.ExistingConstValue))
            {
              args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, $"Can't replace KW type {keywordTypeID} (Replacement Const Value not configured)");
            }
            else
            {
              valueToReplace = configuration.ExistingConstValue;
              // A one-element array is built from the constant, so the multi-value replace gets
              // the same shape as a property value would.
              valuesToReplace = Array.CreateInstance(valueToReplace.GetType(), 1);
              valuesToReplace.SetValue(valueToReplace, 0);
            }
          }
          else
          {
            propertyBagForKeywordValue.TryGetPropertyValueAsArray(configuration.ExistingProperty, out valuesToReplace);
            if (valuesToReplace == null || valuesToReplace.Length == 0)
            {
              args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, $"Can't replace KW type {keywordTypeID} (Property Name '{configuration.ExistingProperty}' is null or empty)");
            }
            else
            {
              valueToReplace = valuesToReplace.GetValue(0);
              // A second property with more than one value also switches to the multi-value path,
              // even if the source property has only one value.
              if (valuesToReplace.Length > 1 && krt != null && krt.Type == KeywordStorageType.KeywordList)
              {
                multipleValues = true;
              }
            }
          }

          if (multipleValues)
          {
            // If nothing to replace was configured or found, the multi-value path does nothing and
            // changedDoc stays false.
            if (valuesToReplace != null && valuesToReplace.Length > 0)
            {
              changedDoc = ReplaceExistingKeywordValues(
                session,
                item,
                keywordTypeID,
                objDefTypeID,
                valuesToReplace,
                propertyValue,
                args,
                out addedKeywords);
            }
          }
          else
          {
            // An empty property passes null as the new value. For normal keywords this blanks the
            // matching values. For system keywords it is refused.
            object newKeywordValue = hasValue ? propertyValue.GetValue(0) : null;
            changedDoc = ReplaceExistingKeywordValue(
              session,
              item,
              keywordTypeID,
              objDefTypeID,
              valueToReplace,
              newKeywordValue,
              args);
          }
        }
      }

      if (changedDoc)
      {
        // The document is saved even when addedKeywords is false, for example after deletes only.
        // In that case the status stays Warning.
        if (addedKeywords)
        {
          args.LastExecutionStatus = LastExecutionStatus.Success;
        }

        // The save suppresses workflow actions, so storing the document here does not trigger
        // further workflow processing.
        WorkflowServerUtils.StoreDocument(session, item, StorageType.KWM, StorageOptions.SuppressWWActions, true);
      }

      return ExecutionResult.None;
    }

    /// <summary>
    /// Add the given keyword value(s) to the document
    /// </summary>
    /// <param name="session">The session to use</param>
    /// <param name="item">The WorkItem we are adding too</param>
    /// <param name="keywordTypeID">The type of keyword to add</param>
    /// <param name="newKeywordValues">The value(s) of the keyword to add</param>
    /// <param name="lifeCycleID">If this is a System KW, this is the when the add should occur</param>
    /// <param name="args">Task execution arguments to use</param>
    /// <param name="addedKeywords">On return will indicate whether we added keywords to the document</param>
    /// <returns>Whether the document should be stored.</returns>
    private bool AddKeywordsToDocument(
      ISession session,
      IWorkItemWithKeywords item,
      long keywordTypeID,
      Array newKeywordValues,
      long lifeCycleID,
      ITaskExecutionArgs args,
      out bool addedKeywords)
    {
      Guard.VerifyArgumentNotNull(session, "session");
      Guard.VerifyArgumentNotNull(item, "item");
      Guard.DoNotVerify(keywordTypeID);
      Guard.VerifyArgumentNotNull(newKeywordValues, "newKeywordValues");
      Guard.DoNotVerify(lifeCycleID);
      Guard.VerifyArgumentNotNull(args, "args");
      bool added = false;
      addedKeywords = false;
      IWorkflowTrace wft = args.WorkflowTrace;

      // Negative keyword type IDs mean system keywords. Only the first value is applied and the
      // life cycle ID is passed through. For example, values {A, B} set only A.
      if (keywordTypeID < 0)
      {
        added = _taskExecutionUtils.WorkItems.SetSystemKeywordValue(
          session,
          wft,
          item,
          keywordTypeID,
          newKeywordValues.GetValue(0),
          lifeCycleID,
          false);
        addedKeywords = added;
      }
      else
      {
        IKeywordType kt = KeywordType.FromID(session.DataSourceName, keywordTypeID);
        IIntermediateKeywordRecordList intermRecordList = _intermediateKeywordRecordListProv.GetIntermediateKeywordRecordList(session);

        foreach (object val in newKeywordValues)
        {
          IKeyword newKW = WorkflowUtils.CreateKeywordFromWFPropertyObjectValue(session, args.WorkflowTrace, kt, val);
          if (newKW == null)
          {
            // Values that cannot be converted to the keyword type are logged and skipped. The
            // remaining values are still added.
            args.WorkflowTrace.Write("Value '" + val.ToString() + "' invalid for Keyword Type " + kt.ToString());
            continue;
          }

          // When the intermediate record list takes the keyword, it is not also added directly.
          // Only direct adds set the returned flag.
          bool isIntermAdd = intermRecordList.AddKeyword(session, item, newKW);

          if (!isIntermAdd && _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, wft, item, newKW))
          {
            added = true;
            addedKeywords = true;
          }
        }
      }

      return added;
    }

    /// <summary>
    /// Replace the existing keyword value with the value we take from the property
    /// </summary>
    /// <param name="session">The session to use</param>
    /// <param name="item">The WorkItem with the keyword</param> 
    /// <param name="keywordTypeID">The keyword type</param>
    /// <param name="lifecycleid">The LifeCycle ID for the KW</param>
    /// <param name="existingValueToReplace">The existing keyword value to replace</param>
    /// <param name="newValue">The new keyword value</param>
    /// <param name="args">Task execution args to use</param>
    /// <returns>If we changed the document or not</returns>
    private bool ReplaceExistingKeywordValue(
      ISession session,
      IWorkItemWithKeywords item,
      long keywordTypeID,
      long lifecycleid,
      object existingValueToReplace,
      object newValue,
      ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, "session");
      Guard.VerifyArgumentNotNull(item, "item");
      Guard.DoNotVerify(keywordTypeID);
      Guard.DoNotVerify(lifecycleid);
      Guard.DoNotVerify(existingValueToReplace);
      Guard.DoNotVerify(newValue);
      Guard.VerifyArgumentNotNull(args, "args");

      bool changedDoc = false;

      if (existingValueToReplace != null)
      {
        if (keywordTypeID < 0)
        {
          // we cannot set a sys keyword to blank value
          if (newValue == null)
          {
            args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "The property is empty. We cannot set a system keyword to an empty value.");
            return false;
          }

          object itemExistingValue = _taskExecutionUtils.WorkItems.GetSystemKeywordValue(
            session,
            item,
            keywordTypeID,
            true,
            lifecycleid,
            true);

          // System date values are compared by date only. For example, a configured value with a
          // time of day still matches the stored value for that day.
          if (itemExistingValue.GetType() == typeof(DateTime) && DateTime.TryParse(existingValueToReplace.ToString(), out DateTime sKwDate))
          {
            existingValueToReplace = new DateTime(sKwDate.Year, sKwDate.Month, sKwDate.Day);
          }

          // The system value is overwritten only when its current value equals the value to
          // replace. Otherwise nothing changes.
          if (WorkflowUtils.CompareObjectValues(session, itemExistingValue, existingValueToReplace, OperatorType.EqualTo, false))
          {
            IWorkflowTrace wft = args.WorkflowTrace;
            changedDoc = _taskExecutionUtils.WorkItems.SetSystemKeywordValue(
              session,
              wft,
              item,
              keywordTypeID,
              newValue,
              lifecycleid,
              true);
          }
        }
        else
        {
          IKeywordType kt = KeywordType.FromID(session.DataSourceName, keywordTypeID);

          // The value to replace is brought into the same form as the stored keywords' localized
          // strings, so the comparison below can match.
          switch (kt.DataType)
          {
            case KeywordDataType.Date:
              if (DateTime.TryParse(existingValueToReplace.ToString(), out DateTime kwDate))
              {
                // For Date keywords, any time part is dropped before comparing.
                existingValueToReplace = new DateTime(kwDate.Year, kwDate.Month, kwDate.Day);
              }

              break;

            case KeywordDataType.Currency:
            case KeywordDataType.DateTime:

              // "Adjust" these special surprising localized values by setting via an actual keyword rather than DateTime or string.
              IKeyword kwAdj = kt.CreateKeyword(session);

              if (!kwAdj.TrySetLocalizedString(existingValueToReplace.ToString()))
              {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Value to be replaced '" + existingValueToReplace.ToString() + "' invalid for Keyword Type " + kt.ToString());
                // A value that cannot be parsed disables the replace. No keyword is touched and
                // the document is not saved on this account.
                existingValueToReplace = null;
              }
              else
              {
                existingValueToReplace = kwAdj.GetLocalizedString(ForceSecurityMask.No);
              }

              break;
          }

          if (existingValueToReplace != null)
          {
            // Every matching value of this type is changed, not just the first. Duplicates are all
            // replaced or all blanked.
            foreach (IKeyword kw in item.GetKeywordsOfType(kt))
            {
              string localValToCompare = kw.GetLocalizedString(ForceSecurityMask.No);
              if (WorkflowUtils.CompareObjectValues(session, localValToCompare, existingValueToReplace, OperatorType.EqualTo, false))
              {
                if (newValue == null)
                {
                  args.WorkflowTrace.Write($"Attempting to delete keyword value '{existingValueToReplace}' of keyword type '{kw.KeywordType.NameLocalized}'");
                  kw.SetBlank();
                  changedDoc = true;
                }
                else
                {
                  args.WorkflowTrace.Write(
                    "Attempting to replace keyword value '" + localValToCompare + "' with value '" + newValue.ToString() +
                    "' of keyword type '" + kw.KeywordType.NameLocalized + "'");

                  // A new value that fails to parse leaves that keyword unchanged and does not
                  // mark the document changed.
                  if (!kw.TrySetLocalizedString(newValue.ToString()))
                  {
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Value '" + newValue.ToString() + "' invalid for Keyword Type " + kt.ToString());
                  }
                  else
                  {
                    changedDoc = true;
                  }
                }
              }
            }
          }
        }
      }

      return changedDoc;
    }

    /// <summary>
    /// Replace the existing keyword value(s) with the value(s) we take from the property
    /// </summary>
    /// <param name="session">The session to use</param>
    /// <param name="item">The WorkItem with the keyword</param>
    /// <param name="keywordTypeID">The keyword type</param>
    /// <param name="lifecycleid">The LifeCycle ID for the KW</param>
    /// <param name="existingValues">The existing keyword value to replace</param>
    /// <param name="newValues">The new keyword values</param>
    /// <param name="args">Task execution args to use</param>
    /// <param name="addedKeywords">If we added the value(s) from the property</param>
    /// <returns>If we changed the document or not</returns>
    private bool ReplaceExistingKeywordValues(
      ISession session,
      IWorkItemWithKeywords item,
      long keywordTypeID,
      long lifecycleid,
      Array existingValues,
      Array newValues,
      ITaskExecutionArgs args,
      out bool addedKeywords)
    {
      Guard.VerifyArgumentNotNull(session, "session");
      Guard.VerifyArgumentNotNull(item, "item");
      Guard.DoNotVerify(keywordTypeID);
      Guard.DoNotVerify(lifecycleid);
      Guard.VerifyArgumentNotNull(existingValues, "existingValues");
      // The caller only calls this with a non-empty array to replace. An empty array fails this
      // guard.
      Guard.VerifyArgumentGreaterThanZero(existingValues.Length, "existingValues");
      Guard.DoNotVerify(newValues);
      Guard.VerifyArgumentNotNull(args, "args");

      bool changedDoc = false;
      addedKeywords = true;

      if (keywordTypeID < 0)
      {
        if (newValues == null || newValues.Length < 1)
        {
          args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "The property is empty. We cannot set a system keyword to an empty value.");
          return false;
        }

        // System keywords hold one value, so only the first existing value and the first new value
        // are used.
        object existingValueToReplace = existingValues.GetValue(0);
        object newValue = newValues.GetValue(0);

        changedDoc = ReplaceSystemKeywordValue(
          session,
          item,
          keywordTypeID,
          lifecycleid,
          existingValueToReplace,
          newValue,
          args);
      }
      else
      {
        // This is a delete followed by an add, not a position-by-position swap. For example,
        // replacing {A, B} with {C, D, E} blanks any A and B and then adds C, D and E.
        changedDoc |= DeleteExistingKeywordValues(session, item, keywordTypeID, existingValues, args);
        // Without a property value, newValues is null or empty here, and the add step is skipped.
        if (newValues != null && newValues.Length > 0)
        {
          changedDoc |= AddKeywordsToDocument(session, item, keywordTypeID, newValues, lifecycleid, args, out addedKeywords);
        }
      }

      return changedDoc;
    }

    /// <summary>
    /// Replace the existing system keyword value with the value we take from the property
    /// </summary>
    /// <param name="session">The session to use</param>
    /// <param name="item">The WorkItem with the keyword</param> 
    /// <param name="keywordTypeID">The keyword type</param>
    /// <param name="lifecycleid">The LifeCycle ID for the KW</param>
    /// <param name="existingValueToReplace">The existing keyword value to replace</param>
    /// <param name="newValue">The new keyword values</param>
    /// <param name="args">Task execution args to use</param>
    /// <returns>If we changed the document or not</returns>
    private bool ReplaceSystemKeywordValue(
      ISession session,
      IWorkItemWithKeywords item,
      long keywordTypeID,
      long lifecycleid,
      object existingValueToReplace,
      object newValue,
      ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, "session");
      Guard.VerifyArgumentNotNull(item, "item");
      Guard.DoNotVerify(keywordTypeID);
      Guard.DoNotVerify(lifecycleid);
      Guard.VerifyArgumentNotNull(existingValueToReplace, "existingValueToReplace");
      Guard.VerifyArgumentNotNull(newValue, "newValue");
      Guard.VerifyArgumentNotNull(args, "args");

      bool changedDoc = false;

      object itemExistingValue = _taskExecutionUtils.WorkItems.GetSystemKeywordValue(
        session,
        item,
        keywordTypeID,
        true,
        lifecycleid,
        true);
      
      IWorkflowTrace wft = args.WorkflowTrace;
      if (itemExistingValue.GetType() == typeof(DateTime) && DateTime.TryParse(existingValueToReplace.ToString(), out DateTime sKwDate))
      {
        existingValueToReplace = new DateTime(sKwDate.Year, sKwDate.Month, sKwDate.Day);
      }

      if (WorkflowUtils.CompareObjectValues(session, itemExistingValue, existingValueToReplace, OperatorType.EqualTo, false))
      {
        changedDoc = _taskExecutionUtils.WorkItems.SetSystemKeywordValue(
          session,
          wft,
          item,
          keywordTypeID,
          newValue,
          lifecycleid,
          true);
      }

      return changedDoc;
    }

    /// <summary>
    /// Remove the existing keyword value(s) from the document
    /// </summary>
    /// <param name="session">The session to use</param>
    /// <param name="item">The WorkItem with the keyword</param>
    /// <param name="keywordTypeID">The keyword type</param>
    /// <param name="valuesToReplace">The existing keyword value to replace</param>
    /// <param name="args">Task execution args to use</param>
    /// <returns>If we changed the document or not</returns>
    private bool DeleteExistingKeywordValues(
      ISession session,
      IWorkItemWithKeywords item,
      long keywordTypeID,
      Array valuesToReplace,
      ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, "session");
      Guard.VerifyArgumentNotNull(item, "item");
      // Only normal keyword types with positive IDs are allowed. System keywords must take the
      // ReplaceSystemKeywordValue path.
      Guard.VerifyArgumentGreaterThanZero(keywordTypeID, "keywordTypeID");
      Guard.VerifyArgumentNotNull(valuesToReplace, "valuesToReplace");
      Guard.VerifyArgumentNotNull(args, "args");

      bool changedDoc = false;

      foreach (object valueToReplace in valuesToReplace)
      {
        object value = valueToReplace;

        IKeywordType kt = KeywordType.FromID(session.DataSourceName, keywordTypeID);

        switch (kt.DataType)
        {
          case KeywordDataType.Date:
            if (DateTime.TryParse(value.ToString(), out DateTime valueDate))
            {
              value = new DateTime(valueDate.Year, valueDate.Month, valueDate.Day);
            }

            break;

          case KeywordDataType.Currency:
          case KeywordDataType.DateTime:

            // "Adjust" these special surprising localized values by setting via an actual keyword rather than DateTime or string.
            IKeyword kwAdj2 = kt.CreateKeyword(session);

            // Values that cannot be parsed are logged and skipped. The other values are still
            // deleted.
            if (!kwAdj2.TrySetLocalizedString(value.ToString()))
            {
              args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Value to be replaced '" + value.ToString() + "' invalid for Keyword Type " + kt.ToString());
              value = null;
            }
            else
            {
              value = kwAdj2.GetLocalizedString();
            }

            break;
        }

        if (value != null)
        {
          // find and delete the keyword value
          foreach (IKeyword kw in item.GetKeywordsOfType(kt))
          {
            string localValToCompare = kw.GetLocalizedString(ForceSecurityMask.No);
            if (WorkflowUtils.CompareObjectValues(session, localValToCompare, value, OperatorType.EqualTo, false))
            {
              args.WorkflowTrace.Write($"Attempting to delete keyword value '{value}' of keyword type '{kw.KeywordType.NameLocalized}'");
              kw.SetBlank();
              changedDoc = true;
            }
          }
        }
      }

      return changedDoc;
    }
  }
}
