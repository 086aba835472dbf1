/*
 * Rule that checks a work item, or its related items, for values of one keyword type. The keyword
 * type comes either straight from configuration or from a property-bag property that names the
 * type by name or ID. An unresolved type stops execution with a configuration exception. When
 * Exists is off, the rule inverts to "no value of that type at all" on the item itself. Otherwise
 * InternalExecute gathers the keywords of that type across the item's keyword records and decides,
 * in any-one or all-instances mode, whether values are present. For related items, the first item
 * that passes wins.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.KeywordValueExists;
using Meldanix.Workflow.WorkItemQuery.Results;
using Microsoft.Extensions.Logging;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using KeywordList = Meldanix.Common.Core.Keywords.KeywordList;

namespace Meldanix.Workflow.Core.Tasks.Rules.KeywordValueExists {   
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords> {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService) {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args) {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var result = ExecutionResult.False;
            // Zero means unresolved: GetKeywordTypeFromProp returns 0 when the property is missing
            // or names no known type.
            long keywordTypeID = 0;
            if (configuration.IsKeywordTypeFromProperty) {
                keywordTypeID = GetKeywordTypeFromProp(session, item, configuration, args);
            }
            else {
                keywordTypeID = configuration.KeywordTypeID;
            }

            if (keywordTypeID == 0) {
                throw new TaskTypeConfigurationException("No keyword type has been configured");
            }

            // In this branch the related-item settings are not consulted; only the item itself is
            // examined.
            if (!configuration.Exists) {
                // Need to make sure that there is no MIKG values at all, that the MIKS value is blank 
                // will return false
                var keywordType = KeywordType.FromID(session.DataSourceName, keywordTypeID);
                var hasValue = false;
                // Only whether a first keyword of the type exists matters, so the keyword itself
                // is discarded.
                if (item.TryGetFirstKeyword(keywordType, out IKeyword _)) {
                    hasValue = true;
                }

                result = hasValue ? ExecutionResult.False : ExecutionResult.True;
            }
            else {
                if (configuration.RelatedConfiguration == null) {
                    result = InternalExecute(session, item, configuration, args, keywordTypeID);
                }
                else {// Related documents
                    // The using block disposes the related set once the loop ends, also after an
                    // early break. With no related items the result stays False. Otherwise it is
                    // the answer for the last item examined, which is True only if that item
                    // passed.
                    using (IRelatedWorkItemResults relatedDocuments = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration)) {
                        foreach (IWorkItemWithKeywords relatedWorkItem in relatedDocuments) {                         
                            result = InternalExecute(session, relatedWorkItem, configuration, args, keywordTypeID);
                            if (result == ExecutionResult.True) {
                                break;
                            }
                        }
                    }
                }
            }
            return result;
        }

        private ExecutionResult InternalExecute(ISession session, IWorkItemWithKeywords workItem, TaskConfiguration configuration, ITaskExecutionArgs args, long keywordTypeID) {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            // Execute rejects only zero, so a negative configured ID reaching the Exists path is
            // stopped by this guard.
            Guard.VerifyArgumentGreaterThanZero(keywordTypeID, nameof(keywordTypeID));

            var keywordType = KeywordType.FromID(session.DataSourceName, keywordTypeID);
            bool hasValue = false;
            // Collects the keywords of the type from all keyword records into one list, in record
            // order, for the loop below.
            var keywordListFactory = new KeywordList();
            // Cast expects each record to be the concrete KeywordRecord class that exposes
            // Keywords.GetKeywordsOfType. A record of any other class would make Cast throw
            // InvalidCastException.
            foreach (Meldanix.Common.Core.Keywords.KeywordRecord keywordRecord in workItem.KeywordRecords.Cast<Meldanix.Common.Core.Keywords.KeywordRecord>()) {
                keywordListFactory.AddRange(keywordRecord.Keywords.GetKeywordsOfType(keywordTypeID));
            }
            // hasValue ends as the state of the last keyword looked at. In all-instances mode the
            // loop stops at the first blank, so True means every keyword was non-blank. Otherwise
            // it stops at the first non-blank, so True means at least one was. Example: the list
            // [a, blank, c] gives False with AllMIKSInstances and True without it, and an empty
            // list gives False in both modes.
            foreach (Meldanix.Common.Core.Keywords.Keyword keyword in keywordListFactory) {
                hasValue = !keyword.IsBlank;
                if (configuration.AllMIKSInstances) {
                    if (!hasValue) {
                        break;
                    }
                }
                else {
                    if (hasValue) {
                        break;
                    }
                }
            }

            args.WorkflowTrace.Write("Check if keyword value of type {0}(#{1}) exists on work item #{2}: {3}\n Check All MIKG instances: {4}",
                    keywordType.NameLocalized, keywordType.ID, workItem.ID, hasValue, configuration.AllMIKSInstances);
            return hasValue ? ExecutionResult.True : ExecutionResult.False;
        }

        /// <summary>
        /// Resolves the keyword type ID from a property-bag property and returns 0 on any failure,
        /// after reporting it.
        /// </summary>
        private long GetKeywordTypeFromProp(ISession session, IWorkItemWithKeywords item, TaskConfiguration configuration, ITaskExecutionArgs args) {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            long keywordType = 0;

            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
            if (_propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, configuration.KeywordTypePropertyName, out string prop)) {
                // The property value is first matched as a keyword type name. Only if that fails
                // and the text parses as a number is it tried as an ID; for example, "12" that is
                // no type name is looked up as ID 12.
                var keywordTypeObject = KeywordType.GetKeywordTypes(session.DataSourceName).Find(prop);
                if (keywordTypeObject is null && long.TryParse(prop, out long propertyAsLong)) {
                    keywordTypeObject = KeywordType.GetKeywordTypes(session.DataSourceName).Find(propertyAsLong);
                }
                if (keywordTypeObject != null) {
                    keywordType = keywordTypeObject.ID;
                }
            }
            // The failure is reported to both the error viewer and the workflow trace. Execute
            // then turns the 0 into a configuration exception.
            if (keywordType == 0) {
                string ErrorMessage = $"The value '{prop}' of property {configuration.KeywordTypePropertyName} does not contain a valid document name/id";
                ErrorViewerWriter.Write(0, ErrorMessage, LogLevel.Error);
                args.WorkflowTrace.Write(ErrorMessage);
            }

            return keywordType;
        }
    }
}
