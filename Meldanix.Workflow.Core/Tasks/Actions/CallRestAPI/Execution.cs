/*
 * Runs one REST call for a workflow task and writes the response back onto the work item.
 * ExecuteAsync builds the URI, method, authentication, body and headers through the request
 * builder, resolving placeholders through the nested ValueProvider, which reads keywords and
 * properties from the item. It then sends the request through the invoker. A successful response
 * is parsed by the builder into mapped fields, which are copied into the property bag and into new
 * keywords or keyword records. Response headers flow back separately through
 * ResponseHeaderMappingCallback while the builder processes the response. The outcome is reported
 * twice: args.LastExecutionStatus records success or failure, and the returned ExecutionResult
 * tells the task list whether to stop.
 */
#nullable enable
#pragma warning disable IDE1006 // Naming Styles

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Keywords;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;


namespace Meldanix.Workflow.Core.Tasks.Actions.CallRestAPI
{
    /// <summary>
    /// Holds only injected collaborators and no per-call state, so everything one call needs
    /// (property bag, value provider, cookie container, request) is created inside ExecuteAsync and
    /// passed down explicitly.
    /// </summary>
    internal class Execution : ExecutionBaseAsync<TaskConfiguration, IWorkItem>
    {
        private readonly ICallRestApiHttpRequestMessageBuilder _builder;
        private readonly ICallRestApiInvoker _invoker;
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        /// <summary>
        /// Supplies a cookie container kept per session, so cookies can carry over between calls in
        /// the same session when the task allows it.
        /// </summary>
        private readonly ISessionCache _sessionCache;


        public Execution(
            ICallRestApiHttpRequestMessageBuilder builder,
            ICallRestApiInvoker invoker,
            ITaskExecutionUtils taskExecutionUtils,
            IPropertyBagService propertyBagService,
            ISessionCache sessionCache)
        {
            // Each dependency is checked before it is stored, so a missing registration fails at
            // construction and not part-way through a workflow run.
            Guard.VerifyArgumentNotNull(builder, nameof(builder));
            Guard.VerifyArgumentNotNull(invoker, nameof(invoker));
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            Guard.VerifyArgumentNotNull(sessionCache, nameof(ISessionCache));

            _builder = builder;
            _invoker = invoker;
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _sessionCache = sessionCache;
        }

        public override async Task<ExecutionResult> ExecuteAsync(ISession session, IWorkItem item, IQueue? queue, TaskConfiguration configuration,
            ITaskExecutionArgs args, CancellationToken cancellationToken)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Status starts as Failure and is only switched to Success once a response has been
            // parsed successfully, so every early exit or swallowed error leaves Failure behind.
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            // The property bag is chosen by the configured bag type; it is both a source of
            // request values and the target for mapped response values, so reads and writes in
            // this call share the same bag.
            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
            ValueProvider valueProvider = new ValueProvider(_taskExecutionUtils, _propertyBagService, propertyBag, item);

            // None lets the task list continue; only the failure paths with
            // BreakProcessingOnFailure set change it to BreakAll.
            var executionResult = ExecutionResult.None;

            var cfg = configuration.AsReadOnlyTaskConfiguration();

            HttpMethod method = _builder.GetHttpMethod(cfg);
            // BuildUri throws on any URL problem, so a misconfigured URL aborts before any request
            // object or cookie container is created.
            Uri uri = BuildUri(cfg, valueProvider, args.WorkflowTrace);

            var request = new HttpRequestMessage(method, uri);

            // With cookies allowed the session's shared container is used, so cookies set by
            // earlier calls are sent and new ones are kept for later calls; otherwise a fresh
            // container lives only for this call.
            var cookieContainer = cfg.AllowCookies ? _sessionCache.GetCookieContainer(session) : new CookieContainer();

            // Authentication is added before content and headers and may place values in the
            // cookie container, which is why the container is built first and handed to both this
            // call and the invoker.
            _builder.AddAuthentication(cfg, valueProvider, args.WorkflowTrace, request, cookieContainer);

            _builder.AddRequestContent(cfg, valueProvider, args.WorkflowTrace, request);

            _builder.AddRequestHeaders(cfg, valueProvider, args.WorkflowTrace, request);

            // A timeout is passed only when the configuration asks to override it; null leaves the
            // choice to the invoker.
            int? requestTimeOut = cfg.OverrideRequestTimeOut ? cfg.RequestTimeOut : null;

            HttpResponseMessage? response = null;
            try
            {
                // If this throws, response stays null and the response-processing block below is
                // skipped.
                response = await _invoker.InvokeAsync(request, cookieContainer, requestTimeOut, cancellationToken: cancellationToken);
            }
            catch (Exception e)
            {
                args.WorkflowTrace.Write("Failed to invoke REST API.  Error is: " + e.Message);
                // A failed call becomes a BreakAll result only when the task is set to break on
                // failure; otherwise the exception is rethrown unchanged to the caller.
                if (cfg.BreakProcessingOnFailure)
                {
                    executionResult = ExecutionResult.BreakAll;
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Runs on success, on a swallowed failure and on a rethrow alike, so cookie-based
                // authentication added to the request or container is always taken back out after
                // the attempt.
                _builder.RemoveCookieAuthentication(request, cookieContainer, cfg);
            }

            // Null here means the invocation threw and the error was turned into BreakAll, so
            // nothing is mapped and that result is returned as is.
            if (response is not null)
            {
                // The callback is handed to the builder so header mappings can write keywords and
                // properties on this item and bag while the response is being processed.
                var headerCallback = new ResponseHeaderMappingCallback(session, item, propertyBag);
                ProcessResponseResult result = await _builder.ProcessResponseAsync(cfg, response, headerCallback, args.WorkflowTrace);

                if (result.Type != ProcessResponseResultType.Success)
                {
                    // Only two failure types get their own trace line; any other non-success type
                    // goes straight to the break check without a message.
                    switch (result.Type)
                    {
                        case ProcessResponseResultType.NotValidResponse:
                            {
                                args.WorkflowTrace.Write("REST API did not return valid JSON");
                                break;
                            }
                        case ProcessResponseResultType.UnsupportedMediaType:
                            {
                                args.WorkflowTrace.Write("REST API returning an unsupported media type");
                                break;
                            }
                    }

                    // Without the break flag a bad response still returns None, so the task list
                    // continues while LastExecutionStatus stays Failure.
                    if (cfg.BreakProcessingOnFailure)
                    {
                        args.WorkflowTrace.Write("Breaking task list execution");
                        executionResult = ExecutionResult.BreakAll;
                    }
                }
                else
                {
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                    // Properties are written before keywords; both read from the same MappedFields
                    // dictionary, split by mapping type.
                    SetPropertiesFromResponse(result, propertyBag, args.WorkflowTrace);

                    bool modified = AddKeywordsFromResponse(session, result, item, args);

                    // The HTTP status code is stored only on this success path, so a failed parse
                    // leaves any earlier value in the property untouched.
                    if (cfg.SetPropertyToStatusCode)
                    {
                        propertyBag.Set(cfg.StatusCodePropertyName, (int)response.StatusCode);
                    }

                    // The item is stored only when AddKeywordsFromResponse reports that it added
                    // at least one keyword; property changes alone do not trigger a store.
                    if (modified)
                    {
                        Meldanix.Core.WorkflowServerUtils.StoreDocument(session, item, Meldanix.Core.StorageType.Modified, Meldanix.Core.StorageOptions.ForceCompression);
                    }
                }
            }

            return executionResult;
        }

        /// <summary>
        /// Copies every response-mapped field into the property bag: a list is written as a typed
        /// array with its nulls dropped, a null value or an all-null list removes the property, and
        /// any other value is set as it is.
        /// </summary>
        private void SetPropertiesFromResponse(ProcessResponseResult result, IPropertyBag propertyBag, IWorkflowTrace trace)
        {
            foreach (var kvp in result.MappedFields.Where(o => o.Key.MappingType == MappingType.ResponseMapping))
            {
                var field = kvp.Key;

                if (kvp.Value is List<object> list)
                {
                    // For example [3, null, 5] keeps 3 and 5, and [null, null] keeps nothing, so
                    // the property is removed instead of being set to an empty array.
                    IEnumerable<object> values = list.Where(o => o != null);
                    if (values.Count() == 0)
                    {
                        propertyBag.Remove(field.PropertyName);
                    }
                    else
                    {
                        // The element type comes from the first non-null value, so a list of ints
                        // becomes an int[] of length 2 in the example above rather than an
                        // object[].
                        var array = Array.CreateInstance(values.First().GetType(), values.Count());
                        for (int i = 0; i < values.Count(); i++)
                        {
                            array.SetValue(values.ElementAt(i), i);
                        }
                        _propertyBagService.SetProperty(propertyBag, trace, field.PropertyName, array);
                    }
                }
                else if (kvp.Value is null)
                {
                    // A mapped field whose value is null clears the property, so a stale value
                    // from an earlier run does not survive.
                    propertyBag.Remove(field.PropertyName);
                }
                else
                {
                    _propertyBagService.SetProperty(propertyBag, trace, field.PropertyName, kvp.Value);
                }
            }
        }

        /// <summary>
        /// Add Keywords from response property based on configuration
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="result">Process response result</param>
        /// <param name="item">Target work item</param>
        /// <param name="args">ITaskExecutionArgs</param>
        /// <returns>bool on if any keywords were added</returns>
        private bool AddKeywordsFromResponse(ISession session, ProcessResponseResult result, IWorkItem item, ITaskExecutionArgs args)
        {
            // Stays false unless at least one keyword is actually set and added; records added
            // with no keywords do not change it.
            var modified = false;
            if (item is IWorkItemWithKeywords workItemWithKeywords)
            {
                // Only keyword mappings whose keyword type exists on this item's keyword type list
                // are kept, so mappings for types the item cannot hold are silently ignored.
                var fields = result.MappedFields.Select(o => o.Key).Where(o => o.MappingType == MappingType.KeywordMapping).Where(o => workItemWithKeywords.KeywordTypes.Find(o.KeywordTypeID) is not null).ToArray();
            
                // Short-circuit if there are no fields
                if (fields.Length == 0)
                {
                    // Returning before the read-only check means an item with no applicable fields
                    // never writes the read-only trace message.
                    return modified;
                }

                // Determine read-only state for the item as a whole
                bool isReadOnly = _taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args);
                // The read-only check covers the whole item, so either every applicable field is
                // processed or none are.
                if (!isReadOnly)
                {
                    // Despite its name this set collects every field already handled, standalone,
                    // single-instance and multi-instance alike, so a field is never processed
                    // twice when several fields share one record type.
                    var standaloneOrSingleInstanceRecordKeywordFields = new HashSet<ISchemaField>();
                    foreach (var field in fields)
                    {
                        if (standaloneOrSingleInstanceRecordKeywordFields.Contains(field))
                        {
                            continue;
                        }
                        // A field's storage type is taken from the first record type that contains
                        // its keyword type; a field with no matching record type is skipped.
                        IKeywordRecordType recordType = workItemWithKeywords.KeywordRecordTypes.FirstOrDefault(o => o.KeywordTypes.Find(field.KeywordTypeID) is not null);
                        if (recordType is null)
                        {
                            continue;
                        }

                        switch (recordType.Type)
                        {
                            case KeywordStorageType.Standalone:
                            case KeywordStorageType.SingleInstanceRecord:
                            {
                                if (result.MappedFields.TryGetValue(field, out object? fieldValue))
                                {
                                    var keywordType = workItemWithKeywords.KeywordTypes.Find(field.KeywordTypeID);
                                    if (keywordType is null)
                                    {
                                        continue;
                                    }
                                    // A scalar value is wrapped in a one-element list so both
                                    // shapes go through the same loop; each value becomes its own
                                    // keyword, and a null value fails TrySetKeywordValue and is
                                    // only traced.
                                    var fieldValues = (fieldValue is List<object> list ? list : [fieldValue]);

                                    foreach (var value in fieldValues)
                                    {
                                        IKeyword keyword = keywordType.CreateKeyword(session);
                                        if (TrySetKeywordValue(field, keyword, value))
                                        {
                                            workItemWithKeywords.AddKeyword(keyword);
                                            modified = true;
                                        }
                                        else
                                        {
                                            args.WorkflowTrace.Write($"Unable to set standalone/SIKG keyword '[{keywordType.ID}] {keywordType.Name}' to '{value}'");
                                        }
                                    }
                                }
                                // Now that we handled this and any further ones, we should never try to match these fields again from the list above.
                                standaloneOrSingleInstanceRecordKeywordFields.Add(field);
                                break;
                            }
                            case KeywordStorageType.MultiInstanceRecord:
                            {
                                // All applicable fields belonging to this multi-instance record
                                // type are gathered at once, so one pass builds complete records
                                // covering every one of them.
                                var mikrFields = fields.Where(o => recordType.KeywordTypes.Find(o.KeywordTypeID) is not null).ToArray();

                                // We will base the # of entries to create, based on the keyword with the most # of entries in it.
                                int count = 0;
                                foreach (var mikrField in mikrFields)
                                {
                                    if (result.MappedFields.TryGetValue(mikrField, out object? fieldValue))
                                    {
                                        // For example field A mapped to [x, y, z] and field B
                                        // mapped to "q" give count 3: a scalar counts as 1 and
                                        // nulls inside a list still count toward the length.
                                        count = Math.Max(count, (fieldValue is List<object> list ? list.Count() : 1));
                                    }
                                }

                                // Row i takes the i-th value of each field; in the example record
                                // 0 gets A=x and B=q, and records 1 and 2 get only A=y and A=z
                                // because B has no second or third value.
                                for (int i = 0; i < count; i++)
                                {
                                    IKeywordRecord keywordRecord = recordType.CreateKeywordRecord(session);

                                    foreach (var mikrField in mikrFields)
                                    {                                    
                                        if (result.MappedFields.TryGetValue(mikrField, out object? fieldValue))
                                        {
                                            var fieldValues = (fieldValue is List<object> list ? list : [fieldValue]);
                                            
                                            // Skip if we have too many fields in the mappings
                                            if (i >= fieldValues.Count)
                                            {
                                                continue;
                                            }

                                            // Indexing works here because the check above
                                            // guarantees i is within this field's list.
                                            var value = fieldValues[i];

                                            // Skip if this value is null (e.g., a left over from parsing to an array)
                                            if (value is null)
                                            {
                                                // Skip if the value is null
                                                continue;
                                            }

                                            var keywordType = workItemWithKeywords.KeywordTypes.Find(mikrField.KeywordTypeID);
                                            if (keywordType is null)
                                            {
                                                continue;
                                            }
                                            IKeyword keyword = keywordType.CreateKeyword(session);
                                            if (TrySetKeywordValue(mikrField, keyword, value))
                                            {
                                                keywordRecord.AddKeyword(keyword);
                                                modified = true;
                                            }
                                            else
                                            {
                                                args.WorkflowTrace.Write($"Unable to set MIKR keyword '[{keywordType.ID}] {keywordType.Name}' to '{value}'");
                                            }
                                        }
                                    }

                                    // The record is added even when none of its keywords could be
                                    // set, so count records are always created for this record
                                    // type.
                                    workItemWithKeywords.AddKeywordRecord(keywordRecord);
                                }

                                // Now that we handled this and any further ones, we should never try to match these fields again from the list above.
                                foreach (var mikrField in mikrFields)
                                {
                                    // Marking all fields of the record type as handled stops the
                                    // outer loop from building a second set of records when it
                                    // reaches another field of the same type.
                                    standaloneOrSingleInstanceRecordKeywordFields.Add(mikrField);
                                }

                                break;
                            }
                        }
                    }
                }
                else
                {
                    args.WorkflowTrace.Write($"Unable to update keywords from response");
                }
            }
            return modified;
        }

        /// <summary>
        /// Converts a mapped value to a keyword value and reports whether it took; false covers
        /// null input, failed parsing and any data type not listed below.
        /// </summary>
        private static bool TrySetKeywordValue(ISchemaField field, IKeyword keyword, object fieldValue)
        {
            if (fieldValue is null)
            {
                return false;
            }

            // Invariant culture makes numbers and dates convert to text the same way on every
            // server, e.g. 1.5 becomes "1.5" rather than "1,5".
            var valueAsString = Convert.ToString(fieldValue, System.Globalization.CultureInfo.InvariantCulture);
            switch (keyword.DataType)
            {
                case KeywordDataType.String:
                case KeywordDataType.Text:
                case KeywordDataType.MultilineText:
                case KeywordDataType.Money:
                case KeywordDataType.Decimal:
                case KeywordDataType.TimeZone:
                case KeywordDataType.CultureInformation:
                case KeywordDataType.Integer:
                case KeywordDataType.HyperLink:
                {
                    // String-like and numeric types are all set from text, so the keyword's own
                    // normalization decides whether a value such as "12.50" is accepted for its
                    // type.
                    return keyword.TrySetNormalizedString(valueAsString);
                }
                case KeywordDataType.Date:
                {
                    // Dates and date-times must arrive as ISO 8601 strings; anything that does not
                    // parse falls through to return false and is traced by the caller.
                    if (valueAsString.TryFromIso8601DateString(out DateTime date))
                    {
                        keyword.SetValue(date);
                        return true;
                    }
                    break;
                }
                case KeywordDataType.DateTime:
                {
                    if (valueAsString.TryFromIso8601DateTimeString(out DateTime date))
                    {
                        keyword.SetValue(date);
                        return true;
                    }
                    break;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the built URL or throws; only the first reported issue is examined, because
        /// every branch of the loop ends in a throw.
        /// </summary>
        private Uri BuildUri(ReadOnlyTaskConfiguration cfg, ValueProvider valueProvider, IWorkflowTrace trace)
        {
            if (!_builder.TryBuildUrl(cfg, valueProvider, trace, out var uri, out var issues))
            {
                string message;
                foreach (var issue in issues)
                {
                    // Known configuration issues become a TaskTypeConfigurationException with a
                    // readable message naming the parameter or URL at fault.
                    if (issue.TryGetIssueAs<RestApiBaseUrlNotConfiguredValidationIssue>(out _))
                    {
                        message = "Base URL has not been configured or property not configured";
                    }
                    else if (issue.TryGetIssueAs<RestApiUnmappedPathParameterValidationIssue>(out var unmapped))
                    {
                        message = "Path contains parameter " + unmapped.ParameterName + " which is not been mapped to a value";
                    }
                    else if (issue.TryGetIssueAs<RestApiPathParameterWithNoValueValidationIssue>(out var pathParameterWithNoValue))
                    {
                        message = "Path contains parameter " + pathParameterWithNoValue.Parameter.Name + " which is mapped to a keyword or property that does not have a value";
                    }
                    else if (issue.TryGetIssueAs<RestApiUrlFormatCouldNotBeDeterminedIssue>(out var urlIssue))
                    {
                        message = "Unable to determine the format of the URL: " + urlIssue.URL;
                    }
                    else
                    {
                        // An issue type not handled above is reported by its type name in a plain
                        // Exception.
                        throw new Exception("Failed to build URL: " + issue.GetType().Name);
                    }
                    throw new TaskTypeConfigurationException(message);
                }
            }
            return uri;
        }


        /// <summary>
        /// Resolves placeholder values for the request builder from the current work item's
        /// keywords and from the property bag, returning each value both as display strings and as
        /// raw objects.
        /// </summary>
        private class ValueProvider : ICallRestApiValueProvider
        {
            private readonly ITaskExecutionUtils _taskExecutionUtils;
            private readonly IPropertyBagService _propertyBagService;
            private readonly IPropertyBag _propertyBag;
            private readonly IWorkItem _workItem;

            public ValueProvider(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, IPropertyBag propertyBag, IWorkItem workItem)
            {
                _taskExecutionUtils = taskExecutionUtils;
                _propertyBagService = propertyBagService;
                _propertyBag = propertyBag;
                _workItem = workItem;
            }

            /// <summary>
            /// Builds two parallel arrays of the same length, one string and one object per keyword
            /// slot, so positions line up across keyword types; a null slot marks a blank value.
            /// </summary>
            public Meldanix.Workflow.Tasks.Actions.CallRestAPI.CallRestApiValue GetKeywordValue(long keywordTypeId)
            {
                var keywords = GetKeywords(keywordTypeId);

                var stringArray = new string[keywords.Length];
                var objectArray = new object[keywords.Length];

                for (int i = 0; i < keywords.Length; i++)
                {
                    var keyword = keywords[i];
                    if (keyword is null)
                    {
                        stringArray[i] = null;
                        objectArray[i] = null;
                        continue;
                    }
                    switch (keyword.KeywordType.DataType)
                    {
                        case KeywordDataType.String:
                        case KeywordDataType.Text:
                        case KeywordDataType.MultilineText:
                        case KeywordDataType.Money:
                        case KeywordDataType.Decimal:
                        case KeywordDataType.TimeZone:
                        case KeywordDataType.CultureInformation:
                        case KeywordDataType.Integer:
                        case KeywordDataType.HyperLink:
                        {
                            // These types leave the switch and take the localized string and raw
                            // value below, as does any data type not listed.
                            break;
                        }
                        case KeywordDataType.Date:
                        {
                            // Dates and date-times are formatted as ISO 8601 instead of localized
                            // text, so the value sent does not depend on the server's culture.
                            stringArray[i] = keyword.GetValue<DateTime>().ToIso8601DateString();
                            objectArray[i] = keyword.GetValue<DateTime>();
                            continue;
                        }
                        case KeywordDataType.DateTime:
                        {
                            stringArray[i] = keyword.GetValue<DateTime>().ToIso8601DateTimeString();
                            objectArray[i] = keyword.GetValue<DateTime>();
                            continue;
                        }
                    }

                    stringArray[i] = keyword.GetLocalizedString();
                    objectArray[i] = keyword.RawValue;
                }
                return new Meldanix.Workflow.Tasks.Actions.CallRestAPI.CallRestApiValue(stringArray, objectArray);
            }

            /// <summary>
            /// Always returns a value; a missing property yields two empty arrays, not null.
            /// </summary>
            public Meldanix.Workflow.Tasks.Actions.CallRestAPI.CallRestApiValue GetPropertyValue(string propertyName)
            {
                ReadOnlyCollection<string> stringValues = new(new List<string>());
                ReadOnlyCollection<object> objectValues = new(new List<object>());

                if (_propertyBagService.TryGetPropertyArray(_propertyBag, propertyName, out var propertyValue))
                {
                    var stringList = new List<string>();
                    var objectList = new List<object>();
                    for (int i = 0; i < propertyValue.Length; i++)
                    {
                        var value = propertyValue.GetValue(i);

                        // DateTime values use the ISO 8601 date-time form; every other value is
                        // converted with the current culture, unlike the invariant culture used
                        // when reading responses.
                        if (value is DateTime dt)
                        {
                            stringList.Add(dt.ToIso8601DateTimeString());
                        }
                        else
                        {
                            stringList.Add(Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture));
                        }
                        objectList.Add(value);
                    }

                    stringValues = new ReadOnlyCollection<string>(stringList.ToArray());
                    objectValues = new ReadOnlyCollection<object>(objectList.ToArray());
                }
                return new Meldanix.Workflow.Tasks.Actions.CallRestAPI.CallRestApiValue(stringValues.ToArray(), objectValues.ToArray());
            }

            /// <summary>
            /// Returns keywords in record ID order, with null placeholders for blank multi-instance
            /// and standalone entries so a list position still matches its record or keyword.
            /// </summary>
            private IKeyword[] GetKeywords(long keywordTypeId)
            {
                var keywordList = new List<IKeyword>();
                // Returns null when the item cannot hold keywords, which yields an empty array and
                // therefore empty values.
                var itemWithKeywords = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(_workItem);   // null if the WorkItem is not an IWorkItemWithKeywords.
                if (itemWithKeywords is not null)
                {
                    foreach (Meldanix.Common.Core.Keywords.KeywordRecord keywordRecord in itemWithKeywords.KeywordRecords.Where(o => o.KeywordRecordType.KeywordTypes.Find(keywordTypeId) is not null).OrderBy(o => o.ID))
                    {
                        switch (keywordRecord.Type)
                        {
                            case KeywordStorageType.SingleInstanceRecord:
                            case KeywordStorageType.MultiInstanceRecord:
                            {
                                var keyword = keywordRecord.Keywords.GetKeywordsOfType(keywordTypeId).Cast<IKeyword>().FirstOrDefault();

                                // A blank or missing multi-instance value still takes a null slot
                                // to keep later records aligned; a blank single-instance value
                                // adds nothing, since that record type has only one instance.
                                if (keyword is null || keyword.IsBlank)
                                {
                                    if (keywordRecord.Type == KeywordStorageType.MultiInstanceRecord)
                                    { 
                                        keywordList.Add(null);
                                    }
                                
                                }
                                else
                                {
                                    keywordList.Add(keyword);
                                }
                                break;
                            }
                            case KeywordStorageType.Standalone:
                            {
                                // Standalone storage can hold several keywords of one type, so
                                // every one is added, with blanks kept as null.
                                var keywords = keywordRecord.Keywords.GetKeywordsOfType(keywordTypeId);
                                foreach (var keyword in keywords.Cast<IKeyword>())
                                {
                                    if (keyword.IsBlank)
                                    {
                                        keywordList.Add(null);
                                    }
                                    else
                                    {
                                        keywordList.Add(keyword);
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                return keywordList.ToArray();
            }
        }

        /// <summary>
        /// Receives response header values from the builder and writes them as keywords on the item
        /// or as properties in the bag.
        /// </summary>
        private class ResponseHeaderMappingCallback : ICallRestApiResponseHeaderMappingCallback
        {
            private readonly ISession _session;
            private readonly IWorkItemWithKeywords _workItem;
            private readonly IPropertyBag _propertyBag;

            public ResponseHeaderMappingCallback(ISession session, IWorkItem workItem, IPropertyBag propertyBag)
            {
                _session = session;
                // The field is null when the item cannot hold keywords; AddKeyword checks for that
                // before using it.
                _workItem = (workItem as IWorkItemWithKeywords)!;
                _propertyBag = propertyBag;
            }

            public void AddKeyword(long keywordTypeID, IEnumerable<string> headerValues)
            {
                if (_workItem is null)
                {
                    return;
                }

                if (!headerValues.Any())
                {
                    return;
                }

                // The keyword type is looked up by ID in the session's data source rather than on
                // the item's own type list.
                var keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(_session.DataSourceName, keywordTypeID);
                
                if (keywordType is not null)
                {
                    // Only add if it's a string-like data type
                    if (keywordType.DataType == KeywordDataType.String ||
                        keywordType.DataType == KeywordDataType.Text ||
                        keywordType.DataType == KeywordDataType.MultilineText ||
                        keywordType.DataType == KeywordDataType.HyperLink)
                    {
                        // Each header value becomes its own keyword, so a header with two values
                        // adds two keywords of the same type.
                        foreach (var headerValue in headerValues)
                        {
                            var keyword = keywordType.CreateKeyword(_session);
                            keyword.SetValue(headerValue);
                            _workItem.AddKeyword(keyword);
                        }
                    }
                }
            }

            public void SetProperty(string propertyName, IEnumerable<string> headerValues)
            {
                // Remove the property if the header is not in the response
                // If there is only one value, set the property to that value
                // if there are multiple values, set the property to an array of those values

                if (!headerValues.Any())
                {
                    _propertyBag.Remove(propertyName);
                    return;
                }

                // For example a single value "abc" is stored as the string "abc", while two values
                // "a" and "b" are stored as a string array of length 2.
                if (headerValues.Count() == 1)
                {
                    _propertyBag.Set(propertyName, headerValues.First());
                }
                else
                {
                    _propertyBag.Set(propertyName, headerValues.ToArray());
                }

            }
        }

    }
}
