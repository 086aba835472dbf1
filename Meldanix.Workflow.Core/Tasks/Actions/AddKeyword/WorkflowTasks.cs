/*
 * Implements two workflow actions that put keyword data onto a work item: one adds a single
 * keyword, and the other builds a keyword record from several configured values. In both, Execute
 * checks the configuration, builds keywords from constants, dates, user details, workflow
 * properties or other keywords, adds them to the item and stores the item's keywords. The outcome
 * is reported through args.LastExecutionStatus, and the returned ExecutionResult is always None.
 * Configuration mistakes surface as TaskTypeConfigurationException rather than as a failure
 * status.
 */
namespace Meldanix.Workflow.Core.Tasks.Actions.AddKeyword
{
    using System;
    using Meldanix.Keywords;
    using Meldanix.Workflow.WorkItemQuery.Results;
    using TaskConfiguration = Meldanix.Workflow.Tasks.Actions.AddKeyword.TaskConfiguration;
    using AddTypeEnum = Meldanix.Workflow.Tasks.Actions.AddKeyword.TaskConfiguration.AddTypeEnum;
    using SystemValueEnum = Meldanix.Workflow.Tasks.Actions.AddKeyword.TaskConfiguration.SystemValueEnum;
    using ExecutionResult = Meldanix.Workflow.Tasks.ExecutionResult;
    using ITaskExecutionArgs = Meldanix.Workflow.Tasks.ITaskExecutionArgs;
    using ITaskExecutionUtils = Meldanix.Workflow.Tasks.ITaskExecutionUtils;
    using LastExecutionStatus = Meldanix.Workflow.Tasks.LastExecutionStatus;
    using TaskTypeConfigurationException = Meldanix.Workflow.Tasks.TaskTypeConfigurationException;
    using IIntermediateKeywordRecordListProvider = Meldanix.Workflow.Providers.IIntermediateKeywordRecordListProvider;
    using Guard = Meldanix.Workflow.Shared.Guard;
    using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
    using WorkflowServerUtils = Meldanix.Core.WorkflowServerUtils;
    using StorageType = Meldanix.Core.StorageType;
    using StorageOptions = Meldanix.Core.StorageOptions;

    /// <summary>
    /// Adds one keyword to a work item, or to each related item when the configuration names
    /// related items. Execute checks the configuration and walks the items, InternalExecute builds
    /// and attaches a typed keyword, and AddSystemKeyword handles keyword type IDs that are not
    /// positive.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Supplies a per-session intermediate keyword record list, which InternalExecute offers
        /// each keyword to first when no related configuration is set.
        /// </summary>
        private readonly IIntermediateKeywordRecordListProvider _intermediateKeywordRecordListProvider;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IIntermediateKeywordRecordListProvider intermediateKeywordRecordListProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils", null);
            Guard.VerifyArgumentNotNull(intermediateKeywordRecordListProvider, "intermediateKeywordRecordListProvider", null);
            _taskExecutionUtils = taskExecutionUtils;
            _intermediateKeywordRecordListProvider = intermediateKeywordRecordListProvider;
        }

        /// <summary>
        /// Both configuration checks run before any item is touched. A keyword type ID of 0, or a
        /// System add type with no system value chosen, fails the whole task even when there would
        /// be no related items to process.
        /// </summary>
        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session", null);
            Guard.VerifyArgumentNotNull(item, "item", null);
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration", null);
            Guard.VerifyArgumentNotNull(args, "args", null);

            if (configuration.KeywordTypeID == 0L)
                throw new TaskTypeConfigurationException("Keyword type has not been configured");

            if (configuration.AddType == AddTypeEnum.System && configuration.SystemValue == SystemValueEnum.None)
                throw new TaskTypeConfigurationException(string.Format("Invalid System Value Type {0}", configuration.SystemValue));

            ExecutionResult result = ExecutionResult.None;
            if (configuration.RelatedConfiguration == null)
            {
                // When the item's keywords are read-only nothing is added, and LastExecutionStatus
                // keeps whatever value it had on entry.
                if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
                    InternalExecute(session, item, args.LifeCycleID, configuration, args);
            }
            else
            {
                // With a related-items configuration, failure is the default; success is recorded
                // only if at least one related item was enumerated and no InternalExecute call
                // reported a failure for any item.
                args.LastExecutionStatus = LastExecutionStatus.Failure;
                // The results object is disposed by the using block. The false argument and args
                // are passed unchanged to the lookup.
                using (IRelatedWorkItemResults relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false, args, configuration.RelatedConfiguration))
                {
                    bool foundRelated = false;
                    bool anyFailed = false;
                    while (relatedItems.MoveNext())
                    {
                        foundRelated = true;
                        // Each related item is fetched as a keyword-bearing work item and handled
                        // with the same configuration and life cycle ID as the triggering item.
                        // The read-only check from the single-item path is not applied here.
                        InternalExecute(session, _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(relatedItems.Current), args.LifeCycleID, configuration, args);
                        // This check works because, with a related configuration, each
                        // InternalExecute call that returns normally writes LastExecutionStatus
                        // itself: directly, in AddSystemKeyword, or after storing. Once one item
                        // fails, anyFailed stays true, so items that succeed, fail, then succeed
                        // end as Failure. An exception stops the loop and propagates.
                        if (args.LastExecutionStatus == LastExecutionStatus.Failure)
                            anyFailed = true;
                    }
                    // With zero related items the loop never runs, and the preset Failure remains.
                    if (foundRelated && !anyFailed)
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds one keyword from the configuration and attaches it to item, then stores the item
        /// when the keyword was attached directly. Since Execute rejects 0, only negative keyword
        /// type IDs reach the AddSystemKeyword branch through Execute.
        /// </summary>
        private void InternalExecute(Meldanix.ISession session, IWorkItemWithKeywords item, long lifeCycleID, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session", null);
            Guard.VerifyArgumentNotNull(item, "item", null);
            Guard.DoNotVerify(lifeCycleID);
            Guard.VerifyArgumentNotNull(configuration, "configuration", null);
            Guard.VerifyArgumentNotNull(args, "args", null);

            // storeRequired stays false when the intermediate list accepts the keyword. In that
            // case no store is done and LastExecutionStatus is left unchanged.
            bool storeRequired = false;
            bool keywordAdded = false;

            if (configuration.KeywordTypeID <= 0L)
            {
                AddSystemKeyword(session, item, lifeCycleID, configuration, args);
                return;
            }

            // Only types assigned to this item are found here. A miss is then split into two
            // cases: a type that exists but is unassigned gives a Failure status, and an unknown
            // ID throws a configuration exception.
            IKeywordType keywordType = item.KeywordTypes.Find(configuration.KeywordTypeID);
            if (keywordType == null)
            {
                IKeywordType configuredType = KeywordType.FromID(session.DataSourceName, configuration.KeywordTypeID);
                if (configuredType != null)
                {
                    args.WorkflowTrace.Write(string.Format("Failed to add keyword. Keyword Type [{0}] {1} is not assigned to item {2}, item type id {3}.", configuration.KeywordTypeID, configuredType.Name, item.IdentificationStringShort, item.ItemTypeID));
                    args.LastExecutionStatus = LastExecutionStatus.Failure;
                    return;
                }
                args.WorkflowTrace.Write(string.Format("Failed to add keyword. Keyword Type ID {0} is invalid.", configuration.KeywordTypeID));
                throw new TaskTypeConfigurationException("Keyword type is invalid");
            }

            IKeyword keyword = keywordType.CreateKeyword(session);
            // The currency format is applied only to SpecificCurrency types with a format ID set.
            // A format ID that resolves to nothing is ignored, and the keyword keeps its default
            // format.
            if (keywordType.DataType == KeywordDataType.SpecificCurrency && configuration.CurrencyFormatID != 0L)
            {
                Meldanix.ICurrencyFormat currencyFormat = session.CurrencyFormatProvider.GetCurrencyFormatByID(configuration.CurrencyFormatID);
                if (currencyFormat != null)
                    keyword.CurrencyFormat = currencyFormat;
            }

            // Entered for Current_DateTime on any keyword type, and for any add type on Date or
            // DateTime keywords. So Current_DateTime on a non-date type still comes here, and
            // System on a date type reaches the throw below.
            if (configuration.AddType == AddTypeEnum.Current_DateTime || keyword.KeywordType.DataType == KeywordDataType.Date || keyword.KeywordType.DataType == KeywordDataType.DateTime)
            {
                DateTime dateValue;
                switch (configuration.AddType)
                {
                    case AddTypeEnum.System:
                        throw new TaskTypeConfigurationException("System value cannot be assigned to a date time keyword type!");
                    case AddTypeEnum.Current_DateTime:
                        dateValue = _taskExecutionUtils.GetDataSourceTime(session);
                        break;
                    default:
                        // ParseExact with a null provider uses the current culture. It throws
                        // FormatException when KeywordValue does not match the pattern exactly,
                        // for example when a Date keyword is given a value that includes a time
                        // part.
                        if (keywordType.DataType == KeywordDataType.Date)
                            dateValue = DateTime.ParseExact(configuration.KeywordValue, "yyyy-MM-dd", null);
                        else
                            dateValue = DateTime.ParseExact(configuration.KeywordValue, "yyyy-MM-dd HH:mm:ss", null);
                        break;
                }

                // Only Current_DateTime can reach the else branch, and only on a non-date keyword.
                // There the data source time is written as text with DateTime.ToString in the
                // current culture.
                if (keyword.KeywordType.DataType == KeywordDataType.Date || keyword.KeywordType.DataType == KeywordDataType.DateTime)
                    keyword.SetValue<DateTime>(dateValue);
                else
                    keyword.SetLocalizedString(dateValue.ToString());
            }
            else
            {
                string value = configuration.KeywordValue;
                // For System, SystemValue picks which user detail is used. A SystemValue outside
                // the three handled cases leaves the configured KeywordValue in place; None never
                // gets here through Execute.
                if (configuration.AddType == AddTypeEnum.System)
                {
                    Meldanix.IUser user = session.User;
                    switch (configuration.SystemValue)
                    {
                        case SystemValueEnum.UserID:
                            value = Convert.ToString(user.ID);
                            break;
                        case SystemValueEnum.UserName:
                            value = user.Name;
                            break;
                        case SystemValueEnum.UserRealName:
                            value = user.RealName;
                            break;
                    }
                }
                // A null user detail or a null KeywordValue is passed on as is; nothing here
                // checks it.
                keyword.SetNormalizedString(value);
            }

            // Without related items, the keyword is first offered to the intermediate keyword
            // record list and goes onto the document directly only when AddKeyword returns false.
            // With related items, each keyword always goes straight onto its related item.
            if (configuration.RelatedConfiguration == null)
            {
                if (!_intermediateKeywordRecordListProvider.GetIntermediateKeywordRecordList(session).AddKeyword(session, item, keyword))
                {
                    keywordAdded = _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, args.WorkflowTrace, item, keyword);
                    storeRequired = true;
                }
            }
            else
            {
                keywordAdded = _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, args.WorkflowTrace, item, keyword);
                storeRequired = true;
            }

            if (storeRequired)
            {
                // The store runs whenever a direct add was attempted, even if
                // TryAddKeywordToDocument returned false. The status then reports whether the
                // keyword was actually added.
                WorkflowServerUtils.StoreDocument(session, item, StorageType.Keywords, StorageOptions.WorkflowStore, true);
                args.LastExecutionStatus = keywordAdded ? LastExecutionStatus.Success : LastExecutionStatus.Failure;
            }
        }

        /// <summary>
        /// Sets the value of the keyword identified by configuration.KeywordTypeID through
        /// SetSystemKeywordValue instead of creating an IKeyword. Current_DateTime sends the data
        /// source time as a string, System is rejected, and any other add type sends the configured
        /// text.
        /// </summary>
        private void AddSystemKeyword(Meldanix.ISession session, IWorkItemWithKeywords item, long lifeCycleID, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session", null);
            Guard.VerifyArgumentNotNull(item, "item", null);
            Guard.DoNotVerify(lifeCycleID);
            Guard.VerifyArgumentNotNull(configuration, "configuration", null);
            Guard.VerifyArgumentNotNull(args, "args", null);

            object value = null;
            switch (configuration.AddType)
            {
                case AddTypeEnum.Current_DateTime:
                    value = _taskExecutionUtils.GetDataSourceTime(session).ToString();
                    break;
                case AddTypeEnum.System:
                    throw new TaskTypeConfigurationException("Cannot set system value to document date");
                default:
                    // A null or empty KeywordValue is a configuration error here, whereas the
                    // typed path in InternalExecute does not check for it.
                    if (string.IsNullOrEmpty(configuration.KeywordValue))
                        throw new TaskTypeConfigurationException("Keyword value has not been configured");
                    value = configuration.KeywordValue;
                    break;
            }

            // The final false argument is passed unchanged. The item is stored only when the value
            // was set, and the status mirrors that result.
            bool valueSet = _taskExecutionUtils.WorkItems.SetSystemKeywordValue(session, args.WorkflowTrace, item, configuration.KeywordTypeID, value, lifeCycleID, false);
            if (valueSet)
                WorkflowServerUtils.StoreDocument(session, item, StorageType.Keywords, StorageOptions.WorkflowStore, true);

            args.LastExecutionStatus = valueSet ? LastExecutionStatus.Success : LastExecutionStatus.Failure;
        }
    }
}

namespace Meldanix.Workflow.Core.Tasks.Actions.AddKeywordRecord
{
    using System;
    using System.Linq;
    using Meldanix.Keywords;
    using TaskConfiguration = Meldanix.Workflow.Tasks.Actions.AddKeywordRecord.TaskConfiguration;
    using ExecutionResult = Meldanix.Workflow.Tasks.ExecutionResult;
    using ITaskExecutionArgs = Meldanix.Workflow.Tasks.ITaskExecutionArgs;
    using ITaskExecutionUtils = Meldanix.Workflow.Tasks.ITaskExecutionUtils;
    using LastExecutionStatus = Meldanix.Workflow.Tasks.LastExecutionStatus;
    using TaskTypeConfigurationException = Meldanix.Workflow.Tasks.TaskTypeConfigurationException;
    using KeywordValueSetting = Meldanix.Workflow.Tasks.KeywordValueSetting;
    using IPropertyBag = Meldanix.Workflow.PropertyBags.IPropertyBag;
    using Guard = Meldanix.Workflow.Shared.Guard;
    using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
    using WorkflowServerUtils = Meldanix.Core.WorkflowServerUtils;
    using StorageType = Meldanix.Core.StorageType;
    using StorageOptions = Meldanix.Core.StorageOptions;
    using KeywordRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType;

    /// <summary>
    /// Builds one keyword record of the configured record type from a list of keyword value
    /// settings and adds it to a work item. Each setting yields at most one keyword, taken from a
    /// constant, a workflow property or the item's first keyword of a mapped type.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils", null);
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session", null);
            Guard.VerifyArgumentNotNull(item, "item", null);
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration", null);
            Guard.VerifyArgumentNotNull(args, "args", null);

            ExecutionResult result = ExecutionResult.None;
            // Failure is preset, so every early return below, and any run that adds no record,
            // reports Failure. Only a successful add followed by a store turns it into Success.
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            // The record type is looked up among all record types of the session's data source,
            // not among those assigned to the item. An unknown ID is a configuration error.
            IKeywordRecordType recordType = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(configuration.SourceKeyRecordTypeID);
            if (recordType == null)
                throw new TaskTypeConfigurationException("Keyword record type has not been configured");

            // Read-only keywords end the task with Failure before any setting is examined.
            if (_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
                return result;

            // An empty settings list is traced and ends with Failure, before any property bag is
            // fetched.
            if (configuration.ModificationKeywordValueSettings.Count() == 0)
            {
                args.WorkflowTrace.Write("Keyword values are not set. Therefore, no keyword record is added!");
                return result;
            }

            // The record is created lazily on the first non-blank keyword. A run where every
            // setting is skipped or blank therefore adds nothing and keeps Failure.
            IKeywordRecord keywordRecord = null;
            // Fetched once for all settings, even when none of them reads a workflow property.
            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);

            foreach (KeywordValueSetting setting in configuration.ModificationKeywordValueSettings)
            {
                IKeywordType keywordType = KeywordType.FromID(session.DataSourceName, setting.KeyTypeID);
                // A setting whose keyword type is unknown, or is not part of the record type, is
                // skipped silently rather than treated as an error.
                if (keywordType == null || recordType.KeywordTypes.Find(keywordType.ID) == null)
                    continue;

                IKeyword keyword = null;
                // Copying uses only the first keyword of the mapped type on the item. A missing
                // source keyword is traced and leaves keyword null, so this setting adds nothing.
                // The currency format step below is not applied on this path.
                if (setting.ValueSource == KeyValueSource.Keyword)
                {
                    IKeywordType sourceType = KeywordType.FromID(session.DataSourceName, setting.MappedKeyTypeID);
                    if (sourceType == null)
                        throw new TaskTypeConfigurationException(string.Format("Cannot find source keyword type #{0} for keyword type {1}(#{2})", setting.MappedKeyTypeID, keywordType.Name, keywordType.ID));

                    IKeyword sourceKeyword = item.GetKeywordsOfType(sourceType).FirstOrDefault();
                    if (sourceKeyword != null)
                    {
                        keyword = WorkflowUtils.WorkflowCopyKeyword(session, sourceKeyword, keywordType, false);
                        args.WorkflowTrace.Write("Create a new keyword of type {0}(#{1}) with value of '{2}' copied from another keyword of type {3}(#{4})", keywordType.NameLocalized, keywordType.ID, sourceKeyword.LocalizedStringWithSecurityMasking, sourceType.NameLocalized, sourceType.ID);
                    }
                    else
                    {
                        args.WorkflowTrace.Write(string.Format("Document does not contain keyword of type {0}(#{1})", sourceType.NameLocalized, sourceType.ID));
                    }
                }
                else
                {
                    switch (setting.ValueSource)
                    {
                        case KeyValueSource.Constant:
                            // A null or empty constant is a configuration error, not a blank value
                            // to skip.
                            if (string.IsNullOrEmpty(setting.ConstantValue))
                                throw new TaskTypeConfigurationException(string.Format("Constant value is not configured for keyword type {0}(#{1})", keywordType.Name, keywordType.ID));

                            keyword = keywordType.CreateKeyword(session);
                            // Date and DateTime constants must match the exact patterns below, or
                            // ParseExact throws FormatException. Other data types take the
                            // constant through SetNormalizedString.
                            if (keywordType.DataType == KeywordDataType.Date || keywordType.DataType == KeywordDataType.DateTime)
                            {
                                DateTime dateValue;
                                if (keywordType.DataType == KeywordDataType.Date)
                                    dateValue = DateTime.ParseExact(setting.ConstantValue, "yyyy-MM-dd", null);
                                else
                                    dateValue = DateTime.ParseExact(setting.ConstantValue, "yyyy-MM-dd HH:mm:ss", null);
                                keyword.SetValue<DateTime>(dateValue);
                                args.WorkflowTrace.Write(string.Format("Create a new keyword of type {0}(#{1}) with date/datetime constant value of '{2}'", keywordType.NameLocalized, keywordType.ID, dateValue));
                            }
                            else
                            {
                                keyword.SetNormalizedString(setting.ConstantValue);
                                args.WorkflowTrace.Write(string.Format("Create a new keyword of type {0}(#{1}) with constant value of '{2}'", keywordType.NameLocalized, keywordType.ID, setting.ConstantValue));
                            }
                            break;
                        case KeyValueSource.WorkflowProperty:
                            object propertyValue;
                            // A property missing from the bag is a configuration error. A property
                            // that is present with a null value is passed on as null.
                            if (!propertyBag.TryGetValue(setting.PropertyName, out propertyValue))
                                throw new TaskTypeConfigurationException(string.Format("Failed to obtain value from workflow property bag for property {0}", setting.PropertyName));

                            // An array is reduced to its first element, so a property holding
                            // {"A","B"} yields a keyword built from "A". An empty array is passed
                            // on as the array itself.
                            if (propertyValue != null && propertyValue.GetType().IsArray)
                            {
                                Array values = (Array)propertyValue;
                                if (values.Length > 0)
                                    propertyValue = values.GetValue(0);
                            }
                            keyword = WorkflowUtils.CreateKeywordFromWFPropertyObjectValue(session, args.WorkflowTrace, keywordType, propertyValue);
                            break;
                        default:
                            throw new TaskTypeConfigurationException(string.Format("Invalid keyword value source for keyword type {0}(#{1})", keywordType.NameLocalized, keywordType.ID));
                    }

                    // Applied only to keywords built from constants or workflow properties, and
                    // only when a positive CurrencyFormatID resolves to a format.
                    if (keyword != null && keywordType.DataType == KeywordDataType.SpecificCurrency && setting.CurrencyFormatID > 0L)
                    {
                        Meldanix.ICurrencyFormat currencyFormat = session.CurrencyFormatProvider.GetCurrencyFormatByID(setting.CurrencyFormatID);
                        if (currencyFormat != null)
                            keyword.CurrencyFormat = currencyFormat;
                    }
                }

                // Blank keywords are dropped, so a property that produced an empty value adds no
                // entry to the record.
                if (keyword != null && !keyword.IsBlank)
                {
                    if (keywordRecord == null)
                        keywordRecord = recordType.CreateKeywordRecord(session);
                    keywordRecord.AddKeyword(keyword);
                }
            }

            // The item is stored and Success is set only when a record exists and
            // TryAddKeywordRecordToWorkItem accepts it. A rejected record leaves the item unstored
            // and Failure in place.
            if (keywordRecord != null && _taskExecutionUtils.KeywordRecords.TryAddKeywordRecordToWorkItem(session, args.WorkflowTrace, item, keywordRecord))
            {
                WorkflowServerUtils.StoreDocument(session, item, StorageType.Keywords, StorageOptions.WorkflowStore, true);
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }

            return result;
        }
    }
}
