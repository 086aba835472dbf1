/*
 * Copies keyword values from a work item's keyword records into a workflow property. Execute
 * resolves the configured keyword record type and keyword type and fetches the target property
 * bag. It then scans the item's records of that type and keeps the first non-blank keyword of the
 * configured type from each record that passes the optional search criteria. The collected values
 * are stored either as the first value or, when SetPropToAll is set, as a typed array whose
 * element type GetVariableType derives from the keyword type. With no matches the property is
 * removed instead.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValueFromKeywordRecord;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetPropertyValueFromKeywordRecord
{
    class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration config, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(config, nameof(config));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var result = ExecutionResult.None;
            // Marking failure up front means the early return and every configuration exception
            // below leave the task reported as failed.
            args.LastExecutionStatus = LastExecutionStatus.FailedToExecute;

            // A blank property name is only traced and returned from, while a missing record type
            // or keyword type throws.
            if (string.IsNullOrWhiteSpace(config.PropertyName))
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Monitor, string.Format("Property name is not configured for Action [{0}] '{1}'", args.TaskID, args.TaskName));
                return result;
            }

            IKeywordRecordType keywordRecord = null;
            // A non-positive record type ID skips the lookup, so keywordRecord stays null and the
            // configuration exception below is thrown.
            if (config.SearchKeyRecordID > 0)
            {
                keywordRecord = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(config.SearchKeyRecordID);
            }

            if (keywordRecord == null)
            {
                throw new TaskTypeConfigurationException("Keyword record type is not configured");
            }

            IKeywordType keywordType = null;
            // Only zero is treated as unset here. Negative IDs are still looked up, and
            // GetVariableType treats them as system keywords.
            if (config.KeywordTypeID != 0)
            {
                keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, config.KeywordTypeID);
            }

            if (keywordType == null)
            {
                throw new TaskTypeConfigurationException("Keyword type is not configured");
            }

            // The bag is fetched before the loop because the search criteria check may read it, as
            // well as the final assignment.
            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, config.PropertyBagType, item, args);
            var matchedKeywords = new List<IKeyword>();
            foreach (var kwrd in item.KeywordRecords)
            {
                if (kwrd.KeywordRecordType.ID == keywordRecord.ID)
                {
                    bool isMatch = false;
                    // With no criteria configured, every record of the matching type counts.
                    if (config.SearchCriteria == SearchCriteria.None)
                    {
                        isMatch = true;
                    }
                    else
                    {
                        isMatch = _taskExecutionUtils.KeywordRecords.DoesThisKeywordRecordMeetCondition(session, args.WorkflowTrace, item, kwrd, propertyBag, config.SearchCriteria, config.KeywordValueSettings); 
                    }

                    if (isMatch)
                    {
                        // Only the first keyword of the type in each record is taken, and blank
                        // ones are skipped, so a record contributes at most one value.
                        var keyword = kwrd.Keywords.GetKeywordsOfType(keywordType.ID).FirstOrDefault();
                        if (keyword != null && !keyword.IsBlank)
                        {
                            matchedKeywords.Add(keyword);
                        }
                    }
                }
            }

            if (matchedKeywords.Count > 0)
            {
                object toStore;

                if (config.SetPropToAll)
                {
                    // For example, three matching records give an array of length three, filled in
                    // record order. With SetPropToAll off, only the first record's value is kept.
                    var array = Array.CreateInstance(GetVariableType(keywordType), matchedKeywords.Count);
                    for (int i = 0; i < matchedKeywords.Count; i++)
                    {
                        array.SetValue(matchedKeywords[i].RawValue, i);
                    }
                    toStore = array;
                }
                else
                {
                    toStore = matchedKeywords[0].RawValue;
                }
                args.WorkflowTrace.Write(WorkflowTraceLevel.Monitor, string.Format("Setting property {0} to {1}", config.PropertyName, toStore));
                _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, config.PropertyName, toStore);
            }
            else
            {
                // Removing the property means a value left by an earlier run does not remain when
                // nothing matches.
                propertyBag.Remove(config.PropertyName);
                args.WorkflowTrace.Write(WorkflowTraceLevel.Monitor, string.Format("Property '{0}' is removed because no keyword of type {1}(#{2}) is found.", config.PropertyName, keywordType.Name, keywordType.ID));
            }
            // Success is reached whether a value was stored or the property was removed.
            args.LastExecutionStatus = LastExecutionStatus.Succeeded;
            
            return result;
        }

        /// <summary>
        /// Maps the keyword type to the element type of the array built for SetPropToAll. Negative
        /// IDs are cast to DefaultKeywordTypes and use a fixed table, which throws
        /// NotSupportedException for any system keyword it does not list. Other IDs go by DataType:
        /// Currency, Numeric and PhoneNumber become decimal, Float becomes double and Integer
        /// becomes long. Any unlisted data type throws a plain Exception.
        /// </summary>
        private Type GetVariableType(IKeywordType keywordType)
        {
            Guard.VerifyArgumentNotNull(keywordType, nameof(keywordType));

            if (keywordType.ID < 0)
            {
                var kwdType = (DefaultKeywordTypes)keywordType.ID;
                switch (kwdType)
                {
                    case DefaultKeywordTypes.DocTypeSID:
                    case DefaultKeywordTypes.DocFormatSID:
                    case DefaultKeywordTypes.DocumentStatusSID:
                    case DefaultKeywordTypes.HoldSID:
                        return typeof(long);
                    case DefaultKeywordTypes.DocAuthorSID:
                    case DefaultKeywordTypes.DocCreationTime:
                    case DefaultKeywordTypes.DocDate:
                        return typeof(DateTime);
                    case DefaultKeywordTypes.DocFormat:
                    case DefaultKeywordTypes.DocName:
                    case DefaultKeywordTypes.DocType:
                        return typeof(string);
                    default:
                        throw new NotSupportedException((string.Format("Action/rule does not support the system keyword {0}", keywordType.ID)));
                }
            }
            else
            {
                switch (keywordType.DataType)
                {
                    case KeywordDataType.AlphaNumeric:
                    case KeywordDataType.MultipleString:
                    case KeywordDataType.LongString:
                    case KeywordDataType.SingleString:
                        return typeof(string);
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        return typeof(DateTime);
                    case KeywordDataType.Currency:
                    case KeywordDataType.Numeric:
                    case KeywordDataType.PhoneNumber:
                        return typeof(decimal);
                    case KeywordDataType.Float:
                        return typeof(double);
                    case KeywordDataType.Integer:
                        return typeof(long);
                    default:
                        throw new Exception(string.Format("Unknown keyword data type: {0}", keywordType.DataType));
                }
            }
        }
    }
}
