using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Microsoft.Extensions.DependencyInjection;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Workflow.Core.Tasks
{
    /// <summary>
    /// Registered as a singleton, so the lazily resolved helpers below are shared by every caller
    /// for the life of the container.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(ITaskExecutionUtils))]
    internal class TaskExecutionUtils : ITaskExecutionUtils
    {
        private readonly Lazy<Meldanix.Workflow.Tasks.Utilities.ITaskExecutionKeywordUtils> _taskExecutionKeywordUtils;
        private readonly Lazy<Meldanix.Workflow.Tasks.Utilities.ITaskExecutionKeywordRecordUtils> _taskExecutionKeywordRecordUtils;
        private readonly Lazy<Meldanix.Workflow.Tasks.Utilities.ITaskExecutionWorkItemUtils> _taskExecutionWorkItemUtils;
        private readonly Lazy<Meldanix.Workflow.Tasks.Utilities.ITaskExecutionPropertyBagUtils> _taskExecutionPropertyBagUtils;
        private readonly Lazy<Meldanix.Workflow.Data.ITaskExecutionDataAccess> _taskExecutionDataAccess;

        /// <summary>
        /// Helpers are resolved on first use rather than here; PublicationOnly lets concurrent
        /// first calls each resolve, with one result kept and no lock held while resolving.
        /// </summary>
        public TaskExecutionUtils(IServiceProvider serviceProvider)
        {
            Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));

            _taskExecutionKeywordUtils = new Lazy<Meldanix.Workflow.Tasks.Utilities.ITaskExecutionKeywordUtils>(
                () => serviceProvider.GetRequiredService<Meldanix.Workflow.Tasks.Utilities.ITaskExecutionKeywordUtils>(), LazyThreadSafetyMode.PublicationOnly);
            _taskExecutionKeywordRecordUtils = new Lazy<Meldanix.Workflow.Tasks.Utilities.ITaskExecutionKeywordRecordUtils>(
                () => serviceProvider.GetRequiredService<Meldanix.Workflow.Tasks.Utilities.ITaskExecutionKeywordRecordUtils>(), LazyThreadSafetyMode.PublicationOnly);
            _taskExecutionWorkItemUtils = new Lazy<Meldanix.Workflow.Tasks.Utilities.ITaskExecutionWorkItemUtils>(
                () => serviceProvider.GetRequiredService<Meldanix.Workflow.Tasks.Utilities.ITaskExecutionWorkItemUtils>(), LazyThreadSafetyMode.PublicationOnly);
            _taskExecutionPropertyBagUtils = new Lazy<Meldanix.Workflow.Tasks.Utilities.ITaskExecutionPropertyBagUtils>(
                () => serviceProvider.GetRequiredService<Meldanix.Workflow.Tasks.Utilities.ITaskExecutionPropertyBagUtils>(), LazyThreadSafetyMode.PublicationOnly);
            _taskExecutionDataAccess = new Lazy<Meldanix.Workflow.Data.ITaskExecutionDataAccess>(
                () => serviceProvider.GetRequiredService<Meldanix.Workflow.Data.ITaskExecutionDataAccess>(), LazyThreadSafetyMode.PublicationOnly);
        }
#region ITaskExecutionUtils implementation

        public Meldanix.Workflow.Tasks.Utilities.ITaskExecutionKeywordUtils Keywords => _taskExecutionKeywordUtils.Value;

        public Meldanix.Workflow.Tasks.Utilities.ITaskExecutionKeywordRecordUtils KeywordRecords => _taskExecutionKeywordRecordUtils.Value;

        public Meldanix.Workflow.Tasks.Utilities.ITaskExecutionWorkItemUtils WorkItems => _taskExecutionWorkItemUtils.Value;

        public Meldanix.Workflow.Tasks.Utilities.ITaskExecutionPropertyBagUtils PropertyBags => _taskExecutionPropertyBagUtils.Value;

        /// <summary>
        /// Exact DateTime is taken as is; other IConvertible values go through ToDateTime, and
        /// anything else falls back to parsing its ToString text with the current culture. On
        /// failure dateTime stays DateTime.MinValue and false is returned.
        /// </summary>
        public bool DateTimeFromObjectValue(object value, out DateTime dateTime)
        {
            Guard.VerifyArgumentNotNull(value, nameof(value));
            bool success = false;

            dateTime = DateTime.MinValue;
            // Checks the exact runtime type, so a boxed DateTime never reaches the conversion path
            // below.
            if (value.GetType() == typeof(DateTime))
            {
                dateTime = (DateTime)value;
                success = true;
            }
            else if (value is IConvertible)
            {
                try
                {
                    // Strings and numbers both arrive here; numbers throw InvalidCastException,
                    // which the catch below turns into false rather than an error.
                    dateTime = (value as IConvertible).ToDateTime(null);
                    success = true;
                }
                catch
                {
                    success = false;
                }
            }
            else
            {
                success = DateTime.TryParse(value.ToString(), out dateTime);
            }

            return success;
        }

        /// <summary>
        /// Values that fail to convert are silently dropped, so the list can be shorter than the
        /// input array or empty; it is never null.
        /// </summary>
        public List<DateTime> CreateDateTimeArrayFromObjectValue(object value, bool stripTime)
        {
            Guard.VerifyArgumentNotNull(value, nameof(value));
            var dateTimeValueList = new List<DateTime>();

            if (value.GetType().IsArray)
            {
                foreach (object val in (Array)value)
                {
                    DateTime dateTime;
                    if (DateTimeFromObjectValue(val, out dateTime))
                    {
                        // Keeps only the date part, e.g. 2020-05-17 14:32 becomes 2020-05-17
                        // 00:00; the new value has Kind Unspecified.
                        if (stripTime)
                        {
                            // strip away time of the original date time
                            dateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0);
                        }
                        dateTimeValueList.Add(dateTime);
                    }
                }
            }
            else
            {
                DateTime dateTime;
                if (DateTimeFromObjectValue(value, out dateTime))
                {
                    if (stripTime)
                    {
                        // strip away time of the original date time
                        dateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 0, 0, 0);
                    }
                    dateTimeValueList.Add(dateTime);
                }
            }

            return dateTimeValueList;
        }

        /// <summary>
        /// Drops seconds and sub-second ticks, e.g. 14:32:59.900 becomes 14:32:00; the Kind of the
        /// input is not carried over.
        /// </summary>
        public DateTime StripSecondFromDateTime(DateTime dateTime)
        {
            return new DateTime(
                dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, 0);
        }

        /// <summary>
        /// Returns the current date time from the datasource
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public DateTime GetDataSourceTime(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // Checked here so the failure names the cause instead of surfacing as a null
            // reference.
            if (session.DataSource == null)
            {
                throw new InvalidOperationException("The session does not contain a valid data source, thus failed to get data source time.");
            }

            return session.DataSource.GetDataSourceTime();
        }

        /// <summary>
        /// Checks any user has the assigned institution membership and how the institution was assigned.
        /// i.e. inherited, selected, or to the entire system; system memberships only verified with @Null institutionID
        /// </summary>        
        /// <param name="session"></param>
        /// <param name="user"></param>
        /// <param name="userGroup"></param>
        /// <param name="institutionID"></param>
        /// <returns></returns>
        public bool IsUserMemberOf(ISession session, IUser user, IUserGroup userGroup, long? institutionID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(user, nameof(user));
            Guard.VerifyArgumentNotNull(userGroup, nameof(userGroup));
            // A null institutionID is allowed and is passed on unchanged to the data access call.
            Guard.DoNotVerify(institutionID);

            return _taskExecutionDataAccess.Value.IsUserMemberOf(session.DataSourceName, user, userGroup, institutionID);
        }

        /// <summary>
        /// Verifies if the user has role currently assigned
        /// </summary>        
        /// <param name="session"></param>       
        /// <param name="user"></param>
        /// <param name="role"></param>
        /// <returns></returns>
        public bool IsUserMemberOf(ISession session, IUser user, IRole role)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(user, nameof(user));
            Guard.VerifyArgumentNotNull(role, nameof(role));

            return _taskExecutionDataAccess.Value.IsUserMemberOf(session.DataSourceName, user, role);
        }

        /// <summary>
        /// Compare the raw value of the 2 specified currency keywords given the operator.
        /// Requirements:
        /// 1. Keyword values must be single valued
        /// 2. Keywords' data type are identical - must be currency or specific currency
        /// 3. Keywords' currency are identical
        /// If any of the above requirements are not met, the comparison will be considered to have failed.
        /// </summary>        
        /// <param name="session"></param>
        /// <param name="item1"></param>
        /// <param name="firstKeyTypeID"></param>
        /// <param name="item2"></param>
        /// <param name="secondKeyTypeID"></param>
        /// <param name="keyOperator"></param>
        public ExecutionResult CompareCurrencyKeywordValues(ISession session, IWorkItemWithKeywords item1, long firstKeyTypeID, IWorkItemWithKeywords item2, long secondKeyTypeID, OperatorType keyOperator)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item1, nameof(item1));
            Guard.DoNotVerify(firstKeyTypeID);
            Guard.VerifyArgumentNotNull(item2, nameof(item2));
            Guard.DoNotVerify(secondKeyTypeID);

            ExecutionResult returnResult = ExecutionResult.False;
            var workflowTrace = Trace.WorkflowTrace.GetWorkflowTrace(session);

            OperatorType compareOperator = keyOperator;

            // adjust the given operator, business rule will handle when the checking is for not equals
            if (keyOperator == OperatorType.NotEquals)
            {
                compareOperator = OperatorType.Equals;
            }

            // invalid keyword type data type - only currency and sepcific currency allowed
            KeywordType firstKeywordType = KeywordType.FromID(session.DataSourceName, firstKeyTypeID);
            KeywordType secondKeywordType = KeywordType.FromID(session.DataSourceName, secondKeyTypeID);
            if (firstKeywordType.DataType != Meldanix.Keywords.KeywordDataType.Currency &&
                firstKeywordType.DataType != Meldanix.Keywords.KeywordDataType.SpecificCurrency)
            {
                workflowTrace.Write(
                    string.Format("Keyword type [{0}]{1} is not currency or specific currency", firstKeywordType.NameLocalized, firstKeywordType.ID));
                return returnResult;
            }
            if (secondKeywordType.DataType != Meldanix.Keywords.KeywordDataType.Currency &&
                secondKeywordType.DataType != Meldanix.Keywords.KeywordDataType.SpecificCurrency)
            {
                workflowTrace.Write(
                    string.Format("Keyword type {0}(#{1}) is not currency or specific currency", secondKeywordType.NameLocalized, secondKeywordType.ID));
                return returnResult;
            }

            // get keyword values
            IEnumerable<Meldanix.Common.Core.Keywords.Keyword> item1Keywords = item1.GetKeywordsOfType(firstKeywordType).Cast<Meldanix.Common.Core.Keywords.Keyword>();
            IEnumerable<Meldanix.Common.Core.Keywords.Keyword> item2KeyTypes = item2.GetKeywordsOfType(secondKeywordType).Cast<Meldanix.Common.Core.Keywords.Keyword>();

            // compare on the requested operator
            foreach (Meldanix.Common.Core.Keywords.Keyword item1Keyword in item1Keywords)
            {
                // A break here leaves only this inner loop; the outer loop keeps running, but
                // returnResult stays True once set.
                foreach (Meldanix.Common.Core.Keywords.Keyword item2Keyword in item2KeyTypes)
                {
                    // Make sure currency format are identical if any Currency\SpecificCurrency keyword type.
                    // Business rule will handle checking Unknown, Currency, and invalid SpecificCurrency format.
                    if (item2Keyword.CurrencyFormatID == item1Keyword.CurrencyFormatID)
                    {
                        var compareResult = WorkflowUtils.CompareObjectValues((Meldanix.Core.Session)session,
                            item1Keyword.RawValue, item2Keyword.RawValue, compareOperator, true);

                        workflowTrace.Write(
                            string.Format("Compare '{0}' and '{1}': '{2}'\nOperator: '{3}'\nIgnoreCase: 'true'",
                                item1Keyword.RawValue, item2Keyword.RawValue, compareResult, compareOperator));

                        if (compareResult)
                        {
                            returnResult = ExecutionResult.True;
                            if (keyOperator != OperatorType.NotEquals)
                            {
                                // if operator is equals, we can exit when at least one has found to be matched
                                break;
                            }
                        }
                    }
                }
            }

            // if the specified is not equals, and at least one of the keyword has value and discrepancy has
            // been found with all values, we need to return true
            if (keyOperator == OperatorType.NotEquals)
            {
                if (returnResult == ExecutionResult.False &&
                    item1Keywords.Count() > 0 && item2KeyTypes.Count() > 0)
                {
                    return ExecutionResult.True;
                }
                else
                {
                    return ExecutionResult.False;
                }
            }

            return returnResult;
        }

        /// <summary>
        /// This finds the first Managed folder that the given document is associated to.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="docID"></param>
        /// <returns></returns>
        public IFolder GetManagedFolderOfDocument(ISession session, long docID)
        {
            var managedFolder = (Folder)null;

            var query = new FolderQuery((Meldanix.Core.Session)session);
            query.AddDocument(docID);
            using (var results = query.Execute())
            {
                foreach (var folder in results)
                {
                    if (folder.IsManaged)
                    {
                        managedFolder = folder;
                        break;
                    }
                }
            }

            return managedFolder;
        }

        /// <summary>
        /// Evaluates expression and provides keyword values. Keeps track of user actions
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="expression">Expression to be evaluated</param>
        /// <param name="propertyBag">WF property bag</param>
        /// <param name="lifeCycle">Lifecycle of the current item</param>
        /// <param name="item">Item containing keywords.</param>
        /// <param name="args">Task execution arguments.</param>
        /// <param name="result"> Final calculated result </param>
        /// <returns>True if success; false if failure.</returns>
        public bool TryHandleEvaluateExpression(ISession session, string expression, Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag, ILifeCycle lifeCycle, IWorkItem item, Meldanix.Workflow.Tasks.ITaskExecutionArgs args, out object result)
        {
            var evaluationLang = Module.GetExpressionLanguage();
            var evaluatorOption = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Expressions.IEvaluatorOptionsProvider>().CreateEvaluatorOptions();
            // Evaluator trace output is routed to the task's workflow trace.
            evaluatorOption.Trace = delegate (string msg)
            {
                args.WorkflowTrace.Write(msg);
            };

            var evaluator = evaluationLang.CreateEvaluator(evaluatorOption);
            // The contexts are built lazily, so the argument checks inside run only during
            // Evaluate and any failure there lands in the catch below.
            var parameterContextList = CreateExpressionLanguageContexts(session, lifeCycle, item, propertyBag);

            try
            {
                result = evaluator.Evaluate(expression, parameterContextList);
                return true;
            }
            catch (Exception ex)
            {
                args.WorkflowTrace.Write("Failed to evaluate expression " + ex.Message);
            }

            result = null;
            return false;
        }
#endregion

        /// <summary>
        /// Order of contexts: keywords, property bag, work item content, XML content, then workflow
        /// functions.
        /// </summary>
        private static IEnumerable<Meldanix.Expressions.IModuleEvaluateContext> CreateExpressionLanguageContexts(ISession session, ILifeCycle lifeCycle, IWorkItem workItem, Meldanix.Workflow.PropertyBags.IPropertyBag propertyBag)
        {
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.VerifyArgumentNotNull(propertyBag, nameof(propertyBag));

            var document = workItem as IDocument;
            // document is null when the work item is not an IDocument, and that null is passed on
            // to the keyword context.
            yield return Meldanix.Expressions.Extensions.Core.KeywordExtension.EvaluationInstance.CreateContext(document);
            yield return Meldanix.Expressions.Extensions.Workflow.WFPropertyBagExtension.Instance.CreateContext(propertyBag);
            yield return Meldanix.Workflow.Core.Expressions.LanguageExtensions.WorkItemContentLangaugeExtension.Instance.CreateContext(workItem);

            // A document without its own XML content is wrapped by an adapter; otherwise
            // xmlContent may stay null.
            var xmlContent = workItem as Meldanix.Expressions.IXmlContent;
            if (xmlContent == null && document != null)
            {
                xmlContent = new Meldanix.Workflow.Core.Expressions.XmlContentDocumentAdapter((Meldanix.Core.Session)session, (Meldanix.Core.Document)document);
            }
            yield return Meldanix.Expressions.Extensions.Xml.XmlContentExtension.Instance.CreateContext(xmlContent);

            // With no lifecycle, the business calendar is null.
            var businessCalendar = lifeCycle?.GetCalendar(session, session.User.InstitutionID);
            yield return Meldanix.Workflow.Core.Expressions.LanguageExtensions.WFFunctionsLanguageExtension.Instance.CreateContext((Meldanix.Core.Session)session, businessCalendar);
        }
    }
}
