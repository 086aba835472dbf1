/*
 * Deletes records from a configured autofill keyset that match one or more values. Execute loads
 * the keyset, treats its first keyword type as the primary keyword, and rejects currency and date
 * types. It then gathers the values to match from a fixed configured value, from a workflow
 * property array, or from the item's keywords of a configured type. Each value is searched with
 * keyset.FindData, and every returned record is deleted and traced. The status starts at Error and
 * becomes Success only if at least one record was deleted. The method always returns
 * ExecutionResult.None.
 */
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Providers;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Workflow.Tasks.Actions.DeleteAutoFillValue;

namespace Meldanix.Workflow.Core.Tasks.Actions.DeleteAutoFillValue
{
    /// <summary>
    /// Task execution for this action, bound to its TaskConfiguration and to work items that expose
    /// keywords.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        #region Private Members

        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Resolves the keyset from the session's data source and the configured KeySetID.
        /// </summary>
        private readonly Meldanix.Providers.IKeysetProvider _keysetProvider;
        /// <summary>
        /// Used only in WorkItemKeyword mode, to resolve the configured keyword type.
        /// </summary>
        private readonly IKeywordTypeProvider _keywordTypeProvider;
        private readonly IPropertyBagService _propertyBagService;
        #endregion

        #region Constructors

        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            Meldanix.Providers.IKeysetProvider keysetProvider,
            IKeywordTypeProvider keywordTypeProvider,
            IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(keysetProvider, "keysetProvider");
            Guard.VerifyArgumentNotNull(keywordTypeProvider, "keywordTypeProvider");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");

            _taskExecutionUtils = taskExecutionUtils;
            _keysetProvider = keysetProvider;
            _keywordTypeProvider = keywordTypeProvider;
            _propertyBagService = propertyBagService;
        }

        #endregion

        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // Error is set first, so every exception and every path that deletes nothing ends with
            // Error.
            args.LastExecutionStatus = Workflow.Tasks.LastExecutionStatus.Error;

            IKeyset keyset = _keysetProvider.GetKeyset(session.DataSourceName, configuration.KeySetID);

            if (keyset == null)
            {
                throw new TaskTypeConfigurationException("Keyword set invalid or not configured");
            }

            Keywords.IKeywordType primaryKeyword;
            // An empty keyset has no primary keyword, so it is rejected as a configuration error.
            if (keyset.KeywordTypes.Count > 0)
            {
                primaryKeyword = keyset.KeywordTypes[0];
            }
            else
            {
                throw new TaskTypeConfigurationException("Invalid autofill keyset: no keywords");
            }

            // Keysets whose primary keyword has one of these four data types are refused before
            // any value is gathered or searched.
            if (primaryKeyword.DataType == Keywords.KeywordDataType.Currency
                || primaryKeyword.DataType == Keywords.KeywordDataType.SpecificCurrency
                || primaryKeyword.DataType == Keywords.KeywordDataType.DateTime
                || primaryKeyword.DataType == Keywords.KeywordDataType.Date
                )
            {
                throw new TaskTypeConfigurationException("Workflow autofill keyset related actions do not support those with Currency, Specific Currency, Date/DateTime as primary keyword");
            }

            // Duplicate values are kept, so a repeated value is searched again.
            List<string> valuesToDelete = new List<string>();

            // An unrecognised ValueFrom leaves the list empty, so nothing is searched and the
            // action ends with Error.
            switch (configuration.ValueFrom)
            {
                case Workflow.Tasks.Actions.DeleteAutoFillValue.TaskConfiguration.DeleteAutofillPrimaryKeyValueType.SpecificValue:
                    valuesToDelete.Add(configuration.SpecificValue);
                    args.WorkflowTrace.Write($"Deleting specific value '{configuration.SpecificValue}' from autofill keyword set record");
                    break;
                case Workflow.Tasks.Actions.DeleteAutoFillValue.TaskConfiguration.DeleteAutofillPrimaryKeyValueType.WorkflowProperty:

                    Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
                    string[] propertyBagValues;
                    // The property is read as an array and every element is added. A missing
                    // property throws instead of ending with Error.
                    if (_propertyBagService.TryGetPropertyArray(propertyBag, args.WorkflowTrace, configuration.PropertyName, out propertyBagValues))
                    {
                        valuesToDelete.AddRange(propertyBagValues);
                        string valuesToDeleteString = string.Empty;
                        bool firstIteration = true;
                        // The values are joined only for the trace, for example ["A", "B"] becomes
                        // "A, B".
                        StringBuilder sb = new StringBuilder();
                        foreach (string valueToDelete in propertyBagValues)
                        {
                            if (firstIteration)
                            {
                                firstIteration = false;
                            }
                            else
                            {
                                sb.Append(", ");
                            }

                            sb.AppendFormat("{0}", valueToDelete);
                        }
                        valuesToDeleteString = sb.ToString();
                        args.WorkflowTrace.Write($"Deleting autofill keyword record based on workflow property {configuration.PropertyName} with values: {valuesToDeleteString}");
                    }
                    else
                    {
                        throw new TaskTypeConfigurationException("Specified property does not exist");
                    }
                    break;
                case Workflow.Tasks.Actions.DeleteAutoFillValue.TaskConfiguration.DeleteAutofillPrimaryKeyValueType.WorkItemKeyword:
                    string valuesString = string.Empty;
                    bool isFirstIteration = true;
                    StringBuilder stringBuilder = new StringBuilder();
                    // An ID that resolves to no keyword type throws before the item's keywords are
                    // read.
                    Keywords.IKeywordType kt = _keywordTypeProvider.GetKeywordType(session.DataSourceName, configuration.KeywordTypeID);
                    if (kt == null)
                    {
                        throw new TaskTypeConfigurationException($"Invalid Keyword Type #{configuration.KeywordTypeID}");
                    }
                    foreach (Keywords.IKeyword kw in item.GetKeywordsOfType(kt))
                    {
                        // Each value is taken as its localized string with
                        // ForceSecurityMask.ReadOnly, and the same form is used for the trace.
                        valuesToDelete.Add(kw.GetLocalizedString(Keywords.ForceSecurityMask.ReadOnly));
                        if (isFirstIteration)
                        {
                            isFirstIteration = false;
                        }
                        else
                        {
                            stringBuilder.Append(", ");
                        }

                        stringBuilder.AppendFormat("{0}", kw.GetLocalizedString(Keywords.ForceSecurityMask.ReadOnly));

                    }
                    valuesString = stringBuilder.ToString();
                    args.WorkflowTrace.Write($"Deleting autofill keyword record based on keyword type {kt.NameLocalized}(#{kt.ID}) with values: {valuesString}");
                    break;
                default:
                    break;
            }

            // Becomes true on the first successful deletion and is never reset.
            bool greenCheck = false;

            foreach (string strToSearch in valuesToDelete)
            {
                // A null result is skipped. Each result set is disposed before the next value is
                // searched.
                using (Meldanix.IKeysetDataResults searchResult = keyset.FindData(session, strToSearch))
                {
                    if (searchResult != null)
                    {
                        while (searchResult.MoveNext())
                        {
                            IKeysetData kd = searchResult.Current;
                            // A deletion that returns false is skipped without a trace line and
                            // does not count toward success.
                            if (keyset.DeleteKeysetData(session, kd))
                            {
                                if (!greenCheck)
                                {
                                    greenCheck = true;
                                }
                                string valuesString = string.Empty;
                                bool isFirstIteration = true;
                                StringBuilder stringBuilder = new StringBuilder();
                                // The traced values are read from the record object already in
                                // hand after it was deleted.
                                foreach (Meldanix.IKeysetValue kv in kd.KeysetValues)
                                {
                                    if (isFirstIteration)
                                    {
                                        isFirstIteration = false;
                                    }
                                    else
                                    {
                                        stringBuilder.Append(", ");
                                    }

                                    stringBuilder.AppendFormat("{0}", kv.GetLocalizedString());
                                }
                                valuesString = stringBuilder.ToString();
                                args.WorkflowTrace.Write($"Deleting autofill keyword record of type {keyset.NameLocalized}(#{keyset.ID}) with values: {valuesString}");
                            }
                        }
                    }
                }
            }

            // One successful deletion among all the values is enough for Success.
            if (greenCheck)
            {
                args.LastExecutionStatus = Workflow.Tasks.LastExecutionStatus.Success;
            }
            else
            {
                // The failure is written both to the workflow trace and to the error viewer log.
                string message = "Autofill keyset record with specified value(s) in primary key field does not exist";
                args.LastExecutionStatus = Workflow.Tasks.LastExecutionStatus.Error;
                args.WorkflowTrace.Write(message);
                ErrorViewerWriter.Write(0, message, LogLevel.Error);
            }

            return ExecutionResult.None;
        }
    }
}
