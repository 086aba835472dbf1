/*
 * Decides whether two keyword types on the same work item hold related values, returning
 * ExecutionResult.True when at least one value of the first keyword satisfies the configured
 * operator against at least one value of the second. Execute first resolves each keyword type ID
 * through GetKeywordType. GetKeywordType either takes the configured ID or reads a property from
 * the chosen property bag and resolves its value with the two lookup helpers. When either keyword
 * on the item is a currency type, the comparison is handed to the currency comparer. Otherwise
 * every pair of values is compared in nested loops until one pair satisfies the operator.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CompareTwoKeywords;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Tasks.Rules.CompareTwoKeywords
{
    /// <summary>
    /// Compares two keyword values from a work item to see if they are the same value (or not) using a specified operator type,
    /// all the values of a multiple value keyword are considered
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Fields (2)
        
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Reads the property that holds the keyword type name or ID when a keyword type is
        /// configured to come from a property.
        /// </summary>
        private readonly IPropertyBagService _propertyBagService;

        #endregion Fields

        #region Constructors (1) 

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        #endregion Constructors 

        #region Overrides of ExecutionBase<IWorkItem>

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            ExecutionResult result = ExecutionResult.False;

            // A zero ID means that no keyword type was configured or that the property value could
            // not be resolved. GetKeywordType has already logged the property case, and the check
            // below turns it into a configuration error so no comparison runs against keyword type
            // 0.
            long firstKeywordTypeId = GetKeywordType(session, configuration.PropertyBagType, args, item, configuration.IsFirstKeywordTypeFromProperty, configuration.FirstKeywordTypeID, configuration.FirstKeywordTypePropertyName);

            if (firstKeywordTypeId == 0)
            {
                throw new TaskTypeConfigurationException("First keyword type has not been configured");
            }

            long secondKeywordTypeId = GetKeywordType(session, configuration.PropertyBagType, args, item, configuration.IsSecondKeywordTypeFromProperty, configuration.SecondKeywordTypeID, configuration.SecondKeywordTypePropertyName);

            if (secondKeywordTypeId == 0)
            {
                throw new TaskTypeConfigurationException("Second keyword type has not been configured");
            }

            // The first keyword type is tested first, and the second is tested only when the first
            // is missing from the item or is not a currency type. One currency keyword is
            // therefore enough to switch to the currency comparison, and a keyword type the item
            // does not carry counts as not currency.
            var myKeyword = ((IWorkItemWithKeywords)item).KeywordTypes.Find(firstKeywordTypeId);
            bool isCurrency = myKeyword != null && (myKeyword.DataType == Meldanix.Keywords.KeywordDataType.Currency || myKeyword.DataType == Meldanix.Keywords.KeywordDataType.PhysCurrency);
            if (isCurrency == false)
            {
                myKeyword = ((IWorkItemWithKeywords)item).KeywordTypes.Find(secondKeywordTypeId);
                isCurrency = myKeyword != null && (myKeyword.DataType == Meldanix.Keywords.KeywordDataType.Currency || myKeyword.DataType == Meldanix.Keywords.KeywordDataType.PhysCurrency);
            }

            if (isCurrency)
            {
                // The currency routine applies the configured operator itself, and its answer is
                // returned directly without the per-pair trace or the alphanumeric operator check
                // below.
                result = _taskExecutionUtils.CompareCurrencyKeywordValues(session, (IWorkItemWithKeywords)item, firstKeywordTypeId, (IWorkItemWithKeywords)item, secondKeywordTypeId, configuration.Operator);
                return result;
            }

            // Both value lists come from the same work item, and if either list is empty the loops
            // never run and the result stays False.
            var item1KeywordValues = _taskExecutionUtils.Keywords.GetWorkItemKeywordValues(session, (IWorkItemWithKeywords)item, firstKeywordTypeId, true);
            var item2KeywordValues = _taskExecutionUtils.Keywords.GetWorkItemKeywordValues(session, (IWorkItemWithKeywords)item, secondKeywordTypeId, true);

            // Only the first keyword type decides whether values are compared as text, so a second
            // keyword of another type is compared as text whenever the first is alphanumeric.
            bool alphanumeric = WorkflowUtils.IsKeywordTypeAlphanumeric(session.DataSourceName, firstKeywordTypeId);
            var keywordsMatch = false;

            // A single satisfying pair is enough: the inner loop breaks on a match and the outer
            // loop breaks right after. With first values {A, B} and second values {C, A}, the rule
            // compares A to C, then A to A, and stops with True.
            foreach (var item1Val in item1KeywordValues)
            {
                foreach (var item2Val in item2KeywordValues)
                {
                    args.WorkflowTrace.Write($"Comparing keyword value '{item1Val}' to value '{item2Val}' ({configuration.Operator})");

                    if (alphanumeric)
                    {
                        var result1 = string.Compare(item1Val.ToString(), item2Val.ToString(), configuration.IgnoreCase) == 0;
                        if (configuration.Operator == OperatorType.Equal)
                        {
                            keywordsMatch = result1;
                        }
                        else if (configuration.Operator == OperatorType.NotEqual)
                        {
                            keywordsMatch = result1 == false;
                        }
                        else
                        {
                            // Ordering operators are rejected only once a pair is actually
                            // compared, so with an empty value list on either side this error is
                            // never reached and the rule returns False.
                            args.WorkflowTrace.Write("The only operators allowed for alphanumeric keywords are '=' and '<>'");
                            throw new TaskTypeConfigurationException("The only operators allowed for alphanumeric keywords are '=' and '<>'");
                        }

                        // A false result is overwritten by the next pair, so NotEqual succeeds as
                        // soon as any pair differs. For example, {A, B} against {A} compares A to
                        // A (equal, keep looking), then B to A (different), and returns True.
                        if (!keywordsMatch)
                        {
                            continue;
                        }

                        break;
                    }
                    else
                    {
                        // Non-alphanumeric values go to the shared object comparer with the
                        // operator and case flag, and no operator restriction is applied on this
                        // path.
                        if (WorkflowUtils.CompareObjectValues(session, item1Val, item2Val, configuration.Operator, configuration.IgnoreCase))
                        {
                            keywordsMatch = true;
                            break;
                        }
                    }
                }

                if (keywordsMatch)
                {
                    break;
                }
            }

            if (keywordsMatch)
            {
                result = ExecutionResult.True;
            }

            return result;
        }

        #endregion Overrides of ExecutionBase<IWorkItem>

        #region Utility Methods (3)

        /// <summary>
        /// Get a keyword type from a configuration/property
        /// </summary>
        private long GetKeywordType(ISession session, PropertyBagType propertyBagType,
            ITaskExecutionArgs args, IWorkItem item, bool isFromProperty, long keywordTypeId, string keywordPropertyName)
        {
            #region INPUT CHECKS

            // Returns the configured ID unchanged, even 0, when the keyword type is not taken from
            // a property. Otherwise the property value is tried as a normal keyword name or ID,
            // then as a system keyword ID, and 0 is returned when neither applies.
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(keywordTypeId);
            Guard.DoNotVerify(keywordPropertyName);

            #endregion

            long keywordType = 0;

            if (isFromProperty == false)
            {
                keywordType = keywordTypeId;
            }
            else
            {
                var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, propertyBagType, item, args);
                string keywordTypeNameOrId;

                if (_propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, keywordPropertyName, out keywordTypeNameOrId))
                {
                    // The system keyword check runs only when no normal keyword type matches the
                    // value by name or by number.
                    if (GetNormalKeywordFromPropertyValue(session.DataSourceName, keywordTypeNameOrId, out keywordType) == false)
                    {
                        GetSystemKeywordFromPropertyValue(session.DataSourceName, keywordTypeNameOrId, out keywordType);
                    }
                }
                // An unresolved value is reported to the error viewer and the workflow trace here,
                // while the caller raises the exception.
                if (keywordType == 0)
                {
                    string msg = $"The value '{keywordTypeNameOrId}' of property {keywordPropertyName} does not contain a valid keyword name/id";
                    ErrorViewerWriter.Write(0, msg, Microsoft.Extensions.Logging.LogLevel.Error);
                    args.WorkflowTrace.Write(msg);
                }
            }

            return keywordType;
        }

        /// <summary>
        /// Checks if the property value specified is a name or id of the normal keywords in the system. If found the id of the keyword is
        /// returned in the keywordTypeID out variable otherwise will remain empty.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="propertyValue">Property value</param>
        /// <param name="keywordTypeID">Keyword type id of keyword if found otherwise left empty</param>
        /// <returns>True= found value was a normal keyword name/id, otherwise False=not found</returns>
        private bool GetNormalKeywordFromPropertyValue(string dataSourceName, string propertyValue, out long keywordTypeID)
        {
            #region INPUT CHECKS

            Guard.VerifyArgumentNotNull(propertyValue, "propertyValue");
            Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");

            #endregion

            // initialize the return values
            keywordTypeID = 0;

            // Lookup by name comes before lookup by ID, so a value such as '102' first matches a
            // keyword type named '102'. Only when no such name exists is it parsed as ID 102 and
            // passed to FromID.
            Meldanix.Keywords.IKeywordType keyword = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(dataSourceName).Find(propertyValue);

            long keywordId = 0;

            // Text that is not a whole number skips the ID lookup and leaves the method returning
            // false.
            if (keyword == null && long.TryParse(propertyValue, out keywordId))
            {
                keyword = Meldanix.Common.Core.Keywords.KeywordType.FromID(dataSourceName, keywordId);
            }

            if (keyword != null)
            {
                keywordTypeID = keyword.ID;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if the property value specified is a name or id of the system keywords in the system. If found the id of the system keyword is
        /// returned in the keywordTypeID out variable otherwise will remain empty.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="propertyValue">Property value</param>
        /// <param name="keywordTypeID">Keyword type id of keyword if found otherwise left empty</param>
        /// <returns>True= found value was a system keyword name/id, otherwise False=not found</returns>
        private bool GetSystemKeywordFromPropertyValue(string dataSourceName, string propertyValue, out long keywordTypeID)
        {
            #region INPUT CHECKS

            Guard.VerifyArgumentNotNull(propertyValue, "propertyValue");
            Guard.VerifyArgumentNotNull(dataSourceName, "dataSourceName");

            #endregion

            // initialize the return values
            keywordTypeID = 0;
            long keywordId = 0;

            // System keywords are accepted only as numeric IDs that are defined values of
            // DefaultKeywordTypes, and names are not matched here.
            if (long.TryParse(propertyValue, out keywordId) && Enum.IsDefined(typeof(DefaultKeywordTypes), keywordId))
            {
                keywordTypeID = keywordId;
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion Utility Methods
    }
}
