/*
 * Report capture query engines build on this in-memory engine base, which turns configuration
 * flags into prompt inputs and reads the user's answers back when a query runs. At configuration
 * time, flags such as "ByState", "ByStatus", "ByDateRange", "EnterBatch" and "EnterOther" decide
 * which state, status and date range inputs appear, and the matching "Runtime..." flags make them
 * optional. At execution, GetResultState, GetResultStatus and GetResultDateRange find the answers
 * in the dynamic parameters by the same string IDs the input definitions use, so those IDs must
 * stay in step. Columns are served from the protected column handler, licensing is checked per
 * data source, and previews reuse the full execution path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Core.License;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Structs;
using Meldanix.Types;

namespace Meldanix.Core.ReportCapture.ReportServices.QueryEngines
{
    /// <summary>
    /// A base class for Report Capture query engines. This class helps to hide the underlying API usage by providing convenience
    /// methods that return CoreServices enums, or common input definitions.
    /// </summary>
    public abstract class RCQueryEngineBase : Meldanix.Core.ReportServices.QueryEngines.Implementations.InMemoryQueryEngine
    {
        /// <summary>
        /// Cache for the property bag service; it starts null and is filled on first use by the
        /// ConfigurationPropertyBagService property, so read it only through that property.
        /// </summary>
        private IConfigurationPropertyBagService _configurationPropertyBagService = null;
        /// <summary>
        /// Single column store behind Columns, GetAllDisplayColumns and TryGetColumn; this class
        /// only reads it, so whatever a derived engine places in it is what all three report.
        /// </summary>
        protected ColumnInfoHandler _columnInfoHandler = new ColumnInfoHandler(true);
        /// <summary>
        /// Every engine derived from this class registers under the report capture catalog with the
        /// caller's id.
        /// </summary>
        public RCQueryEngineBase(Guid id)
            : base(Meldanix.Common.Core.ReportServices.QueryEngineCatalog.RCCatalog, id)
        { }

        /// <summary>
        /// The columns that are used for this data source.
        /// </summary>
        public IEnumerable<ColumnInfo> Columns
        {
            // Hands out the handler object itself rather than a snapshot, so enumerating it
            // reflects the handler's current contents.
            get { return _columnInfoHandler; }
        }

        /// <summary>
        /// Prompts for parameters on every run, whatever the configuration holds.
        /// </summary>
        public override bool AlwaysPromptForParameters(DataProviderConfiguration config)
        {
            return true;
        }

        protected IConfigurationPropertyBagService ConfigurationPropertyBagService
        {
            get
            {
                // Resolved from the provider once on first access and reused for the rest of this
                // engine's life.
                if (_configurationPropertyBagService == null)
                {
                    _configurationPropertyBagService = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
                }

                return _configurationPropertyBagService;
            }
        }

        /// <summary>
        /// Adds inputs in a fixed order (state, status, date range), each built with isConfig true
        /// so the matching "Runtime..." flag can make it optional; with none of the three flags set
        /// the list is empty.
        /// </summary>
        protected IEnumerable<InputDefinition> GetBatchConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            List<InputDefinition> inputs = new List<InputDefinition>();

            if(ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByState"))
            {
                inputs.Add(GetStateInputDefinition(session, config.Configuration, true));
            }

            if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByStatus"))
            {
                inputs.Add(GetStatusInputDefinition(session, config.Configuration, true));
            }

            if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange"))
            {
                inputs.Add(GetDateRangeInputDefinition(session, config.Configuration, true));
            }

            return inputs;
        }

        protected IEnumerable<InputDefinition> GetRequestConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            List<InputDefinition> inputs = new List<InputDefinition>();
            // When "EnterBatch" is set, no state, status or date inputs are offered and the list
            // comes back empty; otherwise the same three flags as the batch case apply.
            if (!ConfigurationPropertyBagService.Get<bool>(config.Configuration, "EnterBatch"))
            {
                if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByState"))
                {
                    inputs.Add(GetStateInputDefinition(session, config.Configuration, true));
                }

                if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByStatus"))
                {
                    inputs.Add(GetStatusInputDefinition(session, config.Configuration, true));
                }

                if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange"))
                {
                    inputs.Add(GetDateRangeInputDefinition(session, config.Configuration, true));
                }
            }

            return inputs;
        }

        protected IEnumerable<InputDefinition> GetDocUploadConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
        {
            List<InputDefinition> inputs = new List<InputDefinition>();
            // Only a date range input is possible here, and only when both "EnterOther" and
            // "ByDateRange" are set; either one alone yields an empty list.
            if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, "EnterOther") && ConfigurationPropertyBagService.Get<bool>(config.Configuration, "ByDateRange"))
            {
                inputs.Add(GetDateRangeInputDefinition(session, config.Configuration, true));
            }

            return inputs;
        }

        protected InputDefinition GetStateInputDefinition(ISession session, IConfigurationPropertyBag config, bool isConfig = false)
        {
            List<LabeledValue> stateList = new List<LabeledValue>();
            // Offers every ReportCaptureState value except Unknown, using the enum name as both
            // label and value, which is the form GetResultState later parses back with
            // Enum.TryParse.
            foreach (ReportCaptureState state in Enum.GetValues(typeof(ReportCaptureState)).Cast<ReportCaptureState>())
            {
                // Comparison is done on the numeric value, so any name that shares Unknown's value
                // is also left out.
                if ((long)state != (long)ReportCaptureState.Unknown)
                {
                    string stateName = Enum.GetName(typeof(ReportCaptureState), state);
                    stateList.Add(new LabeledValue(stateName, stateName));
                }
            }

            bool required = true;
            // The input is required unless it is built for configuration and "RuntimeState" is
            // set; through CreateInputDefinition isConfig stays false, so it is always required
            // there.
            if (isConfig && ConfigurationPropertyBagService.Get<bool>(config, "RuntimeState"))
            {
                required = false;
            }

            // The ID "ByStateInputDefinition" is the key GetResultState and CreateInputDefinition
            // look up, so renaming it here breaks both.
            var ip = new InputDefinition("ByStateInputDefinition", InputDataType.SingleSelection)
            {
                Caption = Strings.GetString("STR_RC_QUERY_PARAM_STATE"),
                HelpText = Strings.GetString("STR_RC_QUERY_PARAM_STATE_HELPTEXT"),

                AllowSelectibleLogicalOperator = false,
                AllowMultipleInstanceBinaryOp = false,
                EnableMultipleInstances = false,

                InputRequired = required,
                RestrictUserInputToDomain = true,
                ValuesDomain = stateList
            };

            return ip;
        }

        protected InputDefinition GetStatusInputDefinition(ISession session, IConfigurationPropertyBag config, bool isConfig = false)
        {
            List<LabeledValue> statusList = new List<LabeledValue>();
            // Same domain rule as the state list: all ReportCaptureStatus names except Unknown,
            // with each name serving as both label and value.
            foreach (ReportCaptureStatus status in Enum.GetValues(typeof(ReportCaptureStatus)).Cast<ReportCaptureStatus>())
            {
                if ((long)status != (long)ReportCaptureStatus.Unknown)
                {
                    string statusName = Enum.GetName(typeof(ReportCaptureStatus), status);
                    statusList.Add(new LabeledValue(statusName, statusName));
                }
            }

            bool required = true;
            // Optional only for configuration calls with "RuntimeStatus" set; every other call
            // yields a required input.
            if (isConfig && ConfigurationPropertyBagService.Get<bool>(config, "RuntimeStatus"))
            {
                required = false;
            }

            // "ByStatusInputDefinition" must match the ID searched for in GetResultStatus.
            var ip = new InputDefinition("ByStatusInputDefinition", InputDataType.SingleSelection)
            {
                Caption = Strings.GetString("STR_RC_QUERY_PARAM_STATUS"),
                HelpText = Strings.GetString("STR_RC_QUERY_PARAM_STATUS_HELPTEXT"),

                AllowSelectibleLogicalOperator = false,
                AllowMultipleInstanceBinaryOp = false,
                EnableMultipleInstances = false,

                InputRequired = required,
                RestrictUserInputToDomain = true,
                ValuesDomain = statusList
            };

            return ip;
        }

        protected InputDefinition GetDateRangeInputDefinition(ISession session, IConfigurationPropertyBag config, bool isConfig = false)
        {
            // Determine input label
            string inputLabel;
            // Only the exact, case-sensitive value "DateCreated" selects the created-date caption;
            // null, empty or any other value, such as "datecreated", falls back to the
            // modified-date caption.
            string dateChoice = ConfigurationPropertyBagService.Get<string>(config, "DateSetting");
            if (StringUtils.IsNotNullOrEmpty(dateChoice) && dateChoice.Equals("DateCreated"))
            {
                inputLabel = Strings.GetString("STR_RC_QUERY_PARAM_DATE_CREATED");
            }
            else
            {
                inputLabel = Strings.GetString("STR_RC_QUERY_PARAM_DATE_MODIFIED");
            }


            bool required = true;
            // Follows the same rule as state and status, but keyed on "RuntimeDate".
            if (isConfig && ConfigurationPropertyBagService.Get<bool>(config, "RuntimeDate"))
            {
                required = false;
            }

            // A date-time range input has no value domain; its answer is read back by
            // GetResultDateRange under this ID.
            var ip = new InputDefinition("ByDateRangeInputDefinition", InputDataType.DateTimeRange)
            {
                Caption = inputLabel,
                HelpText = Strings.GetString("STR_RC_QUERY_PARAM_DATE_HELPTEXT"),

                AllowSelectibleLogicalOperator = false,
                AllowMultipleInstanceBinaryOp = false,
                EnableMultipleInstances = false,

                InputRequired = required
            };

            return ip;
        }

        protected InputDefinition GetBatchInputDefinition(ISession session, IConfigurationPropertyBag config)
        {
            // Batch ID input is free text and always required, whatever the configuration flags
            // say.
            var ip = new InputDefinition("ByBatchInputDefinition", InputDataType.TextEntry)
            {
                Caption = Strings.GetString("STR_RC_QUERY_PARAM_BATCH_ID"),
                HelpText = Strings.GetString("STR_RC_QUERY_PARAM_BATCH_ID_HELPTEXT"),

                AllowSelectibleLogicalOperator = false,
                AllowMultipleInstanceBinaryOp = false,
                EnableMultipleInstances = false,

                InputRequired = true,
            };

            return ip;
        }

        protected InputDefinition GetRequestInputDefinition(ISession session, IConfigurationPropertyBag config)
        {
            // Request ID input is free text and always required, like the batch input.
            var ip = new InputDefinition("ByRequestInputDefinition", InputDataType.TextEntry)
            {
                Caption = Strings.GetString("STR_RC_QUERY_PARAM_REQUEST_ID"),
                HelpText = Strings.GetString("STR_RC_QUERY_PARAM_REQUEST_ID_HELPTEXT"),

                AllowSelectibleLogicalOperator = false,
                AllowMultipleInstanceBinaryOp = false,
                EnableMultipleInstances = false,

                InputRequired = true,
            };

            return ip;
        }

        /// <summary>
        /// Maps a stored input ID back to its builder without passing isConfig, so state, status
        /// and date inputs rebuilt here are always required; an unrecognised ID returns null and
        /// callers must handle that.
        /// </summary>
        protected virtual InputDefinition CreateInputDefinition(Session session, IConfigurationPropertyBag config, string columnId)
        {
            switch (columnId)
            {
                case "ByBatchInputDefinition":
                    return GetBatchInputDefinition(session, config);
                case "ByRequestInputDefinition":
                    return GetRequestInputDefinition(session, config);
                case "ByStateInputDefinition":
                    return GetStateInputDefinition(session, config);
                case "ByStatusInputDefinition":
                    return GetStatusInputDefinition(session, config);
                case "ByDateRangeInputDefinition":
                    return GetDateRangeInputDefinition(session, config);
                default:
                    return null;
            }
        }

        protected ReportCaptureState GetResultState(ISession session, ExecuteQueryParams args)
        {
            // Stays Unknown when neither "ByState" nor "RuntimeState" is set, or when the
            // parameter is missing or empty.
            ReportCaptureState state = ReportCaptureState.Unknown;
            if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, "ByState")
                || ConfigurationPropertyBagService.Get<bool>(args.Configuration, "RuntimeState"))
            {
                var parameter = args.DynamicParameters.FirstOrDefault(ip => ip.ID.Equals("ByStateInputDefinition"));
                // The parameter value is cast to string, so it must hold the enum name chosen from
                // the domain built above.
                if (parameter != null && !string.IsNullOrEmpty((string)parameter.Value))
                {
                    // The parse result is ignored; on failure TryParse sets the out value to the
                    // enum's zero value, and numeric strings such as "2" also parse.
                    Enum.TryParse((string)parameter.Value, out state);
                }
            }

            return state;
        }

        protected ReportCaptureStatus GetResultStatus(ISession session, ExecuteQueryParams args)
        {
            // Mirrors GetResultState, keyed on "ByStatus" or "RuntimeStatus" and the
            // "ByStatusInputDefinition" parameter.
            ReportCaptureStatus status = ReportCaptureStatus.Unknown;
            if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, "ByStatus")
                || ConfigurationPropertyBagService.Get<bool>(args.Configuration, "RuntimeStatus"))
            {
                var parameter = args.DynamicParameters.FirstOrDefault(ip => ip.ID.Equals("ByStatusInputDefinition"));
                if (parameter != null && !string.IsNullOrEmpty((string)parameter.Value))
                {
                    // As with state, a failed parse leaves the enum's zero value rather than
                    // keeping the earlier assignment.
                    Enum.TryParse((string)parameter.Value, out status);
                }
            }

            return status;
        }

        protected IRangeRelativeDateTime GetResultDateRange(ISession session, ExecuteQueryParams args, out bool isCreatedDate)
        {
            // Retrieve Date Values From Configuration Properties
            IRangeRelativeDateTime rangeRelativeDateTime = null;
            // Reports created-date only when a real user value was accepted below and
            // "DateSetting" is exactly "DateCreated".
            isCreatedDate = false;
            // With neither "ByDateRange" nor "RuntimeDate" set, the method returns null, which
            // GetDateRange treats as "no date filter".
            if (ConfigurationPropertyBagService.Get<bool>(args.Configuration, "ByDateRange")
                || ConfigurationPropertyBagService.Get<bool>(args.Configuration, "RuntimeDate"))
            {
                // Default answer when the user gives nothing usable: a user-provided range built
                // from today's start-of-day ticks and zero.
                rangeRelativeDateTime = ReportingDashboardsProvider.GetRequiredService<IRangeRelativeDateTimeProvider>()
                       .CreateRangeRelativeDateTime(RelativeDateTimeRange.UserProvidedRange, DateTime.Today.Ticks, 0L);

                var parameter = args.DynamicParameters.FirstOrDefault(ip => ip.ID.Equals("ByDateRangeInputDefinition"));
                if (parameter != null && parameter.Value != null)
                {
                    // A direct cast, so the parameter value must implement IRangeRelativeDateTime.
                    IRangeRelativeDateTime value = (IRangeRelativeDateTime)parameter.Value;
                    // A user-provided range with both endpoints at zero ticks counts as unanswered
                    // and the default is kept; any nonzero endpoint or any relative range type,
                    // such as a preset, is accepted.
                    if (value.GetRange().Item1.Ticks != 0 || value.GetRange().Item2.Ticks != 0 || value.RelativeRangeType != RelativeDateTimeRange.UserProvidedRange)
                    {
                        rangeRelativeDateTime = value;
                        string dateChoice = ConfigurationPropertyBagService.Get<string>(args.Configuration, "DateSetting");
                        if (StringUtils.IsNotNullOrEmpty(dateChoice) && dateChoice.Equals("DateCreated"))
                        {
                            isCreatedDate = true;
                        }
                    }
                }
            }

            return rangeRelativeDateTime;
        }

        protected Tuple<DateTime, DateTime> GetDateRange(ISession session, ExecuteQueryParams args, out bool isCreatedDate)
        {
            // The MinValue..MaxValue default survives only when GetResultDateRange returns null,
            // meaning no date flag was set.
            Tuple<DateTime, DateTime> dateRange = new Tuple<DateTime, DateTime>(DateTime.MinValue, DateTime.MaxValue);

            IRangeRelativeDateTime rangeRelativeDateTime = GetResultDateRange(session, args, out isCreatedDate);

            if (rangeRelativeDateTime != null)
            {
                // Otherwise the bounds come from whichever range GetResultDateRange chose, either
                // the user's or the built-in default.
                dateRange = rangeRelativeDateTime.GetRange();
            }

            return dateRange;
        }

        public override bool IsLicensed(string dataSource, out string message)
        {
            // Licensing is decided per data source by asking that source's license manager about
            // the report capture product.
            if (LicenseManager
                .GetLicenseManager(dataSource)
                .IsProductLicensed(Meldanix.ProductType.ReportCapture))
            {
                message = null;
                return true;
            }
            // The message names the data source; the success path returns a null message.
            message = Strings.GetString("STR_RC_RS_NOT_LICENSED_ON_DATASOURCE", dataSource);
            return false;
        }

        public override bool CheckUserAccess(ISession session, string dataSource, QueryEngineUserAccess access, out string message)
        {
            message = null;
            // Access is refused only when the None flag is reported as set; every other access
            // value is allowed with a null message.
            return !access.IsFlagSet(QueryEngineUserAccess.None);
        }

        public override IEnumerable<QueryColumn> GetAllDisplayColumns(ISession session, DataProviderConfiguration config)
        {
            // Projects each stored ColumnInfo to its QueryColumn lazily, so the sequence follows
            // the handler's current contents.
            return _columnInfoHandler.Select(o => o.QueryColumn);
        }

        public override bool TryGetColumn(ISession session, GetColumnParams args, out QueryColumn column)
        {
            ColumnInfo columnInfo;
            // Lookup is by args.ColumnID alone; a miss sets the column to null and returns false.
            if (_columnInfoHandler.TryGetColumn(args.ColumnID, out columnInfo))
            {
                column = columnInfo.QueryColumn;
                return true;
            }

            column = null;
            return false;
        }

        public override DataProviderCachingOption GetCachingOption(ISession session, DataProviderConfiguration config)
        {
            // Aggressive caching is chosen regardless of configuration.
            return DataProviderCachingOption.Aggressive;
        }

        // Configuration
        // This occurs while the plugin is be configured in the report

        public override void HandleConfigurationCommand(ISession session, Element commandData, Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration config, out Element response)
        {
            // Will not use command handling
            response = new Element("RepCapData");
        }

        /// <summary>
        /// Does nothing, so a new configuration carries no report capture flags set by this engine.
        /// </summary>
        public override void OnInitNewConfiguration(ISession session, DataProviderConfiguration config)
        {

        }

        /// <summary>
        /// This provides a chance for query engines to serialize persisted query properties before the config is persisted
        /// </summary>
        /// <param name="session">The session</param>
        /// <param name="config">The config being serialized</param>
        public override void OnSavingConfiguration(ISession session, DataProviderConfigurationEx config)
        {

        }

        // IDataProvider Implementation
        // This occurs when the data source is initialized and queried

        /// <summary>
        /// Returns the count of execution rows given the execution paramters.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        protected override long ExecuteQueryCountImpl(ISession session, ExecuteQueryParams args)
        {
            // Returns -1 for every query instead of a counted number of rows.
            return -1;
        }

        protected override IEnumerable<IRDDataRow> GeneratePreviewResults(ISession session, ExecuteQueryParams args)
        {
            // Previews run the full execution path, and no row limit is applied here.
            return GenerateExecuteResults(session, args);
        }
    }
}
