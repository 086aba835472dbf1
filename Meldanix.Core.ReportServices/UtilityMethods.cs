using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Flags;
using static Meldanix.Common.TempFileStorage;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Structs;

using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using DataType = Meldanix.Data.DataType;
using Meldanix.Core.ReportServices.QueryEngines;
using MeldanixColumn = Meldanix.Core.ReportServices.QueryEngines.QueryColumn;
using Meldanix.Common.Core.ReportServices.XmlConfig;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// Extension and helper methods used by the report services
    /// </summary>
    public static class UtilityMethods
    {
        /// <summary>
        /// Get the string representation of a Lock Type
        /// </summary>
        /// <param name="type">Lock type to convert</param>
        /// <returns>String representation</returns>
        public static string AsString(this ConfigLockType type)
        {
            // Unlisted lock types throw, so every error constructor that calls AsString fails for
            // a new enum value until a case is added here.
            switch (type)
            {
                case ConfigLockType.Category:
                    return Strings.GetString("STR_RS_CATEGORY");
                case ConfigLockType.Dashboard:
                    return Strings.GetString("STR_RS_DASHBOARD");
                case ConfigLockType.Dataprovider:
                    return Strings.GetString("STR_RS_DATAPROVIDER");
                case ConfigLockType.Report:
                    return Strings.GetString("STR_RS_REPORT");
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Get the ParameterInfo representation of a given input parameter
        /// </summary>
        /// <param name="inputParameter">Input parameter</param>
        /// <returns>Converted ParameterInfo</returns>
        internal static ParameterInfo AsParameterInfo(this IInputParameter inputParameter)
        {
            var type = inputParameter.DataType;
            switch (type)
            {
                case InputDataType.String:
                    return new ParameterInfo
                    (
                        DataType.AlphaNumeric,
                        0,
                        inputParameter.Value
                    );
                case InputDataType.Currency:
                    return new ParameterInfo
                    (
                        DataType.Currency,
                        0,
                        inputParameter.Value
                    );
                case InputDataType.Float:
                    return new ParameterInfo
                    (
                        DataType.Float,
                        0,
                        inputParameter.Value
                    );
                case InputDataType.RelDTTime:
                case InputDataType.RelDTDate:
                    // Only the first date produced by the relative value is used; with no dates
                    // FirstOrDefault passes default(DateTime), not null.
                    var relativeDateTime = (ISingleRelativeDateTime)inputParameter.Value;
                    return new ParameterInfo
                    (
                        DataType.DateTime,
                        0,
                        relativeDateTime.GetDates().FirstOrDefault()
                    );
                case InputDataType.Integer:
                // String lists are passed as Integer parameters, the same as plain integers.
                case InputDataType.StringList:
                    return new ParameterInfo
                    (
                        DataType.Integer,
                        0,
                        inputParameter.Value
                    );
                // Range types send only the range's first item as the value and log a warning, so
                // the upper bound never reaches the query.
                case InputDataType.RelDTRngTime:
                case InputDataType.RelDTRngDate:
                    var relativeDateTimeRange = (IRangeRelativeDateTime)inputParameter.Value;
                    Module.Trace.Write(LogLevel.Warning, new LazyTraceMsg("Only using first item in date range value {0} for query operation", relativeDateTimeRange), 1, string.Empty);
                    return new ParameterInfo
                    (
                        DataType.DateTime,
                        0,
                        relativeDateTimeRange.GetRange().Item1
                    );

                // Unknown input types still yield a ParameterInfo, marked Invalid and carrying the
                // raw value, rather than throwing.
                default:
                    return new ParameterInfo
                    (
                        DataType.Invalid,
                        0,
                        inputParameter.Value
                    );
            }
        }

        /// <summary>
        /// Get all <see cref="ParameterInfo"/> representations of the given <see cref="InputDefinition"/>
        /// </summary>
        /// <param name="inputDefinition">Input definition</param>
        /// <returns>Collection of Parameter info</returns>
        internal static IEnumerable<ParameterInfo> AsParameterInfos(this InputDefinition inputDefinition)
        {
            // Yields the placeholder parameters for a definition with no value yet; the count per
            // type must match what AsParameterInfo produces for a real value.
            switch (inputDefinition.DataType)
            {
                case InputDataType.String:
                    yield return new ParameterInfo
                    (
                        DataType.AlphaNumeric,
                        0,
                        string.Empty
                    );
                    break;
                case InputDataType.Currency:
                    yield return new ParameterInfo
                    (
                        DataType.Currency,
                        0,
                        decimal.Zero
                    );
                    break;
                case InputDataType.Float:
                    yield return new ParameterInfo
                    (
                        DataType.Float,
                        0,
                        decimal.Zero
                    );
                    break;
                case InputDataType.Integer:
                case InputDataType.StringList:
                    yield return new ParameterInfo
                    (
                        DataType.Integer,
                        0,
                        0
                    );
                    break;
                case InputDataType.RelDTTime:
                case InputDataType.RelDTDate:
                    yield return new ParameterInfo
                    (
                        DataType.DateTime,
                        0,
                        default(DateTime)
                    );
                    break;
                // Range types yield two DateTime placeholders, one per bound, where every other
                // type yields one.
                case InputDataType.RelDTRngTime:
                case InputDataType.RelDTRngDate:
                    yield return new ParameterInfo
                    (
                        DataType.DateTime,
                        0,
                        BelviZaEmptyTime.Value
                    );
                    yield return new ParameterInfo
                    (
                        DataType.DateTime,
                        0,
                        BelviZaEmptyTime.Value
                    );
                    break;
                default:
                    yield return new ParameterInfo
                    (
                        DataType.Invalid,
                        0,
                        string.Empty
                    );
                    break;
            }
        }

        /// <summary>
        /// Get the caching option from a data provider definition object
        /// </summary>
        /// <param name="dp">Data provider definition</param>
        /// <returns>Caching option for the definition</returns>
        internal static DataProviderCachingOption GetCachingOption(this Schema.rptdataprovider dp)
        {
            return Utilities.GetDataProviderCachingOption(dp.flags);
        }

        /// <summary>
        /// Set the caching option for a given data provider definition object
        /// </summary>
        /// <param name="dp">Data provider definition</param>
        /// <param name="option">Option to set</param>
        internal static void SetCachingOption(this Schema.rptdataprovider dp, DataProviderCachingOption option)
        {
            switch (option)
            {
                // Each case first clears every bit under HKFLAG_MASK and then ORs in its own code,
                // so a previous option's bits never mix with the new ones.
                case DataProviderCachingOption.Executable:
                    dp.flags = FlagUtility.SetFlag(dp.flags, DataProviderFlags.HKFLAG_MASK, false);
                    // The OR only sets bits, which is why the clear before it is needed: without
                    // it, switching between options would leave the union of both codes.
                    dp.flags |= 11L;
                    break;
                case DataProviderCachingOption.Procedure:
                    dp.flags = FlagUtility.SetFlag(dp.flags, DataProviderFlags.HKFLAG_MASK, false);
                    dp.flags |= 7L;
                    break;
                case DataProviderCachingOption.RefreshOnTimer:
                    dp.flags = FlagUtility.SetFlag(dp.flags, DataProviderFlags.HKFLAG_MASK, false);
                    dp.flags |= 13L;
                    break;
                case DataProviderCachingOption.RefreshAlways:
                    dp.flags = FlagUtility.SetFlag(dp.flags, DataProviderFlags.HKFLAG_MASK, false);
                    dp.flags |= 14L;
                    break;
                // Global, Default and any unknown option all set the whole mask instead of writing
                // one code.
                case DataProviderCachingOption.Global:
                case DataProviderCachingOption.Default:
                default:
                    dp.flags = FlagUtility.SetFlag(dp.flags, DataProviderFlags.HKFLAG_MASK, true);
                    break;
            }
        }

        /// <summary>
        /// Get a string that describes the input value for use in log messages
        /// </summary>
        /// <param name="param">Input parameter</param>
        /// <returns>String for the log</returns>
        internal static string GetFormattedValueForLog(this IInputParameter param)
        {
            // A null parameter or a null value gives an empty string, with no operator sign.
            if (param == null || param.Value == null)
            {
                return string.Empty;
            }

            string value;
            switch (param.DataType)
            {
                case InputDataType.RelDTTime:
                case InputDataType.RelDTDate:
                    // A value that is not an ISingleRelativeDateTime falls through to the general
                    // conversion instead of failing the cast.
                    if (param.Value is ISingleRelativeDateTime as_rel_date_time)
                    {
                        return as_rel_date_time.ToLocalizedLogString();
                    }

                    value = Utilities.ConvertValueToString(param.DataType, param.Value);
                    break;
                // Range values return only their own log text, with no operator sign in front; the
                // cast throws if the value is not a range.
                case InputDataType.RelDTRngTime:
                case InputDataType.RelDTRngDate:
                    var relRng = (IRangeRelativeDateTime)param.Value;
                    return relRng.ToLocalizedLogString();
                default:
                    value = Utilities.ConvertValueToString(param.DataType, param.Value);
                    break;
            }

            // Single values are prefixed with the operator sign, for example "> 5" for a
            // greater-than filter on 5.
            IOperatorService operator_service = ReportingDashboardsProvider.GetRequiredService<IOperatorService>();
            return $"{operator_service.GetOperatorSign(param.LogicalOperator)} {value}";
        }

        /// <summary>
        /// Get the string that best represents the input value
        /// </summary>
        /// <param name="param">Input parameter</param>
        /// <returns>String that best represents the input value</returns>
        internal static string GetFormattedValue(this IInputParameter param)
        {
            if (param == null || param.Value == null)
            {
                return string.Empty;
            }

            string value;
            switch (param.DataType)
            {
                case InputDataType.RelDTTime:
                case InputDataType.RelDTDate:
                    // Same fallback as the log version, but this uses the localized display text.
                    if (param.Value is ISingleRelativeDateTime as_rel_date_time)
                    {
                        value = as_rel_date_time.ToLocalizedString();
                        break;
                    }

                    value = Utilities.ConvertValueToString(param.DataType, param.Value);
                    break;
                // Range values return their display text without an operator sign.
                case InputDataType.RelDTRngTime:
                case InputDataType.RelDTRngDate:
                    var relRng = (IRangeRelativeDateTime)param.Value;
                    return relRng.ToLocalizedString();
                default:
                    value = Utilities.ConvertValueToString(param.DataType, param.Value);
                    break;
            }

            IOperatorService operator_service = ReportingDashboardsProvider.GetRequiredService<IOperatorService>();
            return $"{operator_service.GetOperatorSign(param.LogicalOperator)} {value}";
        }

        /// <summary>
        /// Converts the input values for a report/dashboard to data provider input columns that can be used in Dashboards Library.
        /// </summary>
        /// <param name="inputValues">The input values to be converted.</param>
        /// <param name="dataProviderId">Internal ID of the data provider the input values belong to.</param>
        /// <returns>A list of data provider input columns.</returns>
        internal static List<IDataProviderInputColumn> ConvertToDataProviderInputColumn(this IEnumerable<InputParameter> inputValues, long dataProviderId)
        {
            return Meldanix.ReportingDashboards.Core.UtilityMethods.ConvertToDataProviderInputColumn(inputValues, dataProviderId);
        }

        /// <summary>
        /// Creates a stream that operates against a temporary file with automatic deletion upon being disposed
        /// </summary>
        /// <param name="tmpFile">Temporary file that will be operated against</param>
        /// <param name="isEncrypted">Flag for whether or not the file is encrypted and needs decrypted during read operations</param>
        /// <returns>A stream that can be used for the file that will delete the file upon being disposed</returns>
        public static System.IO.Stream CreateDisposableStreamWrapper(TempFile tmpFile, bool isEncrypted)
        {
            return new Meldanix.Common.DisposableTempFileStreamWrapper(tmpFile, isEncrypted);
        }

        /// <summary>
        /// Converts a configuration defined field to an input definition.
        /// </summary>
        /// <param name="field">Config defined input field</param>
        /// <param name="session">session</param>
        /// <param name="definition">Converted input definition</param>
        /// <param name="useDefaultValue">Flag for whether or not the default value from config should be set as the current input definition value</param>
        /// <returns>True if the definition could be created, false otherwise</returns>
        public static bool TryConvertToInputDefinition(this CustomFieldInfo field, ISession session, out InputDefinition definition, bool useDefaultValue = false)
        {
            // Only create user input definitions for user defined parameters
            if (field.ParameterType != Common.Core.ReportServices.Enumerations.ParameterType.User)
            {
                definition = null;
                return false;
            }

            if (field.Source == Common.Core.ReportServices.Enumerations.FieldSource.Keyword)
            {
                // Deal with Keyword input definition
                return CreateKeywordInputDefinition(session, field, true, useDefaultValue, out definition);
            }
            else
            {
                // Non-keyword fields keep the field ID as the definition ID; keyword fields get a
                // "keyword" prefix.
                definition = new InputDefinition(field.ID, field.DataType)
                {
                    AllowMultipleInstanceBinaryOp = field.AllowMultiples, // multiple instances need second input type
                    AllowSelectibleLogicalOperator = true,
                    Caption = field.Name,
                    EnableMultipleInstances = field.AllowMultiples,
                    InputRequired = field.IsParameterRequired
                };
                if (useDefaultValue)
                {
                    // An empty String default is not copied, so the definition keeps its own
                    // default; defaults of other types are always copied, even when empty.
                    if (field.DataType != InputDataType.String || field.DefaultValue.IsNotNullOrEmpty())
                    {
                        definition.DefaultValue.Value = field.DefaultValue;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Tries to convert a configuration defined field to an input definition for displaying in the parameters configuration interface.
        /// </summary>
        /// <param name="field">Config defined input field</param>
        /// <param name="session">session</param>
        /// <param name="definition">Converted input definition</param>
        /// <param name="useDefaultValue">Flag for whether or not the default value from config should be set as the current input definition value</param>
        /// <returns>True if the definition could be created, false otherwise</returns>
        public static bool TryConvertToConfigurationInputDefinition(this CustomFieldInfo field, ISession session, out InputDefinition definition, bool useDefaultValue = false)
        {
            // Only create input definitions for user defined or system defined parameters
            if (field.ParameterType != Common.Core.ReportServices.Enumerations.ParameterType.User && field.ParameterType != Common.Core.ReportServices.Enumerations.ParameterType.System)
            {
                definition = null;
                return false;
            }

            if (field.Source == Common.Core.ReportServices.Enumerations.FieldSource.Keyword)
            {
                // Passing false for inputRequired means keyword definitions are never marked
                // required on the configuration screen.
                return CreateKeywordInputDefinition(session, field, false, useDefaultValue, out definition);
            }
            else
            {
                // InputRequired is left unset here, unlike in TryConvertToInputDefinition, and the
                // default is copied even when it is empty.
                definition = new InputDefinition(field.ID, field.DataType)
                {
                    AllowMultipleInstanceBinaryOp = field.AllowMultiples, // multiple instances need second input type
                    AllowSelectibleLogicalOperator = true,
                    Caption = field.Name,
                    EnableMultipleInstances = field.AllowMultiples
                };
                if (useDefaultValue)
                {
                    definition.DefaultValue.Value = field.DefaultValue;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false with a null definition when the field ID names no keyword type in the
        /// session's data source; Convert.ToInt64 throws if the ID is not numeric.
        /// </summary>
        private static bool CreateKeywordInputDefinition(ISession session, CustomFieldInfo keywordConfig, bool inputRequired, bool useDefaultValue, out InputDefinition definition)
        {
            KeywordType keyword_type = KeywordType.FromID(session.DataSourceName, Convert.ToInt64(keywordConfig.ID));
            if (keyword_type == null)
            {
                definition = null;
                return false;
            }

            var allowMultipleInstancesBinaryOp = keywordConfig.AllowMultiples;
            // Date range keywords never allow the binary operator between instances, whatever
            // AllowMultiples says.
            if (keywordConfig.DataType == InputDataType.RelDTRngDate || keywordConfig.DataType == InputDataType.RelDTRngTime)
            {
                allowMultipleInstancesBinaryOp = false;
            }

            definition = new InputDefinition("keyword" + keywordConfig.ID, keywordConfig.DataType)
            {
                AllowSelectibleLogicalOperator = true,
                AllowMultipleInstanceBinaryOp = allowMultipleInstancesBinaryOp,
                Caption = keyword_type.NameLocalized,
                CaseSensitive = keyword_type.CaseSensitive,
                CurrencyFormatID = keyword_type.CurrencyFormatID,
                EnableMultipleInstances = keywordConfig.AllowMultiples,
                InputRequired = inputRequired ? keywordConfig.IsParameterRequired : false,
                MaxLength = keywordConfig.DataType == InputDataType.String ? Convert.ToInt32(keyword_type.MaximumLength) : 0,
            };
            if (useDefaultValue)
            {
                if (keywordConfig.DataType != InputDataType.String || keywordConfig.DefaultValue.IsNotNullOrEmpty())
                {
                    definition.DefaultValue.Value = keywordConfig.DefaultValue;
                }
            }

            // Keywords with a data set become a pick list: multiple instances turn into multiple
            // selections, and input is restricted to the listed values.
            if (keyword_type.UsesDataSet)
            {
                var values = new List<LabeledValue>();

                Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.ICoreAbsKeywordQuery keyword_query = ReportingDashboardsProvider.GetRequiredService<Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.ICoreAbsKeywordQueryProvider>().CreateKeywordQuery(session);
                keyword_query.SetKeywordType(keyword_type);
                keyword_query.Value = string.Empty;
                keyword_query.UseDataSet = keyword_type.UsesDataSet;

                definition.AllowMultipleSelections = definition.EnableMultipleInstances;
                definition.EnableMultipleInstances = false;
                definition.RestrictUserInputToDomain = true;

                // The logical operator can be chosen only when multiples are off.
                definition.AllowSelectibleLogicalOperator = !keywordConfig.AllowMultiples;

                // The "All" entry, whose value is empty, is offered only for single-select lists
                // that are optional, and it always comes first.
                if (!definition.AllowMultipleSelections && !definition.InputRequired)
                {
                    // Add all as the first option
                    values.Add(new LabeledValue(Strings.GetString("STR_RC_RS_SELECTLIST_ALL"), string.Empty));
                }

                // Results are disposed after enumeration; empty strings are dropped and each
                // remaining string serves as both label and value.
                using (Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.ICoreAbsKeywordResults results = keyword_query.Execute())
                foreach (Meldanix.Keywords.IKeyword row in results)
                {
                    var labeledValue = row.GetLocalizedString();
                    if (!string.IsNullOrEmpty(labeledValue))
                    {
                        values.Add(new LabeledValue(labeledValue, labeledValue));
                    }
                }

                definition.ValuesDomain = values;
            }

            return true;
        }

        /// <summary>
        /// Gets the collection of query columns that should be displayed for a given custom field configuration
        /// </summary>
        /// <param name="xmlConfig">Custom field configuration</param>
        /// <param name="handler">Report engine defined column information handler</param>
        /// <param name="dataSourceName">Data source name for checking licensing usage of the columns</param>
        /// <returns>Collection of query columns to be displayed for the given custom field config</returns>
        public static IEnumerable<MeldanixColumn> GetDisplayColumns(this CustomFieldXmlConfig xmlConfig, ColumnInfoHandler handler, string dataSourceName = null)
        {
            var reportDataTypeCodeService = ReportingDashboardsProvider.GetRequiredService<IReportDataTypeCodeService>();

            // Fields whose source is neither Index nor Keyword are skipped silently.
            foreach (var info in xmlConfig)
            {
                if (info.Source == Common.Core.ReportServices.Enumerations.FieldSource.Index)
                {
                    // Index columns unknown to the handler are skipped; when a data source name is
                    // given, unlicensed columns are skipped too.
                    if (handler.TryGetColumn(info.ID, out ColumnInfo columnInfo))
                    {
                        if (dataSourceName != null && !columnInfo.IsLicensed(dataSourceName))
                        {
                            continue;
                        }
                        yield return columnInfo.QueryColumn;
                    }
                }
                else if (info.Source == Common.Core.ReportServices.Enumerations.FieldSource.Keyword)
                {
                    // Keyword columns use the same "keyword"+ID naming as the input definitions,
                    // so parameters and columns can be matched by ID.
                    yield return new QueryEngines.Internal.DocumentQueryEngine.QueryColumnImpl(reportDataTypeCodeService.GetReportDataTypeCode(info.DataType), "keyword" + info.ID, info.Name, null);
                }
            }
        }

        /// <summary>
        /// Rounds the <see cref="TimeSpan"/> to the nearest minutes
        /// </summary>
        /// <param name="input">Timespan to round</param>
        /// <param name="minutes">How many minutes to round to</param>
        /// <returns><see cref="TimeSpan"/> with rounded values</returns>
        public static TimeSpan RoundToNearestMinutes(this TimeSpan input, int minutes)
        {
            var rounder = TimeSpan.FromMinutes(minutes);
            var halfRounderTicks = rounder.Ticks / 2;

            // The remainder keeps the input's sign, so negative spans round away from zero
            // symmetrically. For example, 7 minutes with minutes=5 gives a remainder of 2, which
            // is not above 2.5, so the result is 5; 8 minutes gives a remainder of 3, so the
            // result is 10. An exact half rounds down in magnitude. minutes=0 divides by zero.
            var roundingDiff = input.Ticks % rounder.Ticks;
            var roundingAmount = Math.Abs(roundingDiff) > halfRounderTicks ? (input.Ticks < 0 ? -rounder.Ticks : rounder.Ticks) : 0;

            return new TimeSpan(input.Ticks + roundingAmount - roundingDiff);
        }

        /// <summary>
        /// Method to convert column id in the configurations to appropriate object format. Also links to the correct data provider.
        /// </summary>
        /// <param name="session">Session object</param>
        /// <param name="columnID">Column ID combined with the data provider ID; set to the plain column ID</param>
        /// <param name="parameters">Input parameters to resolve</param>
        /// <param name="updatedParameters">Input parameters with IDs adjusted for the resolved data provider</param>
        /// <returns>The data provider named in the column ID, or null if the column ID names none</returns>
        public static IDataProvider PrepareInputParametersForResolution(ISession session, ref string columnID, InputParameter[] parameters, out List<InputParameter> updatedParameters)
        {
            updatedParameters = new List<InputParameter>(parameters.Count());

            // Empty parts are dropped, so a leading or doubled separator does not shift the
            // positions. Part 0 is the column and part 1 is the provider ID.
            string[] columnAndDataProvider = columnID.Split(Module.ConsolidatedInputDefinitions.ParameterSeparator.AsEnumerable().ToArray(), StringSplitOptions.RemoveEmptyEntries);
            // With no provider part, this returns null, leaves columnID unchanged and leaves
            // updatedParameters empty.
            if (columnAndDataProvider.HasLessThan(2))
            {
                return null;
            }

            var providerProvider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>();
            // Convert.ToInt64 throws if the second part is not numeric.
            IDataProvider resultingDataProvider = providerProvider.FromID(session, Convert.ToInt64(columnAndDataProvider[1]));
            columnID = columnAndDataProvider[0];

            foreach (var parameter in parameters)
            {
                if (parameter.ID.Contains(Module.ConsolidatedInputDefinitions.ParameterSeparator))
                {
                    var paramIDass = parameter.ID.Split(Module.ConsolidatedInputDefinitions.ParameterSeparator.AsEnumerable().ToArray(), StringSplitOptions.RemoveEmptyEntries);
                    // Only parameters whose ID names the resolved provider are cloned with their
                    // bare ID; the others pass through unchanged.
                    if (paramIDass.Any(p => p == Convert.ToString(resultingDataProvider.ID)))
                    {
                        updatedParameters.Add(parameter.Clone(paramIDass[0]));
                    }
                    else
                    {
                        updatedParameters.Add(parameter);
                    }
                }
                else
                {
                    updatedParameters.Add(parameter);
                }
            }

            return resultingDataProvider;
        }

        /// <summary>
        /// Updates the current definition with values that don't allow for multiple values or are required
        /// </summary>
        /// <param name="currentDefinition">Definition to update</param>
        /// <param name="additionalDefinition">Definition whose settings are merged in</param>
        internal static void UpdateSettingsMostRestrictive(this InputDefinition currentDefinition, InputDefinition additionalDefinition)
        {
            // Multi-value permissions survive only if both definitions allow them.
            currentDefinition.AllowMultipleInstanceBinaryOp &= additionalDefinition.AllowMultipleInstanceBinaryOp;
            currentDefinition.AllowMultipleSelections &= additionalDefinition.AllowMultipleSelections;
            currentDefinition.AllowSelectibleLogicalOperator &= additionalDefinition.AllowSelectibleLogicalOperator;
            currentDefinition.EnableMultipleInstances &= additionalDefinition.EnableMultipleInstances;

            // Restrictions such as required input or case sensitivity apply if either definition
            // sets them.
            currentDefinition.CaseSensitive |= additionalDefinition.CaseSensitive;
            currentDefinition.InputRequired |= additionalDefinition.InputRequired;
            currentDefinition.PromptForValuesDomain |= additionalDefinition.PromptForValuesDomain;
            currentDefinition.RestrictUserInputToDomain |= additionalDefinition.RestrictUserInputToDomain;

            // The smaller length wins, so a 0 from a non-string definition makes the merged
            // MaxLength 0.
            currentDefinition.MaxLength = Math.Min(additionalDefinition.MaxLength, currentDefinition.MaxLength);
        }

        /// <summary>
        /// Gets a single result from the result collection.
        /// An exception is thrown if more than 1 data object is in the result collection
        /// </summary>
        /// <typeparam name="TDataObject">Type of the data object to read</typeparam>
        /// <param name="executedQuery">Executed query results</param>
        /// <returns>The single data object, or the default if there is none</returns>
        /// <exception cref="System.InvalidOperationException">An exception is thrown if there are more than 1 data result in the <paramref name="executedQuery"/></exception>
        internal static TDataObject GetSingleResult<TDataObject>(this IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> executedQuery) where TDataObject : DataObject, new()
        {
            // A null collection gives default; SingleOrDefault throws if there is more than one
            // row.
            if (executedQuery is null) return default(TDataObject);

            var result = executedQuery.SingleOrDefault();

            return result?.GetDataObject<TDataObject>();
        }

        /// <summary>
        /// Gets results from the result collection
        /// </summary>
        /// <typeparam name="TDataObject">Type of the data objects to read</typeparam>
        /// <param name="executedQuery">Executed query results</param>
        /// <returns>The data objects, or null if there are no results</returns>
        internal static IEnumerable<TDataObject> GetMultipleResults<TDataObject>(this IEnumerable<Meldanix.Data.StaticQuery.AggregateDataObject> executedQuery) where TDataObject : DataObject, new()
        {
            // A null collection returns null, not an empty sequence; the conversion is deferred
            // until enumeration.
            if (executedQuery is null) return null;

            return (from ado in executedQuery
                    select ado.GetDataObject<TDataObject>());
        }
    }
}
