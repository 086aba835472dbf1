/*
 * Serves workflow inbox items as report rows. Stored queue IDs, or queue IDs chosen at run time,
 * are resolved to queue objects and grouped, and each group becomes one work-item query. Each
 * query's items become data rows: the fixed workflow columns are filled from the item, its queue
 * and its display items, and keyword columns are named "keyword" plus a keyword type number.
 * Run-time inputs come from the custom-field XML in the configuration property bag and from the
 * load-balancing settings, and the same settings later pick the queue list type and assignee used
 * at execution. The ConfigPropName keys are the shared state read across the class.
 * OnInitNewConfiguration writes their defaults, while CopyConfiguration and the import/export
 * members rewrite the stored queue and keyword IDs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.XmlConfig;
using Meldanix.Core;
using Meldanix.Core.ReportServices;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Core.ReportServices.QueryEngines.Implementations;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Structs;
using Meldanix.Types;
using Meldanix.Workflow.Core.WorkItemQuery;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core.ReportServices.QueryEngines
{
    using static Meldanix.Workflow.Shared.FlagUtility;
    /// <summary>Query engine for the full list of SupportesQueues</summary>
    public class InboxQueryEngine : InMemoryQueryEngine, ISupportConfigurationImportExport
    {
        /// <summary>Query engine ID</summary>
        public static readonly Guid QUERY_ENGINE_ID = new Guid("121B77A2-5EE9-4947-846F-90004F89108E");

        /// <summary>Gets a static list of unique configuration property names for the inbox query engine</summary>
        public static class ConfigPropName
        {
            /// <summary>QueueIDs</summary>
            public const string QueueIDs = "QueueIDs";
            
            /// <summary>DateRange</summary>
            public const string DateRange = "DateRange";
            
            /// <summary>RespectSecurityKeywords</summary>
            public const string RespectSecurityKeywords = "RespectSecurityKeywords";
            
            /// <summary>RespectInstitutions</summary>
            public const string RespectInstitutions = "RespectInstitutions";
            
            /// <summary>RespectLoadBalancing</summary>
            public const string RespectLoadBalancing = "RespectLoadBalancing";
            
            /// <summary>LoadBalancingType</summary>
            public const string LoadBalancingType = "LoadBalancingType";
            
            /// <summary>SpecificLoadBalanceMember</summary>
            public const string SpecificLoadBalanceMember = "SpecificLoadBalanceMember";
            
            /// <summary>SpecificLoadBalanceMemberType</summary>
            public const string SpecificLoadBalanceMemberType = "SpecificLoadBalanceMemberType";

            /// <summary>SpecificLoadBalanceMemberIsParameter</summary>
            public const string SpecificLoadBalanceMemberIsParameter = "SpecificLoadBalanceMemberIsParameter";

            /// <summary>SelectLcItemsAtRuntime</summary>
            public const string SelectLcItemsAtRuntime = "SelectLcItemsAtRuntime";
        }

        /// <summary>
        /// Valid assignee load balance types for inbox query engines
        /// </summary>
        public enum LoadBalanceType
        {
            /// <summary>
            /// Unassigned load balance type
            /// </summary>
            UnAssigned = 1,

            /// <summary>
            /// Current user load balance type
            /// </summary>
            Current = 2,

            /// <summary>
            /// Specific member load balance type
            /// </summary>
            Specific = 3
        }

        /// <summary>
        /// Gets the unique identfiers for a subset of the columns that this query engine can output.These identifiers
        /// are meant to be deterministic across all WF environment.
        /// </summary>
        internal static class ColumnIds
        {
            /// <summary>
            /// Content num
            /// </summary>
            public const string ContentNum = "contentid";
            /// <summary>
            /// Content name
            /// </summary>
            public const string ContentName = "contentname";
            /// <summary>
            /// Life Cycle ID
            /// </summary>
            public const string LifecycleNum = "lcnum";
            /// <summary>
            /// Life Cycle Name
            /// </summary>
            public const string LifecycleName = "lifecyclename";
            /// <summary>
            /// Queue ID
            /// </summary>
            public const string QueueNum = "statenum";
            /// <summary>
            /// Queue name
            /// </summary>
            public const string QueueName = "statename";
            /// <summary>
            /// Entry time
            /// </summary>
            public const string EntryTime = "entrytime";
            /// <summary>
            /// Content type ID
            /// </summary>
            public const string ContentTypeID = "contenttypeid";
            /// <summary>
            /// Gets class ID
            /// </summary>
            public const string ClassId = "classid";
            /// <summary>
            /// Gets document date
            /// </summary>
            public const string DocumentDate = "itemdate";
            /// <summary>
            /// Gets document type name
            /// </summary>
            public const string DocumentTypeName = "itemtypename";
            /// <summary>
            /// Gets the assigned to
            /// </summary>
            public const string AssignedTo = "assignedto";
        }

        /// <summary>
        /// Prefix of the column IDs of keyword columns
        /// </summary>
        private const string KeywordColumnIdPrefix = "keyword";

        /// <summary>
        /// Resolved once in the constructor and used only by the load-balance member input builder;
        /// the static helpers resolve their own queue provider from ServiceProvider on each call.
        /// </summary>
        private readonly Meldanix.Workflow.Providers.IQueueProvider _queueProvider;
        /// <summary>
        /// Registry of the fixed workflow columns, filled in the constructor. TryGetColumn falls
        /// back to it for non-keyword IDs, and GetAllDisplayColumns and
        /// GetAvailableKeywordsForConfiguration enumerate it. OnInitNewConfiguration copies its
        /// workflow-sourced entries flagged for new configurations into the default field XML.
        /// </summary>
        private ColumnInfoHandler _columnInfoHandler = new ColumnInfoHandler(false);

        /// <summary>
        /// Initializes a new instance of the InboxQueryEngine class.
        /// </summary>
        public InboxQueryEngine() : base(
            QueryEngineCatalog.BAMCatalog,
            QUERY_ENGINE_ID)
        {
            _queueProvider = ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>();
            // Each column is registered with its data type, its ID from ColumnIds and a resource
            // key for its caption, and some registrations also carry a DisplayItemAttribute.
            // GetDataRow and RowHasNonBlankKeywords switch on these same ID strings. A new fixed
            // column needs a matching case in both, or its value stays unset and
            // RowHasNonBlankKeywords treats it like a keyword column.
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.AssignedTo,
                "STR_RC_RS_WF_ASSIGNED_TO", false, DisplayItemAttribute.ItemAssignedTo);
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, ColumnIds.ClassId, "STR_RC_RS_WF_CLASS_ID");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.ContentName,
                "STR_RC_RS_WF_CONTENT_NAME");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, ColumnIds.ContentNum, "STR_RC_RS_WF_CONTENT_ID");
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.ContentTypeID,
                "STR_RC_RS_WF_CONTENT_TYPE_ID", true, DisplayItemAttribute.DocumentDate);
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Date, ColumnIds.DocumentDate,
                "STR_RC_RS_WF_DOCUMENT_DATE", false, DisplayItemAttribute.DocumentDate, true);
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.DocumentTypeName,
                "STR_RC_RS_WF_DOCUMENT_TYPE", false, DisplayItemAttribute.DocumentType, true);
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Date, ColumnIds.EntryTime, "STR_RC_RS_WF_ENTRY_TIME",
                true, DisplayItemAttribute.EntryTime);
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.LifecycleName,
                "STR_RC_RS_WF_LIFE_CYCLE_NAME", true, DisplayItemAttribute.LifeCycle);
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, ColumnIds.LifecycleNum,
                "STR_RC_RS_WF_LIFE_CYCLE_ID", true, DisplayItemAttribute.LifeCycle);
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.QueueName,
                "STR_RC_RS_WF_QUEUE_NAME", true, DisplayItemAttribute.LifeCycle);
            _columnInfoHandler.AddColumnUnlocalized(InputDataType.Number, ColumnIds.QueueNum, "STR_RC_RS_WF_QUEUE_ID", true,
                DisplayItemAttribute.LifeCycle);
        }

        #region == ReportDataProviderEngine implementation ==
        /// <summary>
        /// Name of this query engine
        /// </summary>
        public override string Name { get { return Strings.GetString("STR_RC_RS_WF_WORKFLOW_INBOX"); } }

        /// <summary>
        /// The text to display as help for this query engine
        /// </summary>
        public override string HelpText { get { return Strings.GetString("STR_RC_RS_WF_WORKFLOW_INBOX_HELPTEXT"); } }

        /// <summary>
        /// Returns whether this query is licensed.
        /// </summary>
        /// <param name="dataSource">Data source used to determine licensing</param>
        /// <param name="message">Message explaining why query engine is not licensed when false is returned</param>
        /// <returns>True if query engines is licensed, false otherwise</returns>
        public override bool IsLicensed(string dataSource, out string message)
        {
            Guard.DoNotVerify(dataSource);
            // Licensing here depends only on the workflow licence of the given data source; on
            // failure the message names that data source through the resource string's format
            // argument.
            if (WorkflowServerUtils.IsWorkflowLicensed(dataSource))
            {
                message = null;
                return true;
            }
            message = Strings.GetString("STR_RC_RS_WORKFLOW_NOT_LICENSED_ON_DATASOURCE", dataSource);
            return false;
        }

        /// <summary>
        /// Users with full control, object modified, page previewed or page exported but no object created has no access.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="dataSource">Data source name</param>
        /// <param name="access">Query engine access being requested</param>
        /// <param name="message">Message explaining why the access was not allowed</param>
        /// <returns>True if user is allowed requested access to this query engine</returns>
        public override bool CheckUserAccess(ISession session, string dataSource, QueryEngineUserAccess access, out string message)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(dataSource);
            message = null;
            // The four access kinds are joined into one mask and tested with FlagUtility's
            // IsFlagSet; when that test holds, access is denied, otherwise any requested access is
            // allowed. The message stays null in both outcomes, so a denial carries no explanation
            // text.
            if (access.IsFlagSet(QueryEngineUserAccess.FullControl |
                                      QueryEngineUserAccess.ObjectModified |
                                      QueryEngineUserAccess.PreviewPage |
                                      QueryEngineUserAccess.ExportPage))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Inbox data config requires external data syncing and report results can vary based on
        /// security, load balancing, and other user specific criteria.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="config">Configuration associated with this data provider.</param>
        /// <returns>Caching options available to the data provider</returns>
        public override DataProviderCachingOption GetCachingOption(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);
            // Neither the session nor the configuration is consulted, so every configuration of
            // this engine gets the same caching answer.
            return DataProviderCachingOption.None;
        }
        #endregion

        #region == InMemoryQueryEngine implementation ==
        /// <summary>
        /// Identify domain of valid values for a column with a domain. May return null if the column
        /// does not have a domain of valid values or there are no valid values in the domain.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="args">Domain query parameters</param>
        /// <returns>Enumerable of domain of valid values, which may be empty if none exist</returns>
        public override IEnumerable<LabeledValue> GetColumnDomainValues(
            ISession session,
            GetColumnParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);
            // Only the queue-ID column has a domain here. Any other column, a missing or different
            // first parameter, or a lifecycle value that doesn't parse as a long gives an empty
            // sequence rather than null.
            if (args.ColumnID == ColumnIds.QueueNum)
            {
                // Only the first dynamic parameter is examined, so a lifecycle value passed in any
                // later position is not found.
                var lcParameter = args.DynamicParameters.FirstOrDefault();
                if (lcParameter != null && lcParameter.ID == ColumnIds.LifecycleNum)
                {
                    var lifeCycleID = 0L;
                    // Convert.ToString lets the lifecycle value arrive as a boxed number or as
                    // text; for example a parameter "lcnum" with value "42" yields the queue
                    // domain of lifecycle 42.
                    if (long.TryParse(Convert.ToString(lcParameter.Value), out lifeCycleID))
                    {
                        return Utilities.CreateQueueValuesDomainForLifeCycle(session, lifeCycleID);
                    }
                }
            }
            return Enumerable.Empty<LabeledValue>();
        }

        /// <summary>
        /// Identify input definitions for each parameter in the column but do not set defaults
        /// or apply user restrictions - call SetInputProperties method next for that.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="config">Configuration of the data provider</param>
        /// <returns>Enumerable of input definitions for the parameters to this column</returns>
        public override IEnumerable<InputDefinition> GetInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);
            var results = new List<InputDefinition>();
            // When lifecycle items are picked at run time, the lifecycle and queue inputs come
            // first. GetParameterQueues later reads the chosen queue IDs from dynamic parameters
            // whose ID is the queue-number column.
            if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, ConfigPropName.SelectLcItemsAtRuntime))
            {
                results.Add(Utilities.CreateLifeCycleInputDefinition(session));
                results.Add(Utilities.CreateQueueInputDefinition(session));
            }

            // Field-based inputs are built in run-time mode (configuration false), so only
            // RunTimeOnly workflow fields contribute here, followed by keyword fields and the
            // optional load-balance member input.
            results.AddRange(
                CreateInputDefinitions(session.SafelyCastToSession(), config.Configuration));
            return results;
        }

        /// <summary>
        /// Similar to GetInputDefinitions, but with input definitions for configuration of the data provider
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="config">Configuration of the data provider</param>
        /// <returns>Enumerable of input definitions for the parameters to this column</returns>
        public override IEnumerable<InputDefinition> GetConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);
            // Configuration mode also admits UserSelected workflow fields and switches keyword
            // fields to the configuration variant of the conversion helper.
            return CreateInputDefinitions(session.SafelyCastToSession(), config.Configuration, true);
        }

        /// <summary>
        /// Walks the custom-field XML in stored order and builds at most one input per field,
        /// optionally limited to one field ID; TryGetColumn passes either a fixed column ID or a
        /// bare keyword number. Workflow fields only yield inputs for document date and document
        /// type, so queue, lifecycle or entry-time fields never become inputs here. The
        /// load-balance member input, when offered, is appended last.
        /// </summary>
        private List<InputDefinition> CreateInputDefinitions(
            Session session,
            IConfigurationPropertyBag config,
            bool configuration = false,
            string columnId = null)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);
            Guard.DoNotVerify(columnId);
            var results = new List<InputDefinition>();
            var fieldsConfig = new CustomFieldXmlConfig(config.GetXmlDocument());
            InputDefinition input;
            foreach (var field in fieldsConfig)
            {
                // A null columnId keeps every field; otherwise fields with any other ID are
                // skipped, which is how TryGetColumn asks for a single column's input.
                if (columnId != null && field.ID != columnId)
                {
                    continue;
                }

                if (field.Source == FieldSource.Workflow)
                {
                    // Inclusion rule: RunTimeOnly is kept in both modes, UserSelected only in
                    // configuration mode, and every other parameter type is skipped. For example a
                    // UserSelected document-date field appears in GetConfigurationInputDefinitions
                    // but not in GetInputDefinitions.
                    if (field.ParameterType != ParameterType.RunTimeOnly && !(field.ParameterType == ParameterType.UserSelected && configuration))
                    {
                        continue;
                    }

                    switch (field.ID)
                    {
                        case ColumnIds.DocumentDate:
                            // The comparison with "13.1" decides whether the field's stored
                            // default value is copied onto the input; custom-field XML reporting
                            // any other version gives inputs without that default.
                            results.Add(CreateDocumentDateInputDefinition(session, field, configuration, fieldsConfig.Version == "13.1"));
                            break;
                        case ColumnIds.DocumentTypeName:
                            results.Add(CreateDocumentTypeInputDefinition(session, field, configuration, fieldsConfig.Version == "13.1"));
                            break;
                        default:
                            break;
                    }
                }
                else if (field.Source == FieldSource.Keyword)
                {
                    // Keyword fields are not filtered by parameter type here; the mode-specific
                    // conversion helper decides whether a field yields an input by returning
                    // false.
                    if (configuration)
                    {
                        if (UtilityMethods.TryConvertToConfigurationInputDefinition(field, session, out input, fieldsConfig.Version == "13.1"))
                        {
                            results.Add(input);
                        }
                    }
                    else
                    {
                        if (UtilityMethods.TryConvertToInputDefinition(field, session, out input, fieldsConfig.Version == "13.1"))
                        {
                            results.Add(input);
                        }
                    }
                }
            }

            // The member picker is offered only when load balancing is respected, the type is
            // Specific (stored as the long 3) and the member is chosen as a parameter. The builder
            // returns null when some queue's member type is none of Works, UserGroup or Role, and
            // then nothing is added.
            if (ConfigurationPropertyBagService.Get<bool>(config, ConfigPropName.RespectLoadBalancing)
                && (LoadBalanceType)ConfigurationPropertyBagService.Get<long>(config, ConfigPropName.LoadBalancingType) == LoadBalanceType.Specific
                && ConfigurationPropertyBagService.Get<bool>(config, ConfigPropName.SpecificLoadBalanceMemberIsParameter))
            {
                var loadBalanceInput = CreateSpecificLoadBalanceMemberInputDefinition(session.DataSourceName, config);
                if (loadBalanceInput != null)
                {
                    results.Add(loadBalanceInput);
                }
            }
            return results;
        }

        /// <summary>
        /// Builds the document-date input. Multiple instances follow the field's AllowMultiples,
        /// and caption and help text reuse the same resource string.
        /// </summary>
        private static InputDefinition CreateDocumentDateInputDefinition(Session session,
            CustomFieldInfo field, bool configuration, bool useDefaultValue)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(field);
            var required = field.IsParameterRequired;
            // A RunTimeOnly field is never marked required in configuration mode; in every other
            // case the field's own IsParameterRequired flag is kept.
            if (configuration && field.ParameterType == ParameterType.RunTimeOnly)
            {
                required = false;
            }

            InputDefinition input = new InputDefinition(ColumnIds.DocumentDate, InputDataType.Date)
            {
                AllowSelectibleLogicalOperator = false,
                AllowMultipleInstanceBinaryOp = false,
                EnableMultipleInstances = field.AllowMultiples,
                Caption = Strings.GetString("STR_RS_DOCUMENT_DATE"),
                HelpText = Strings.GetString("STR_RS_DOCUMENT_DATE"),
                InputRequired = required,
            };
            // The default is applied only when the caller matched the "13.1" custom-field version;
            // otherwise the input's DefaultValue is left as constructed.
            if (useDefaultValue)
            {
                input.DefaultValue.Value = field.DefaultValue;
            }
            return input;
        }

        private static InputDefinition CreateDocumentTypeInputDefinition(Session session,
            CustomFieldInfo field, bool configuration, bool useDefaultValue)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(field);
            var required = field.IsParameterRequired;
            if (configuration && field.ParameterType == ParameterType.RunTimeOnly)
            {
                required = false;
            }

            // Document type is a Number input restricted to its domain because the selectable
            // values are document type IDs, not names. GetParameterDocTypes later casts each
            // chosen value to long.
            InputDefinition input = new InputDefinition(ColumnIds.DocumentTypeName, InputDataType.Number)
            {
                AllowMultipleSelections = field.AllowMultiples,
                AllowSelectibleLogicalOperator = false,
                EnableMultipleInstances = false,
                Caption = Strings.GetString("STR_RS_DOCUMENT_TYPE_NAME"),
                HelpText = Strings.GetString("STR_RS_DOCUMENT_TYPE_NAME"),
                InputRequired = required,
                RestrictUserInputToDomain = true,
            };

            List<LabeledValue> values = new List<LabeledValue>();
            // A single-select, optional input gets a leading "All" entry whose value is 0.
            // GetParameterDocTypes skips 0, so choosing it contributes no document type.
            // Multi-select or required inputs get no such entry.
            if (!field.AllowMultiples && !required)
            {
                values.Add(new LabeledValue(Strings.GetString("STR_RC_RS_SELECTLIST_ALL"), 0L));
            }

            values.AddRange(CreateDocumentTypeNameValuesDomain(session));
            input.ValuesDomain = values;
            if (useDefaultValue)
            {
                input.DefaultValue.Value = field.DefaultValue;
            }
            return input;
        }

        /// <summary>
        /// Clones the document type list for the session and maps each type to its localized name
        /// and ID, keeping the list's order.
        /// </summary>
        private static List<LabeledValue> CreateDocumentTypeNameValuesDomain(Session session)
        {
            Guard.DoNotVerify(session);
            return new List<LabeledValue>(from dt in
                                              (DocumentTypeList)((DataObjectListBase<DocumentType>)DocumentType.GetDocumentTypes(session.SafelyCastToSession())).Clone()
                                          select new LabeledValue(dt.NameLocalized, dt.ID));
        }

        /// <summary>
        /// Decides what kind of member the "specific" input lists from the load-balance member
        /// types of the configured queues. If every queue balances by user group it lists groups,
        /// if every queue balances by role it lists roles, and any mix of Works, UserGroup and Role
        /// lists users. The ID "specific" is the one GetQueueQueryListType looks for among the
        /// dynamic parameters.
        /// </summary>
        private InputDefinition CreateSpecificLoadBalanceMemberInputDefinition(string dataSourceName, IConfigurationPropertyBag propBag)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(propBag);
            // Each configured ID must parse as a long. A queue that no longer exists yields null
            // from GetQueue and is left out of the list.
            var queues = new CoreObjectList<IQueue>(
                ConfigurationPropertyBagService.GetList<string>(propBag, ConfigPropName.QueueIDs)
                    .Select(id => Convert.ToInt64(id))
                    .Select(id => _queueProvider.GetQueue(dataSourceName, id))
                    .Where(queue => queue != null));
            InputDefinition input = null;
            // Worked example: queues A and B (UserGroup) and C (Works) give works 1, usergroups 2,
            // roles 0 against a count of 3. The first two tests fail and the third (1+2+0 = 3)
            // builds the user list. With no resolvable queues every count is 0, so the user-group
            // branch is taken.
            long works = queues.Where(queue => queue.LoadBalanceMemberType == LoadBalanceMemberType.Works).Count();
            long usergroups = queues.Where(queue => queue.LoadBalanceMemberType == LoadBalanceMemberType.UserGroup).Count();
            long roles = queues.Where(queue => queue.LoadBalanceMemberType == LoadBalanceMemberType.Role).Count();
            if (usergroups == queues.Count())
            {
                // Group choices come from the cached group info for the data source, labelled by
                // name with the group ID as value.
                var cache = CachedUserGroupInfoProvider.GetCachedUserInfoGroups(dataSourceName);
                input = new InputDefinition("specific", InputDataType.String)
                {
                    Caption = Strings.GetString("STR_RC_RS_USER_GROUP"),
                    HelpText = Strings.GetString("STR_RC_RS_WF_VIEW_ITEMS_ASSIGNED_TO_USER_GROUP_HELPTEXT"),
                    ValuesDomain = cache.AllUserGroups.Select(ugi => new LabeledValue(ugi.Name, ugi.ID)),
                };
            }
            else if (roles == queues.Count())
            {
                var cache = Role.GetRoles(dataSourceName);
                input = new InputDefinition("specific", InputDataType.String)
                {
                    Caption = Strings.GetString("STR_RC_RS_ROLE"),
                    HelpText = Strings.GetString("STR_RC_RS_WF_VIEW_ITEMS_ASSIGNED_TO_ROLE_HELPTEXT"),
                    ValuesDomain = cache.Select(r => new LabeledValue(r.Name, r.ID)),
                };
            }
            else if (works + usergroups + roles == queues.Count())
            {
                // Deleted users and service accounts are left out of the choices, and each
                // remaining user is labelled by display name with the user ID as value.
                var users = CachedUserInfoProvider.GetCachedUserInfo(dataSourceName).AllUsers
                    .Where(u => !u.IsDeleted && !u.IsServiceAccount);
                input = new InputDefinition("specific", InputDataType.String)
                {
                    Caption = Strings.GetString("STR_RC_RS_USER"),
                    HelpText = Strings.GetString("STR_RC_RS_WF_VIEW_ITEMS_ASSIGNED_TO_USER_HELPTEXT"),
                    ValuesDomain = users.Select(ui => new LabeledValue(ui.DisplayName, ui.ID)),
                };
            }
            else
            {
                // Any queue whose member type is outside Works, UserGroup and Role makes the sum
                // differ from the count, and no member input is offered.
                return null;
            }
            // Settings shared by all three lists are repeated instances with selectable operators,
            // values restricted to the domain, and a default read as a long from the configured
            // SpecificLoadBalanceMember.
            input.EnableMultipleInstances = true;
            input.AllowMultipleInstanceBinaryOp = true;
            input.AllowSelectibleLogicalOperator = true;
            input.DefaultValue.Value = ConfigurationPropertyBagService.Get<long>(propBag, ConfigPropName.SpecificLoadBalanceMember);
            input.RestrictUserInputToDomain = true;
            return input;
        }

        /// <summary>
        /// Initialize default options for a new column with this query engine.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="config">Configuration to initialize defaults on</param>
        public override void OnInitNewConfiguration(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);
            // Starts from empty custom-field XML and adds each workflow column whose
            // AddToXmlConfigOnInitNew flag is set, in registry order. The ">> " display-name
            // prefix matches the prefix GetAvailableKeywordsForConfiguration passes for the same
            // columns.
            var fieldsConfig = new CustomFieldXmlConfig();
            foreach (var column in _columnInfoHandler)
            {
                if (column.FieldSource == FieldSource.Workflow && column.AddToXmlConfigOnInitNew)
                {
                    fieldsConfig.Add(column.ColumnID, ">> " + column.DisplayName, column.FieldSource, column.InputDataType);
                }
            }

            config.Configuration.Xml = fieldsConfig.Xml;
            // Defaults: security keywords ignored, institutions respected, load balancing off with
            // its type preset to Current (stored as the long 2), the specific member not a
            // parameter, and lifecycle items fixed at design time. QueueIDs and
            // SpecificLoadBalanceMember are not written here.
            ConfigurationPropertyBagService.Set<bool>(config.Configuration, ConfigPropName.RespectSecurityKeywords, false);
            ConfigurationPropertyBagService.Set<bool>(config.Configuration, ConfigPropName.RespectInstitutions, true);
            ConfigurationPropertyBagService.Set<bool>(config.Configuration, ConfigPropName.RespectLoadBalancing, false);
            ConfigurationPropertyBagService.Set<long>(config.Configuration, ConfigPropName.LoadBalancingType,
                (long)LoadBalanceType.Current);
            ConfigurationPropertyBagService.Set<bool>(config.Configuration, ConfigPropName.SpecificLoadBalanceMemberIsParameter, false);
            ConfigurationPropertyBagService.Set<bool>(config.Configuration, ConfigPropName.SelectLcItemsAtRuntime, false);
        }

        /// <summary>
        /// Perform more significant data provider specific operations when creating a copy
        /// of a configuration such as copying an external database.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="oldConfig">Original configuration</param>
        /// <param name="newConfig">New configuration to initialize</param>
        public override void CopyConfiguration(ISession session, DataProviderConfiguration oldConfig, DataProviderConfiguration newConfig)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(oldConfig);
            Guard.DoNotVerify(newConfig);
            // The whole property bag is copied first so every setting carries over; only the queue
            // list is then rewritten on the new configuration.
            oldConfig.Configuration.CopyTo(newConfig.Configuration);

            List<string> queueIdsList = new List<string>();
            // Only queues that still resolve for the session are kept, in their stored order. For
            // example stored IDs "3" and "8", where queue 8 no longer exists, leave ["3"]. Each ID
            // must convert to a long, and nothing is rewritten when the key is absent.
            if (newConfig.Configuration.ContainsKey(ConfigPropName.QueueIDs))
            {
                var cSession = session.SafelyCastToSession();
                var queueProvider = ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>();
                foreach (string queueId in ConfigurationPropertyBagService.GetList<string>(newConfig.Configuration, ConfigPropName.QueueIDs))
                {
                    if (queueProvider.GetQueue(cSession, Convert.ToInt64(queueId)) != null)
                    {
                        queueIdsList.Add(queueId);
                    }
                }
                ConfigurationPropertyBagService.SetList<string>(newConfig.Configuration, ConfigPropName.QueueIDs, queueIdsList);
            }
        }

        /// <summary>
        ///Call on both manual save of an configuration from the UI
        ///and on a batch edit (e.x. export/import) of an uneditable configuration, before API saves.
        ///Update any fields based on the configuration as needed
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="config">Configuration after changes</param>
        public override void OnSavingConfiguration(ISession session, DataProviderConfigurationEx config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);
            var fieldsConfig = new CustomFieldXmlConfig(config.Configuration.GetXmlDocument());
            fieldsConfig.Version = "14.1";
        }

        /// <summary>
        /// Client side custom commands use this method to perform configurable commands.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="commandData">Command data to process</param>
        /// <param name="config">Configuration on which to perform command</param>
        /// <param name="response">Response returned to the client, replacing the standard API call
        /// response for this particular configuration. Ignored if Result is not Succeeded.</param>
        public override void HandleConfigurationCommand(ISession session, Element commandData, DataProviderConfiguration config, out Element response)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(commandData);
            Guard.DoNotVerify(config);
            // Under run-time lifecycle selection the stored queue list is ignored, so every
            // command below sees an empty queue ID sequence.
            var queueIDs = Enumerable.Empty<string>();
            if (!ConfigurationPropertyBagService.Get<bool>(config.Configuration, ConfigPropName.SelectLcItemsAtRuntime))
            {
                queueIDs = ConfigurationPropertyBagService.GetList<string>(config.Configuration, ConfigPropName.QueueIDs);
            }
            // The response is created before the command is examined, so the out parameter is
            // assigned even when an unknown command throws.
            response = new Element();
            // The command name is read from the "Command" entry of the client data and matched as
            // an exact, case-sensitive string.
            switch (Convert.ToString(commandData["Command"]))
            {
                case "CheckUserAccess":
                    response["errors"] = Utilities.GetConfiguredUserWithNoAccessToQueues(commandData,
                        session.SafelyCastToSession(), queueIDs);
                    break;
                case "GetQueueList":
                    response["Lifecycles"] = Utilities.GetQueueConfiguration(session, queueIDs, true);
                    break;
                case "GetCustomFields":
                    // Offered document types depend on GetParameterDocTypes called without query
                    // arguments. Only the field's stored default, when the XML is marked converted
                    // and the default is non-zero, pre-selects a type. The field list combines
                    // keyword types and the fixed workflow columns.
                    var fieldsConfig = new CustomFieldXmlConfig(config.Configuration.GetXmlDocument());
                    var sesh = session.SafelyCastToSession();
                    response["DocTypes"] =
                        DocumentQueryHelper.GetAvailableDocumentTypes(sesh, config, GetParameterDocTypes(sesh.DataSourceName, fieldsConfig));
                    response["Fields"] = GetAvailableKeywordsForConfiguration(sesh, config);
                    break;
                case "GetRoles":
                    // Roles are read for the configuration's reporting data source and returned as
                    // "Role" elements carrying id and name inside a "Roles" list.
                    var roles = Role.GetRoles(config.ReportingDataSource);
                    var rlist = new ElementList("Roles");
                    foreach (var role in roles)
                    {
                        var re = new Element("Role");
                        re["id"] = role.ID;
                        re["name"] = role.Name;
                        rlist.Add(re);
                    }
                    response["Roles"] = rlist;
                    break;
                default:
                    throw new ArgumentException($"Unknown configuration command: {commandData["Command"]}");
            }
        }

        /// <summary>
        /// Get the query column requested by its ID
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="args">Get column parameters</param>
        /// <param name="column">Query column with the requested ID; may be null if there is no such column</param>
        /// <returns>True if a column with the requested ID exists, false otherwise</returns>
        public override bool TryGetColumn(ISession session, GetColumnParams args, out QueryColumn column)
        {
            // Resolution order is: run-time lifecycle and queue columns when parameterized, then
            // keyword columns, then the fixed column registry. A column found by any branch may
            // then be replaced by a parameterized copy carrying its input definition.
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            column = null;
            // Data Viewing requires lifecycle and queue ID, but when "select lifecycle at runtime" is enabled,
            // those columns need to be parameterized. Build them from the runtime input definitions if they were
            // requested with parameters enabled, otherwise return column as if "select lifecycle at runtime" hadn't
            // been enabled (i.e. return valid columns that represent the entire data set instead of a subset).
            if (args.ColumnMode == DataProviderColumnMode.Parameterized &&
                ConfigurationPropertyBagService.Get<bool>(args.Configuration, ConfigPropName.SelectLcItemsAtRuntime) &&
                (args.ColumnID == ColumnIds.LifecycleNum || args.ColumnID == ColumnIds.QueueNum))
            {
                InputDefinition input;
                if (args.ColumnID == ColumnIds.LifecycleNum)
                {
                    input = Utilities.CreateLifeCycleInputDefinition(session);
                }
                else
                {
                    input = Utilities.CreateQueueInputDefinition(session);
                }
                column = new QueryColumnImpl(input.DataType.NativeDataTypeCode(), args.ColumnID, input.Caption, input);
            }
            else if (args.ColumnID.StartsWith(KeywordColumnIdPrefix))
            {
                // Keyword column IDs are "keyword" followed by the keyword type number, so
                // "keyword105" gives 105. A suffix that isn't numeric makes Convert.ToInt64 throw,
                // and a number with no keyword type returns false.
                var id = Convert.ToInt64(args.ColumnID.Substring(KeywordColumnIdPrefix.Length));
                var kt = KeywordType.FromID(args.ReportingDataSource, id);
                if (kt == null)
                {
                    return false;
                }
                column = new QueryColumnImpl(
                    ReportDataTypeCodeService.GetReportDataTypeCode(kt.DataType, false),
                    args.ColumnID, kt.NameLocalized);
            }
            else if (_columnInfoHandler.TryGetColumn(args.ColumnID, out var columnInfo))
            {
                column = columnInfo.QueryColumn;
            }
            else
            {
                return false;
            }

            var fieldsConfig = new CustomFieldXmlConfig(args.Configuration.GetXmlDocument());
            if (args.ColumnMode == DataProviderColumnMode.Parameterized)
            {
                // Keyword fields are stored in the XML under the bare number, so the prefix is
                // stripped before filtering, and only an input whose ID equals the full column ID
                // is kept. For "lcnum" in run-time mode the first branch built the column; no
                // input matches here, so that column stays.
                var columnId = args.ColumnID.StartsWith(KeywordColumnIdPrefix)
                    ? args.ColumnID.Substring(KeywordColumnIdPrefix.Length)
                    : args.ColumnID;
                var sesh = session.SafelyCastToSession();
                var input = CreateInputDefinitions(sesh, args.Configuration, true, columnId).FirstOrDefault(
                    def => def.ID == args.ColumnID);
                if (input != null)
                {
                    // For keyword columns the caption is refreshed from the keyword type; fixed
                    // columns get a null display name in the parameterized copy. The data type
                    // code is carried over from the column found above.
                    string displayName = null;
                    if (args.ColumnID.StartsWith(KeywordColumnIdPrefix))
                    {
                        displayName = KeywordType.FromID(sesh.DataSourceName, Convert.ToInt64(columnId))?.NameLocalized;
                    }
                    column = new QueryColumnImpl(column.ReportDataTypeCode, args.ColumnID, displayName, input);
                }
            }
            // Returns false only when the chosen branch left no column object.
            return column != null;
        }

        /// <summary>
        /// Get all possible display output columns whether configured in the current configuration or not.
        /// Depends on GetColumn for having ColumnInfo for each display column.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="config">Data provider configuration</param>
        /// <returns>Enumerable of all possible display columns</returns>
        public override IEnumerable<QueryColumn> GetAllDisplayColumns(ISession session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);
            return UtilityMethods.GetDisplayColumns(new CustomFieldXmlConfig(config.Configuration.GetXmlDocument()),
                _columnInfoHandler);
        }

        /// <summary>
        /// Execute the query and return a count of records.
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="args">Query parameters</param>
        /// <returns>Count of records in result</returns>
        protected override long ExecuteQueryCountImpl(ISession session, ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);

            // Counts are taken per grouped query with ExecuteCount and summed, without the
            // duplicate-row removal that GenerateResults applies. An empty queue selection yields
            // no queries and a count of 0.
            long count = 0;
            var cSession = session.SafelyCastToSession();
            foreach (var query in CreateInboxQueries(cSession, args))
            {
                count += query.ExecuteCount();
            }
            return count;
        }

        /// <summary>
        /// Generate the result enumerable by executing the query
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="args">Query execution parameters</param>
        /// <returns>Query result</returns>
        protected override IEnumerable<IRDDataRow> GenerateExecuteResults(ISession session, ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);
            // Execution and preview share one path, so preview rows are produced exactly as
            // execution rows are.
            return GenerateResults(session, args);
        }

        /// <summary>
        /// Generate the result enumerable by executing preview query
        /// </summary>
        /// <param name="session">User session</param>
        /// <param name="args">Query execution parameters</param>
        /// <returns>Query result</returns>
        protected override IEnumerable<IRDDataRow> GeneratePreviewResults(ISession session, ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);
            return GenerateResults(session, args);
        }

        /// <summary>
        /// Lazy iterator: nothing is queried until the caller enumerates. Each grouped query is
        /// executed and collected into a per-item dictionary before any of its rows are yielded.
        /// Rows from different queries are never merged, even for the same work item ID.
        /// </summary>
        private IEnumerable<IRDDataRow> GenerateResults(ISession session, ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);
            var userSession = session.SafelyCastToSession();
            foreach (var query in CreateInboxQueries(userSession, args))
            {
                var allRows = GenerateResultsAndRemovePossibleNullValueDuplicates(query, userSession, args);

                foreach (var workItemID in allRows.Keys)
                {
                    foreach (var dataRow in allRows[workItemID])
                    {
                        yield return dataRow;
                    }
                }
            }
        }

        /// <summary>
        /// Executes one query and keeps, per work item ID, either every row carrying a non-blank
        /// keyword value or a single row when none does. Trace for item 7 producing rows blank,
        /// "A", "B": the blank row is stored; "A" finds one stored blank row, clears it and is
        /// added; "B" is appended, giving ["A","B"]. If the order is "A" then blank, the later
        /// blank row is dropped because an entry already exists.
        /// </summary>
        private Dictionary<long, List<IRDDataRow>> GenerateResultsAndRemovePossibleNullValueDuplicates(IWorkItemQueryImpl query, Session userSession,
            ExecuteQueryParams args)
        {
            var results = query.Execute();

            // Both maps hold the DisplayIndex of each display item, so GetDataRow can fetch values
            // with ElementAt. Dictionary.Add throws if the same attribute or keyword type appears
            // twice among the result's display items.
            var attributeMap = new Dictionary<DisplayItemAttribute, int>(); // map of specific item types
            var keywordMap = new Dictionary<long, int>(); // map of keyword keytypenums

            if (results.DisplayItems != null)
            {
                foreach (var itemInfo in results.DisplayItems)
                {
                    // Each result display item wraps a core QueryDisplayItem. Display tokens are
                    // keyed by attribute and Keyword tokens by keyword type ID, and other token
                    // types are ignored.
                    var di = (Meldanix.Core.QueryDisplayItem)itemInfo.CoreObject;
                    if (di.Type == Meldanix.Core.DisplayItemTokenType.Display)
                    {
                        attributeMap.Add(di.TokenValue, (int)di.DisplayIndex);
                    }
                    else if (di.Type == Meldanix.Core.DisplayItemTokenType.Keyword)
                    {
                        keywordMap.Add(di.KeywordType.ID, (int)di.DisplayIndex);
                    }
                }
            }

            // The assignee name is worked out once per query from its strategy settings and reused
            // for every row as the fallback value of the assigned-to column.
            var loadBalanceUserName = GetLoadBalanceUserName(userSession, query.Strategy);

            // The result may itself be an enumerator or only an enumerable; either way it is
            // walked once with MoveNext.
            IEnumerator<IWorkItem> enumerator = results as IEnumerator<IWorkItem> ?? ((IEnumerable<IWorkItem>)results).GetEnumerator();
            var allDataRows = new Dictionary<long, List<IRDDataRow>>();
            while (enumerator.MoveNext())
            {
                var content = enumerator.Current;
                var dataRow = GetDataRow(userSession, loadBalanceUserName, args, content, attributeMap, keywordMap);

                
                if (RowHasNonBlankKeywords(dataRow, content, userSession, keywordMap))
                {
                    // Clearing happens only when exactly one blank row is stored, which is the
                    // single placeholder kept by the branch below. Once a non-blank row is stored,
                    // the list only grows.
                    if (allDataRows.ContainsKey(content.ID)
                        && allDataRows[content.ID].Count() == 1
                        && !RowHasNonBlankKeywords(allDataRows[content.ID].First(), content, userSession, keywordMap))
                    {
                        allDataRows[content.ID].Clear();
                    }

                    if (!allDataRows.ContainsKey(content.ID))
                    {
                        allDataRows.Add(content.ID, new List<IRDDataRow>());
                    }
                    allDataRows[content.ID].Add(dataRow);
                }
                else if (!allDataRows.ContainsKey(content.ID))
                {
                    allDataRows.Add(content.ID, new List<IRDDataRow>());
                    allDataRows[content.ID].Add(dataRow);
                }
            }
            return allDataRows;
        }

        /// <summary>
        /// Returns true as soon as any column outside the fixed ColumnIds set has a non-empty
        /// string value; the local flag turns true only for such a value. A row with only fixed
        /// columns, or only empty keyword values, returns false.
        /// </summary>
        private bool RowHasNonBlankKeywords(IRDDataRow row, IWorkItem content, Session session, Dictionary<long, int> keywordMap)
        {
            bool allColumnsAreKeywordsAndBlank = false;
            foreach (var column in row.Columns)
            {
                switch(column.Name)
                {
                    case ColumnIds.ClassId:
                    case ColumnIds.ContentNum:
                    case ColumnIds.ContentName:
                    case ColumnIds.ContentTypeID:
                    case ColumnIds.QueueName:
                    case ColumnIds.QueueNum:
                    case ColumnIds.LifecycleName:
                    case ColumnIds.LifecycleNum:
                    case ColumnIds.EntryTime:
                    case ColumnIds.DocumentDate:
                    case ColumnIds.DocumentTypeName:
                    case ColumnIds.AssignedTo:
                        break;
                    default:
                        // Values are compared through ToString, so a keyword value whose string
                        // form is empty counts as blank.
                        if (row[column.Name].ToString().IsNotNullOrEmpty())
                        {
                            allColumnsAreKeywordsAndBlank = true;
                        }
                        break;
                }
                if (allColumnsAreKeywordsAndBlank)
                {
                    return true;
                }
            }
            return allColumnsAreKeywordsAndBlank;
        }

        /// <summary>
        /// Lazy iterator: queues are resolved and the list type worked out only when enumeration
        /// starts, so a DataProviderConfigurationError from GetQueueQueryListType surfaces during
        /// execution. Queues are grouped by work item type, load-balance member type and the
        /// unity-lifecycle flag. Each group becomes one query over its queue IDs.
        /// </summary>
        private IEnumerable<IWorkItemQueryImpl> CreateInboxQueries(Session session, ExecuteQueryParams args)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);
            var queues = GetParameterQueues(session.DataSourceName, args);
            // No resolvable queues means no queries at all, so results are empty and the count is
            // 0.
            if (queues.Count == 0) yield break;
            long assigneeID;
            var queueListType = GetQueueQueryListType(args, queues, out assigneeID);
            // Built at most once and shared by every document-type group, since it depends on the
            // whole queue list and the query arguments rather than on the group.
            DocumentQuery docQueryFilter = null;
            var fieldsConfig = new CustomFieldXmlConfig(args.Configuration.GetXmlDocument());
            // AddAssignedTo is set only when the assigned-to column is among the requested display
            // columns, and GetLoadBalanceUserName returns an empty name without it. Security
            // override generation is off for every group.
            var options = new QueueQuerySettings
            {
                ListType = queueListType,
                AssigneeID = assigneeID,
                AddAssignedTo = args.DisplayColumns.Any(col => col.ColumnID == ColumnIds.AssignedTo),
                GenerateSecurityOverrides = false
            };
            var groupedQueues = queues.GroupBy(q => new { q.WorkItemType, q.LoadBalanceMemberType, q.IsUnityLifeCycle });
            foreach (var queueGroup in groupedQueues)
            {
                // The group's first queue stands for the whole group: its work item type picks the
                // query kind, and it creates the strategy for all the group's queue IDs. Document
                // and Any queues go through a DocumentWorkItemQuery with the shared filter and the
                // security-keyword setting; other types let the strategy build its own query.
                var q = queueGroup.First();
                if (q.WorkItemType == WorkItemType.Document ||
                    q.WorkItemType == WorkItemType.Any)
                {
                    docQueryFilter = docQueryFilter ?? CreateDocumentQueryFilter(session, args, queues);
                    var queueQueryStrategy = (QueueQueryStrategy)q.CreateQueueQueryStrategy(
                            session,
                            options,
                            queueGroup.Select(queue => queue.ID));
                    queueQueryStrategy.RespectSecurityKeywords = ConfigurationPropertyBagService.Get<bool>(args.Configuration, ConfigPropName.RespectSecurityKeywords);

                    yield return new DocumentWorkItemQuery(
                        session,
                        queueQueryStrategy,
                        docQueryFilter);
                }
                else
                {
                    // queue is for a specific workflow type
                    var queueQueryStrategy = q.CreateQueueQueryStrategy(
                            session,
                            options,
                            queueGroup.Select(queue => queue.ID));
                    yield return (IWorkItemQueryImpl)queueQueryStrategy.CreateWorkItemQuery(session);
                }
            }
        }

        /// <summary>
        /// Names the member that rows are load-balanced to, used when a row lacks its own
        /// assigned-to display item. Current and CurrentDefault use the session user, ForUser the
        /// resolved assignee, and ForGroup the assignee as a group. Other list types, an ID of 0,
        /// or an ID missing from the cache give an empty string.
        /// </summary>
        private string GetLoadBalanceUserName(ISession session, IQueueQueryStrategy queueQueryStrategy)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queueQueryStrategy);
            // A null strategy makes the lifted negation null, which ?? turns into true, so a null
            // strategy and AddAssignedTo off both return an empty string.
            if (!queueQueryStrategy?.Settings.AddAssignedTo ?? true)
            {
                return string.Empty;
            }

            long loadBalanceUserId = 0;
            long loadBalanceGroupId = 0;

            switch (queueQueryStrategy.Settings.ListType)
            {
                case QueueQueryListType.Current:
                case QueueQueryListType.CurrentDefault:
                    loadBalanceUserId = session.UserID;
                    break;
                case QueueQueryListType.ForUser:
                    loadBalanceUserId = queueQueryStrategy.Settings.AssigneeID;
                    break;
                case QueueQueryListType.ForGroup:
                    loadBalanceGroupId = queueQueryStrategy.Settings.AssigneeID;
                    break;
            }

            if (loadBalanceUserId != 0)
            {
                var ui = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(loadBalanceUserId);
                if (ui != null)
                {
                    return ui.DisplayName;
                }
            }
            else if (loadBalanceGroupId != 0)
            {
                var ugi = CachedUserGroupInfoProvider.GetCachedUserInfoGroups(session.DataSourceName).Find(loadBalanceGroupId);
                if (ugi != null)
                {
                    return ugi.Name;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Fills a new row column by column, reading each value from the work item, from its queue,
        /// or from its display items at the indexes recorded in the attribute and keyword maps. A
        /// column whose source value can't be found is left unset.
        /// </summary>
        private IRDDataRow GetDataRow(Session session, string loadBalanceUserName, ExecuteQueryParams args, IWorkItem content,
            Dictionary<DisplayItemAttribute, int> attributeMap, Dictionary<long, int> keywordMap)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(loadBalanceUserName);
            Guard.DoNotVerify(args);
            Guard.DoNotVerify(content);
            Guard.DoNotVerify(attributeMap);
            Guard.DoNotVerify(keywordMap);
            IRDDataRow dataRow = NewDataRow(session, args);
            // The queue is looked up by the first queue or lifecycle column and reused by the
            // others in the same row. If the lookup fails, queue stays null and the next such
            // column tries again.
            IQueue queue = null;
            foreach (var column in dataRow.Columns)
            {
                switch (column.Name)
                {
                    case ColumnIds.ClassId:
                        dataRow.TrySetColumnValue<long>(column.Name, content.ClassID);
                        break;
                    case ColumnIds.ContentNum:
                        dataRow.TrySetColumnValue<long>(column.Name, content.ID);
                        break;
                    case ColumnIds.ContentName:
                        dataRow.TrySetColumnValue<string>(column.Name, content.NameLocalized);
                        break;
                    case ColumnIds.ContentTypeID:
                        dataRow.TrySetColumnValue<long>(column.Name, content.ItemTypeID);
                        break;
                    case ColumnIds.QueueName:
                        if (queue == null && !TryGetWorkItemQueueValue(args.ReportingDataSource, content, attributeMap, out queue))
                        {
                            break;
                        }
                        dataRow.TrySetColumnValue<string>(column.Name, queue.NameLocalized);
                        break;
                    case ColumnIds.QueueNum:
                        if (queue == null && !TryGetWorkItemQueueValue(args.ReportingDataSource, content, attributeMap, out queue))
                        {
                            break;
                        }
                        dataRow.TrySetColumnValue<long>(column.Name, queue.ID);
                        break;
                    case ColumnIds.LifecycleName:
                        if (queue == null && !TryGetWorkItemQueueValue(args.ReportingDataSource, content, attributeMap, out queue))
                        {
                            break;
                        }
                        dataRow.TrySetColumnValue<string>(column.Name, queue.LifeCycle.NameLocalized);
                        break;
                    case ColumnIds.LifecycleNum:
                        if (queue == null && !TryGetWorkItemQueueValue(args.ReportingDataSource, content, attributeMap, out queue))
                        {
                            break;
                        }
                        dataRow.TrySetColumnValue<long>(column.Name, queue.LifeCycleID);
                        break;
                    case ColumnIds.EntryTime:
                        if (!TryGetWorkItemEntryTimeValue(content, attributeMap, out var entryTime))
                        {
                            break;
                        }
                        dataRow.TrySetColumnValue<DateTime>(column.Name, entryTime);
                        break;
                    case ColumnIds.DocumentDate:
                        // Document date and type are copied as the display item's string value,
                        // found at the DisplayIndex recorded for the attribute; without that
                        // display item the column stays empty.
                        if (!attributeMap.TryGetValue(DisplayItemAttribute.DocumentDate, out var docDateAttributeIndex))
                        {
                            break;
                        }
                        var docDateItem = content.DisplayItems.ElementAt(docDateAttributeIndex);
                        dataRow.TrySetColumnValue<string>(column.Name, docDateItem.Value);
                        break;
                    case ColumnIds.DocumentTypeName:
                        if (!attributeMap.TryGetValue(DisplayItemAttribute.DocumentType, out var docTypeAttributeIndex))
                        {
                            break;
                        }
                        var docTypeNameItem = content.DisplayItems.ElementAt(docTypeAttributeIndex);
                        dataRow.TrySetColumnValue<string>(column.Name, docTypeNameItem.Value);
                        break;
                    case ColumnIds.AssignedTo:
                        // The item's own assigned-to display item wins. The load-balance name is
                        // only the fallback, and an empty name leaves the column unset.
                        if (attributeMap.TryGetValue(DisplayItemAttribute.ItemAssignedTo,
                            out var assignedToAttributeIndex))
                        {
                            var assignedToItem = content.DisplayItems.ElementAt(assignedToAttributeIndex);
                            dataRow.TrySetColumnValue<string>(column.Name, assignedToItem.Value);
                        }
                        else
                        {
                            if (loadBalanceUserName.IsNotNullOrEmpty())
                            {
                                dataRow.TrySetColumnValue<string>(column.Name, loadBalanceUserName);
                            }
                        }
                        break;
                    default:
                        // Any other column is treated as a keyword column, so "keyword42" gives
                        // 42, and a value is set only when that keyword type has a display item in
                        // this result. The default currency format is fetched per keyword column
                        // and handed to the keyword value setter.
                        if (long.TryParse(column.Name.Substring(KeywordColumnIdPrefix.Length), out var keywordKeytypenum)
                            && keywordMap.TryGetValue(keywordKeytypenum, out var keywordAttributeIndex))
                        {
                            var cc = CurrencyFormatUtility.GetDefault();
                            Meldanix.Core.DocumentDisplayItem keywordItem = (Meldanix.Core.DocumentDisplayItem)content.DisplayItems.ElementAt(keywordAttributeIndex);
                            DocumentQueryHelper.SetKeywordColumnValue(dataRow, session, keywordKeytypenum, cc, keywordItem);
                        }

                        break;
                }
            }
            return dataRow;
        }

        /// <summary>
        /// Finds the item's queue from the LifeCycle display item, else the Queue display item,
        /// parsing its value as a queue ID. If that yields no queue, it falls back to the item's
        /// "QueueNum" field and then "STATENUM". The second field is tried only when "QueueNum"
        /// doesn't parse, not when it parses but names no queue.
        /// </summary>
        private static bool TryGetWorkItemQueueValue(string dataSource, IWorkItem content, Dictionary<DisplayItemAttribute, int> attributeMap, out IQueue queue)
        {
            Guard.DoNotVerify(dataSource);
            Guard.DoNotVerify(content);
            Guard.DoNotVerify(attributeMap);
            queue = null;
            var queueProvider = ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>();
            if (attributeMap.TryGetValue(DisplayItemAttribute.LifeCycle, out var attributeIndex)
                || attributeMap.TryGetValue(DisplayItemAttribute.Queue, out attributeIndex))
            {
                var queueItem = content.DisplayItems.ElementAt(attributeIndex);
                if (long.TryParse(queueItem.Value, out var queueId))
                {
                    queue = queueProvider.GetQueue(dataSource, queueId);
                }
            }

            if (queue == null)
            {
                if (long.TryParse(Convert.ToString(content["QueueNum"]), out var queueId))
                {
                    queue = queueProvider.GetQueue(dataSource, queueId);
                }
                else if (long.TryParse(Convert.ToString(content["STATENUM"]), out queueId))
                {
                    queue = queueProvider.GetQueue(dataSource, queueId);
                }
            }
            return queue != null;
        }

        private static bool TryGetWorkItemEntryTimeValue(IWorkItem content, Dictionary<DisplayItemAttribute, int> attributeMap,
            out DateTime entryTime)
        {
            Guard.DoNotVerify(content);
            Guard.DoNotVerify(attributeMap);
            // The EntryTime display item is preferred. DateTime.TryParse uses the current culture,
            // so the text must be in a form that culture accepts.
            if (attributeMap.TryGetValue(DisplayItemAttribute.EntryTime, out var attributeIndex)
                && DateTime.TryParse(content.DisplayItems.ElementAt(attributeIndex).Value, out entryTime))
            {
                return true;
            }
            // Doc queue items are lower cased but workflow queue items are upper cased.
            // Check both
            if (DateTime.TryParse(Convert.ToString(content["EntryDate"]), out entryTime))
            {
                return true;
            }
            if (DateTime.TryParse(Convert.ToString(content["ENTRYDATE"]), out entryTime))
            {
                return true;
            }
            // Failure yields DateTime.MinValue and false, and GetDataRow then leaves the
            // entry-time column unset.
            entryTime = DateTime.MinValue;
            return false;
        }

        /// <summary>
        /// Builds the filter shared by all document queries. It holds keyword conditions and
        /// document types from the parameters, the document-date range when a date field is
        /// configured, and the display attributes the rows need. Sorting is off, and the query is
        /// built while document-query security checks are overridden for the session; the override
        /// ends when the using block exits.
        /// </summary>
        private static DocumentQuery CreateDocumentQueryFilter(Session session, ExecuteQueryParams args,
            ICoreObjectList<IQueue> queues)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(args);
            Guard.DoNotVerify(queues);
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                var docQuery = new DocumentQuery(session)
                {
                    AllowSort = false,
                    AllowDefaultSort = false
                };
                var fieldsConfig = new CustomFieldXmlConfig(args.Configuration.GetXmlDocument());
                // Passing args means document types come from the run-time parameters whenever any
                // document-type parameter is present.
                var parameterDocTypes = GetParameterDocTypes(session.DataSourceName, fieldsConfig, args);
                DocumentQueryHelper.AddKeywordsToQuery(session, docQuery, args, fieldsConfig, parameterDocTypes);
                if (fieldsConfig.TryGetField(ColumnIds.DocumentDate, FieldSource.Workflow, out var dateField))
                {
                    DocumentQueryHelper.AddDateRangeToDocumentQuery(dateField, docQuery, args, fieldsConfig.Converted);
                }
                // Adds one display attribute per distinct workflow column kind, as listed by
                // GetQueryEngineDisplayItemAttributes.
                foreach (var attribute in GetQueryEngineDisplayItemAttributes(fieldsConfig))
                {
                    docQuery.AddDisplayAttribute(attribute);
                }
                return docQuery;
            }
        }

        /// <summary>
        /// Maps the load-balancing settings to a queue list type and, for the Specific case only,
        /// an assignee ID. Every other path leaves assigneeID at 0.
        /// </summary>
        private static QueueQueryListType GetQueueQueryListType(ExecuteQueryParams args,
            ICoreObjectList<IQueue> queues, out long assigneeID)
        {
            Guard.DoNotVerify(args);
            Guard.DoNotVerify(queues);
            var configService = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
            assigneeID = 0;
            if (configService.Get<bool>(args.Configuration, ConfigPropName.RespectLoadBalancing))
            {
                // The type is read back as a string and converted with Convert.ToInt64. A value
                // outside 1 to 3 matches no case and falls through to the non-load-balanced User
                // result.
                LoadBalanceType loadBalanceType = (LoadBalanceType)Convert.ToInt64(configService.Get<string>(args.Configuration,
                    ConfigPropName.LoadBalancingType));
                switch (loadBalanceType)
                {
                    // current user
                    case LoadBalanceType.Current:
                        return QueueQueryListType.Current;
                    // unassigned work
                    case LoadBalanceType.UnAssigned:
                        return QueueQueryListType.UserAndGroups;
                    case LoadBalanceType.Specific:
                        // specific member
                        // NOTE: specific may or may not use the parameters values from the dynamic parameters depending
                        // on the checkbox, but either way lets do this here to make things simple.
                        assigneeID = configService.Get<long>(args.Configuration, ConfigPropName.SpecificLoadBalanceMember);
                        // When the member is a parameter, the first dynamic parameter with ID
                        // "specific" replaces the configured member; without such a parameter the
                        // configured SpecificLoadBalanceMember is kept.
                        if (configService.Get<bool>(args.Configuration, ConfigPropName.SpecificLoadBalanceMemberIsParameter))
                        {
                            var dynamicParm = args.DynamicParameters.FirstOrDefault(
                                parm => parm.ID == "specific");
                            if (dynamicParm != null)
                            {
                                assigneeID = Convert.ToInt64(dynamicParm.Value);
                            }
                        }

                        // The queue member types must agree with the configured member type. All
                        // UserGroup queues require UserGroup and give ForGroup, all Role queues
                        // require Role and give ForRole, and a mix of Works, UserGroup and Role
                        // requires Works and gives ForUser. A mismatch throws
                        // DataProviderConfigurationError, so two Role queues configured as
                        // UserGroup throw; a queue with any other member type leaves User.
                        var queuesCount = queues.Count;
                        var worksCount = queues.Where(queue => queue.LoadBalanceMemberType == LoadBalanceMemberType.Works).Count();
                        var userGroupCount = queues.Where(queue => queue.LoadBalanceMemberType == LoadBalanceMemberType.UserGroup).Count();
                        var roleCount = queues.Where(queue => queue.LoadBalanceMemberType == LoadBalanceMemberType.Role).Count();
                        QueueQueryListType queryListType = QueueQueryListType.User;
                        // specific group
                        if (userGroupCount == queuesCount)
                        {
                            if (configService.Get<long>(args.Configuration,
                                ConfigPropName.SpecificLoadBalanceMemberType) !=
                                (long)LoadBalanceMemberType.UserGroup)
                            {
                                throw new DataProviderConfigurationError(
                                    Strings.GetString("STR_RC_RS_WF_WORKFLOW_QUEUES_NOT_LOAD_BALANCE_BY_USERGROUP"),
                                    args.DataProvider);
                            }
                            queryListType = QueueQueryListType.ForGroup;
                        }
                        // specific role
                        else if (roleCount == queuesCount)
                        {
                            if (configService.Get<long>(args.Configuration,
                                ConfigPropName.SpecificLoadBalanceMemberType) !=
                                (long)LoadBalanceMemberType.Role)
                            {
                                throw new DataProviderConfigurationError(
                                    Strings.GetString("STR_RC_RS_WF_WORKFLOW_QUEUES_NOT_LOAD_BALANCE_BY_ROLE"),
                                    args.DataProvider);
                            }
                            queryListType = QueueQueryListType.ForRole;
                        }
                        // specific user
                        else if (worksCount + userGroupCount + roleCount == queuesCount)
                        {
                            if (configService.Get<long>(args.Configuration,
                                ConfigPropName.SpecificLoadBalanceMemberType) !=
                                (long)LoadBalanceMemberType.Works)
                            {
                                throw new DataProviderConfigurationError(
                                    Strings.GetString("STR_RC_RS_WF_WORKFLOW_QUEUES_NOT_LOAD_BALANCED"),
                                    args.DataProvider);
                            }
                            queryListType = QueueQueryListType.ForUser;
                        }
                        return queryListType;
                }
            }
            return QueueQueryListType.User; // not load balanced so use current user
        }

        /// <summary>
        /// Returns the document types that restrict the document query. If the arguments carry any
        /// document-type parameter, only non-null, non-zero values that resolve are used, and the
        /// list can end up empty. Otherwise a stored default is used only when the XML is marked
        /// converted and the default is a non-zero number. Without a RunTimeOnly or UserSelected
        /// document-type field the list is empty.
        /// </summary>
        private static List<DocumentType> GetParameterDocTypes(string dataSource, CustomFieldXmlConfig xmlConfig, ExecuteQueryParams args = null)
        {
            Guard.DoNotVerify(dataSource);
            Guard.DoNotVerify(xmlConfig);
            Guard.DoNotVerify(args);

            var docTypes = new List<DocumentType>();
            if (xmlConfig.TryGetField(ColumnIds.DocumentTypeName, FieldSource.Workflow, out var field))
            {
                if (field.ParameterType == ParameterType.RunTimeOnly ||
                    field.ParameterType == ParameterType.UserSelected)
                {
                    if (args != null && args.DynamicParameters.Any(parm => parm.ID == ColumnIds.DocumentTypeName))
                    {
                        foreach (var parameter in args.DynamicParameters.Where(parm => parm.ID == ColumnIds.DocumentTypeName).Where(parm => parm.Value != null))
                        {
                            // The cast is an unboxing conversion, so each parameter value must be
                            // a boxed long; 0 is the "All" value offered by
                            // CreateDocumentTypeInputDefinition.
                            if ((long)parameter.Value != 0)
                            {
                                var docType = DocumentType.FromID(dataSource, (long)parameter.Value);
                                if (docType != null)
                                {
                                    docTypes.Add(docType);
                                }
                            }
                        }
                        return docTypes;
                    }
                    // use default values (e.g. run-time only but none set, or user selected)
                    if (xmlConfig.Converted && field.DefaultValue != null
                        && Convert.ToString(field.DefaultValue).IsNotNullOrEmpty()
                        && Convert.ToInt64(field.DefaultValue) != 0)
                    {
                        var docType = DocumentType.FromID(dataSource, Convert.ToInt64(field.DefaultValue));
                        if (docType != null)
                        {
                            docTypes.Add(docType);
                        }
                    }
                }
            }

            return docTypes;
        }

        /// <summary>
        /// Under run-time selection the queue IDs come from every dynamic parameter with the
        /// queue-number ID; otherwise they come from the stored QueueIDs strings. Each must convert
        /// to a long. IDs that don't resolve are dropped, so a list of only deleted queues gives an
        /// empty result and no queries.
        /// </summary>
        private static ICoreObjectList<IQueue> GetParameterQueues(string dataSource, ExecuteQueryParams args)
        {
            Guard.DoNotVerify(dataSource);
            Guard.DoNotVerify(args);
            var queueProvider = ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>();
            var configService = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
            var queues = new CoreObjectList<IQueue>();
            
            IEnumerable<long> queueIds;
            if (configService.Get<bool>(args.Configuration, ConfigPropName.SelectLcItemsAtRuntime))
            {
                queueIds = args.DynamicParameters.Where(p => p.ID == ColumnIds.QueueNum).Select(p => Convert.ToInt64(p.Value));
            }
            else
            {
                queueIds = configService.GetList<string>(args.Configuration, ConfigPropName.QueueIDs).Select(id => Convert.ToInt64(id));
            }

            foreach (var id in queueIds)
            {
                var queue = queueProvider.GetQueue(dataSource, id);
                if (queue != null)
                {
                    queues.Add(queue);
                }
            }

            return queues;
        }

        /// <summary>
        /// Keyword types are offered only when AllowDisplayDocumentKeywords finds a Document or Any
        /// queue among the configured queues, and the type with ID 0 is always left out. The fixed
        /// workflow columns follow in every case, with the "&gt;&gt; " prefix and 0 as their extra
        /// value.
        /// </summary>
        private ElementList GetAvailableKeywordsForConfiguration(Session session, DataProviderConfiguration config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);
            var fields = new ElementList("Fields");
            if (AllowDisplayDocumentKeywords(session, config.Configuration))
            {
                foreach (KeywordType keyword in KeywordType.GetKeywordTypes(session.DataSourceName))
                {
                    if (keyword.ID != 0)
                    {
                        fields.Add(DocumentQueryHelper.ToFieldConfigurationElement(keyword));
                    }
                }
            }

            foreach (var col in _columnInfoHandler)
            {
                fields.Add(DocumentQueryHelper.ToFieldConfigurationElement(
                    col.ColumnID, col.DisplayName, ">> ", col.FieldSource, col.InputDataType, 0L, col.AllowToBeParameter));
            }

            return fields;
        }

        /// <summary>
        /// Emits display attributes in field order. The four lifecycle and queue columns share the
        /// LifeCycle attribute, so only the first of them yields it: fields lcnum, statename and
        /// entrytime give LifeCycle, then EntryTime. Workflow columns without a case here add
        /// nothing.
        /// </summary>
        private static IEnumerable<DisplayItemAttribute> GetQueryEngineDisplayItemAttributes(CustomFieldXmlConfig xmlConfig)
        {
            Guard.DoNotVerify(xmlConfig);
            bool seenWorkflowQueueID = false;
            foreach (var field in xmlConfig.Where(f => f.Source == FieldSource.Workflow))
            {
                switch (field.ID)
                {
                    case ColumnIds.LifecycleNum:
                    case ColumnIds.LifecycleName:
                    case ColumnIds.QueueNum:
                    case ColumnIds.QueueName:
                        if (seenWorkflowQueueID)
                        {
                            break;
                        }
                        seenWorkflowQueueID = true;
                        yield return DisplayItemAttribute.LifeCycle;
                        break;
                    case ColumnIds.EntryTime:
                        yield return DisplayItemAttribute.EntryTime;
                        break;
                    case ColumnIds.DocumentDate:
                        yield return DisplayItemAttribute.DocumentDate;
                        break;
                    case ColumnIds.DocumentTypeName:
                        yield return DisplayItemAttribute.DocumentType;
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Merges the optional extra queues with the stored queues that still resolve, and reports
        /// whether any is a Document or Any queue; no queues at all gives false. The stored
        /// QueueIDs list is read whatever the run-time selection setting is.
        /// </summary>
        private static bool AllowDisplayDocumentKeywords(Session session, IConfigurationPropertyBag config,
            IEnumerable<IQueue> additionalQueues = null)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(config);
            Guard.DoNotVerify(additionalQueues);
            var queueProvider = ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>();
            var configService = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
            var queues = new HashSet<IQueue>();
            if (additionalQueues != null)
            {
                queues.AddRange(additionalQueues);
            }

            // A null list from the service is tolerated; each stored ID must still convert to a
            // long.
            var queueIds = configService.GetList<string>(config, ConfigPropName.QueueIDs);
            if (queueIds != null)
            {
                queues.AddRange(queueIds.Select(str => new { str, q = queueProvider.GetQueue(session.DataSourceName, Convert.ToInt64(str)) })
                    .Where(b => b.q != null).Select(b => b.q));
            }

            if (queues.Count == 0)
            {
                return false;
            }
            return queues.Where(q => q.WorkItemType == WorkItemType.Document || q.WorkItemType == WorkItemType.Any).Any();
        }

        /// <summary>
        /// Lists the external objects the configuration refers to: each keyword field's ID as a
        /// keyword type number and, unless queues are picked at run time, each stored queue ID as a
        /// queue number. GetUpdatedConfiguration handles modifiers for these same two tables.
        /// </summary>
        IEnumerable<ObjectIdentifier> ISupportConfigurationImportExport.GetIdentifiersFromConfiguration(DataProviderConfiguration dpConfig)
        {
            Guard.DoNotVerify(dpConfig);
            var config = new CustomFieldXmlConfig(dpConfig.Configuration.GetXmlDocument());
            foreach (var field in config.Where(f => f.Source == FieldSource.Keyword))
            {
                yield return new ObjectIdentifier("keytypetable", (string)FenteLor.keytypetable.Columns.KEYTYPENUM, field.ID);
            }
            if (!ConfigurationPropertyBagService.Get<bool>(dpConfig.Configuration, ConfigPropName.SelectLcItemsAtRuntime))
            {
                foreach (var queueId in ConfigurationPropertyBagService.GetList<string>(dpConfig.Configuration, ConfigPropName.QueueIDs))
                {
                    yield return new ObjectIdentifier("lcstate", (string)FenteLor.lcstate.Columns.STATENUM, queueId);
                }
            }
        }

        /// <summary>
        /// Produces a remapped copy of the configuration after import. It works on a copied
        /// property bag so dpConfig itself is unchanged, and it reports whether any queue or
        /// keyword ID changed.
        /// </summary>
        bool ISupportConfigurationImportExport.GetUpdatedConfiguration(ISession session, DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList, out DataProviderConfigurationEx config)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(dpConfig);
            Guard.DoNotVerify(modifiedObjectList);
            var modified = false;
            var propBag = ConfigurationPropertyBagProvider.CreateConfigurationPropertyBag();
            dpConfig.Configuration.CopyTo(propBag);
            HashSet<string> queueIds = new HashSet<string>();
            if (!ConfigurationPropertyBagService.Get<bool>(propBag, ConfigPropName.SelectLcItemsAtRuntime))
            {
                // Under run-time selection queueIds stays empty, so no queue modifier matches and
                // the QueueIDs list written back is empty.
                queueIds.AddRange(ConfigurationPropertyBagService.GetList<string>(propBag, ConfigPropName.QueueIDs));
            }
            var fieldsConfig = new CustomFieldXmlConfig(propBag.GetXmlDocument());
            var columns = new Dictionary<string, IDataProviderDisplayColumn>();
            var columns2 = new Dictionary<string, IDataProviderDisplayColumn>();
            columns.AddRange(dpConfig.DisplayColumns.Select(col => new KeyValuePair<string, IDataProviderDisplayColumn>(col.ColumnID, col)));
            var newQueueIds = new List<string>();
            // Worked example: stored queues "5" and "9" with a modifier from 5 to 12 give
            // newQueueIds ["12"], and the untouched "9" is appended afterwards, giving ["12","9"].
            // A modifier for a queue ID that isn't stored is ignored, and the HashSet writes a
            // duplicate stored ID only once.
            foreach (var modified1 in modifiedObjectList)
            {
                if (modified1.TableName == "lcstate"
                    && modified1.ColumnName == (string)FenteLor.lcstate.Columns.STATENUM)
                {
                    if (queueIds.Remove(modified1.ColumnValue))
                    {
                        newQueueIds.Add(modified1.UpdatedColumnValue);
                        modified = true;
                    }
                }
                else if (modified1.TableName == "keytypetable"
                    && modified1.ColumnName == (string)FenteLor.keytypetable.Columns.KEYTYPENUM
                    && fieldsConfig.TryGetField(modified1.ColumnValue, FieldSource.Keyword, out var field))
                {
                    // The old keyword field is removed before the new keyword type is looked up.
                    // When the new number resolves, a field under that number is added with the
                    // type's localized name and the old field's source and data type, and its
                    // settings are copied by DocumentQueryHelper.CopyTo.
                    fieldsConfig.Remove(field);
                    var kt = KeywordType.FromID(dpConfig.ReportingDataSource, Convert.ToInt64(modified1.UpdatedColumnValue));
                    if (kt != null)
                    {
                        var newField = fieldsConfig.Add(modified1.UpdatedColumnValue, kt.NameLocalized, field.Source, field.DataType);
                        DocumentQueryHelper.CopyTo(field, newField);
                        modified = true;
                        // A display column "keyword40" remapped to 41 is cloned as "keyword41"
                        // with the new keyword name. Columns that are not remapped are added
                        // afterwards as they were.
                        if (columns.TryGetValue(KeywordColumnIdPrefix + modified1.ColumnValue, out var column))
                        {
                            columns.Remove(KeywordColumnIdPrefix + modified1.ColumnValue);
                            var column2 = (IDataProviderDisplayColumn)column.Clone();
                            column2.ColumnID = KeywordColumnIdPrefix + modified1.UpdatedColumnValue;
                            column2.DisplayName = kt.NameLocalized;
                            columns2.Add(column2.ColumnID, column2);
                        }
                    }
                }
            }
            newQueueIds.AddRange(queueIds);
            columns2.AddRange(columns);
            ConfigurationPropertyBagService.SetList<string>(propBag, ConfigPropName.QueueIDs, newQueueIds);
            propBag.Xml = fieldsConfig.Xml;
            // The result keeps the original reporting data source, data provider and input
            // columns, with the rewritten property bag and display columns.
            config = new DataProviderConfigurationEx(dpConfig.ReportingDataSource,
                dpConfig.DataProvider, propBag, new ReadOnlyCollection<IDataProviderDisplayColumn>(columns2.Values.ToList()),
                dpConfig.InputColumns);
            return modified;
        }

        string ISupportConfigurationImportExport.GetUpdatedColumnID(ISession session, DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList, string columnID)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(dpConfig);
            Guard.DoNotVerify(modifiedObjectList);
            Guard.DoNotVerify(columnID);
            
            // Only keyword column IDs can change on import; any other ID is returned as given.
            if (columnID.StartsWith(KeywordColumnIdPrefix))
            {
                return GetUpdatedColumnIDHelper(modifiedObjectList, columnID, out var _);
            }
            return columnID;
        }

        Tuple<string, string> ISupportConfigurationImportExport.GetUpdatedColumnIDAndDisplayName(ISession session, DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList, string columnID, string displayName)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(dpConfig);
            Guard.DoNotVerify(modifiedObjectList);
            Guard.DoNotVerify(columnID);
            Guard.DoNotVerify(displayName);
            // Non-keyword columns, and keyword columns that no modifier applies to, return null
            // rather than an unchanged pair. The new display name comes from the keyword type
            // named by the modifier's updated value, falling back to the supplied name when that
            // type doesn't resolve.
            if(!columnID.StartsWith(KeywordColumnIdPrefix))
            {
                return null;
            }
            var newColumnID = GetUpdatedColumnIDHelper(modifiedObjectList, columnID, out var modifier);
            if (modifier == null)
            {
                return null;
            }
            var updatedColName = KeywordType.FromID(session.DataSourceName, Convert.ToInt64(modifier.UpdatedColumnValue))?.NameLocalized ?? displayName;
            return new Tuple<string, string>(newColumnID, updatedColName);
        }
    }
}
