/*
 * Turns custom field configuration and user-supplied dynamic parameters into conditions on a
 * DocumentQuery, and turns returned keyword values back into typed row columns.
 * AddDateRangeToDocumentQuery and AddKeywordsToQuery both read input through GetParameterValues,
 * which converts each matching parameter into a typed value plus an operator and a relation.
 * AddKeywordsToQueryImpl then chooses the AddKeyword overload from the keyword's report data type.
 * Keyword parameters, display columns and row columns all use the ID "keyword" plus the keyword
 * type ID, so these methods must keep that naming in step. The remaining helpers build field
 * configuration elements, display columns and a document type input definition.
 */
#region

using System;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using System.Linq;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.XmlConfig;
using Meldanix.Core.ReportServices.QueryEngines.Internal;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Types;

#endregion

namespace Meldanix.Core.ReportServices.QueryEngines
{
    public static class DocumentQueryHelper
    {
        /// <summary>
        /// Merges the session's document types with the caller's extras and skips ID 0. The first
        /// occurrence of an ID wins, so a session type's localized name is used over an extra's.
        /// For example, session types 5 and 7 plus extras 7 and 9 give three elements: 5, 7 and 9.
        /// </summary>
        public static ElementList GetAvailableDocumentTypes(Session session, DataProviderConfiguration dpConfig, IEnumerable<DocumentType> alsoIncludeDocTypeIds = null)
        {
            var addedDocTypeIds = new HashSet<long>();
            var docTypeList = new ElementList("doctypes");

            // Replacing null with an empty sequence lets the Concat below run without a null
            // check.
            if (alsoIncludeDocTypeIds == null)
            {
                alsoIncludeDocTypeIds = Enumerable.Empty<DocumentType>();
            }

            foreach (DocumentType docType in DocumentType.GetDocumentTypes(session).Concat(alsoIncludeDocTypeIds))
            {
                // HashSet.Add returns false for an ID already seen, so this single test both
                // filters duplicates and records new IDs.
                if (docType.ID != 0 && addedDocTypeIds.Add(docType.ID))
                {
                    var element = new Element("doctype");
                    element["id"] = docType.ID;
                    element["name"] = docType.NameLocalized;
                    docTypeList.AddFast(element);
                }
            }
            return docTypeList;
        }

        /// <summary>
        /// Returns true only when at least one range was added to the query. Only Single and Range
        /// parameter types are handled. Every user value that is a relative date range adds its own
        /// range, and any value that is not a range is ignored. The configured default is used only
        /// when no user value produced a range and checkConfigForDefault is set.
        /// </summary>
        public static bool AddDateRangeToDocumentQuery(CustomFieldInfo documentDate, DocumentQuery docQuery, ExecuteQueryParams args, bool checkConfigForDefault = false)
        {
            if (documentDate.ParameterType != ParameterType.Single && documentDate.ParameterType != ParameterType.Range)
            {
                return false;
            }

            bool anyDateRangesAdded = false;
            // Date parameters are looked up by the field ID as it stands, without the "keyword"
            // prefix that AddKeywordsToQuery uses.
            IEnumerable<Tuple<object, KeywordOperator, KeywordRelation>> parmValues = GetParameterValues(args.DynamicParameters, documentDate.ID, documentDate);
            foreach (Tuple<object, KeywordOperator, KeywordRelation> g in parmValues)
            {
                if (g.Item1 is IRangeRelativeDateTime dateRange)
                {
                    Tuple<DateTime, DateTime> rangeDates = dateRange.GetRange();

                    docQuery.AddDateRange(rangeDates.Item1, rangeDates.Item2);

                    anyDateRangesAdded = true;
                }
            }

            if (!anyDateRangesAdded && checkConfigForDefault && documentDate.DefaultValue != null)
            {
                // The stored default is read as a range, so a default value that is not a range
                // throws here instead of being skipped.
                Tuple<DateTime, DateTime> rangeDates = ((IRangeRelativeDateTime)Utilities.ConvertStringToValue(InputDataType.RelativeDateRange, documentDate.DefaultValue)).GetRange();
                docQuery.AddDateRange(rangeDates.Item1, rangeDates.Item2);
                anyDateRangesAdded = true;
            }

            return anyDateRangesAdded;
        }

        /// <summary>
        /// Each supplied document type is added first and counts as searchable. Every keyword field
        /// with a numeric ID is added as a display keyword whether or not it has a parameter.
        /// Conditions are added only for Single or Range fields. The result is true if any document
        /// type or keyword condition was added.
        /// </summary>
        public static bool AddKeywordsToQuery(Session session, DocumentQuery docQuery, ExecuteQueryParams args, CustomFieldXmlConfig keywordConfig, IEnumerable<DocumentType> docTypes = null)
        {
            bool anySearchableItems = false;
            if (docTypes != null)
            {
                foreach (DocumentType docType in docTypes)
                {
                    docQuery.AddDocumentType(docType);
                    anySearchableItems = true;
                }
            }

            IEnumerable<CustomFieldInfo> keywordFields = keywordConfig.Where(f => f.Source == FieldSource.Keyword);
            foreach (CustomFieldInfo fieldInfo in keywordFields)
            {
                long keywordId;

                // Non-numeric IDs are skipped because Convert.ToInt64 on the next line would throw
                // on them.
                if (!long.TryParse(fieldInfo.ID, out keywordId))
                {
                    continue;
                }

                var keyType = KeywordType.FromID(args.ReportingDataSource, Convert.ToInt64(fieldInfo.ID));
                docQuery.AddDisplayKeywordType(keyType);

                if (fieldInfo.ParameterType == ParameterType.Range || fieldInfo.ParameterType == ParameterType.Single)
                {
                    string columnId = "keyword" + fieldInfo.ID;

                    // Any parameter with this column ID takes precedence over the default, even if
                    // all its values are null and GetParameterValues yields nothing, in which case
                    // no condition is added for the field.
                    if (args.DynamicParameters.Any(parm => parm.ID == columnId))
                    {
                        foreach (Tuple<object, KeywordOperator, KeywordRelation> g in GetParameterValues(args.DynamicParameters, columnId, fieldInfo))
                        {
                            anySearchableItems |= AddKeywordsToQueryImpl(docQuery, keyType, g.Item1, g.Item2, g.Item3);
                        }
                    }
                    else if (fieldInfo.DefaultValue != null)
                    {
                        // The default is passed unconverted, with the default operator and
                        // relation.
                        anySearchableItems |= AddKeywordsToQueryImpl(docQuery, keyType, fieldInfo.DefaultValue);
                    }
                }
            }
            return anySearchableItems;
        }

        /// <summary>
        /// Returns true when a condition was added. Float keywords are compared as decimal and
        /// Double keywords as double. Types not listed here add nothing and return false.
        /// </summary>
        private static bool AddKeywordsToQueryImpl(DocumentQuery docQuery, KeywordType keyType, object value, KeywordOperator keywordOperator = default(KeywordOperator), KeywordRelation keywordRelation = default(KeywordRelation))
        {
            ReportDataTypeCode reportDataType = GetReportDataTypeForDocumentQuery(keyType.DataType);

            switch (reportDataType)
            {
                case ReportDataTypeCode.Float:
                    docQuery.AddKeyword(keyType.ID, Convert.ToDecimal(value), keywordOperator, keywordRelation);
                    return true;
                case ReportDataTypeCode.Double:
                    docQuery.AddKeyword(keyType.ID, Convert.ToDouble(value), keywordOperator, keywordRelation);
                    return true;
                case ReportDataTypeCode.Date:
                case ReportDataTypeCode.DateTime:
                    // A date keyword needs a relative range. Its own operator and relation are
                    // ignored, and a non-range value adds nothing and returns false.
                    if (value is IRangeRelativeDateTime dateRange)
                    {
                        Tuple<DateTime, DateTime> rangeDates = dateRange.GetRange();

                        // Create range condition
                        docQuery.AddKeyword(keyType.ID, rangeDates.Item1, KeywordOperator.GreaterThanOrEqual, KeywordRelation.None);
                        // A range from S to E becomes two conditions: keyword >= S with no
                        // relation, then keyword <= E joined by And.
                        docQuery.AddKeyword(keyType.ID, rangeDates.Item2, KeywordOperator.LessThanOrEqual, KeywordRelation.And);
                        return true;
                    }
                    return false;
                case ReportDataTypeCode.Int64:
                    docQuery.AddKeyword(keyType.ID, Convert.ToInt64(value), keywordOperator, keywordRelation);
                    return true;
                case ReportDataTypeCode.String:
                    // This is a direct cast, so a value that is not a string throws instead of
                    // being converted.
                    docQuery.AddKeyword(keyType.ID, (string)value, keywordOperator, keywordRelation);
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Lazily yields one tuple for each non-null parameter whose ID matches. A null parameter
        /// list yields nothing. Because it is an iterator, no filtering or conversion runs until
        /// the caller enumerates it, and each enumeration repeats the work.
        /// </summary>
        internal static IEnumerable<Tuple<object, KeywordOperator, KeywordRelation>> GetParameterValues(
            this IEnumerable<IInputParameter> parameters, string parameterID, CustomFieldInfo configObject)
        {
            if (parameters == null)
            {
                yield break;
            }

            foreach (IInputParameter parmValueFromUser in parameters.Where(ip => ip.ID == parameterID))
            {
                if (parmValueFromUser.Value != null)
                {
                    object parmValue = null;

                    // For DateRange and DateTimeRange fields, a value that is already a relative
                    // range object is kept as it is.
                    if (configObject.DataType == ReportingDashboards.Shared.Enumerations.InputDataType.DateRange ||
                        configObject.DataType == ReportingDashboards.Shared.Enumerations.InputDataType.DateTimeRange)
                    {
                        if (parmValueFromUser.Value is IRangeRelativeDateTime)
                        {
                            parmValue = parmValueFromUser.Value;
                        }
                    }

                    if (parmValue == null)
                    {
                        // Any other value is converted from its ToString form according to the
                        // field's configured data type.
                        parmValue = Utilities.ConvertStringToValue(configObject.DataType, ((object)parmValueFromUser.Value).ToString());
                    }

                    yield return
                        Tuple.Create(
                            parmValue,
                            parmValueFromUser.LogicalOperator.GetKeywordOperator(),
                            parmValueFromUser.BinaryOperator.GetKeywordRelation());
                }
            }
        }

        /// <summary>
        /// Resolves the service on every call and passes true. FieldDisplayColumns passes false for
        /// the same lookup.
        /// </summary>
        public static ReportDataTypeCode GetReportDataTypeForDocumentQuery(this KeywordDataType type)
        {
            return ReportingDashboardsProvider.GetRequiredService<IReportDataTypeCodeService>().GetReportDataTypeCode(type, true);
        }

        /// <summary>
        /// Currency keywords are parsed with the item's own currency format when CurrencyFormatID
        /// is nonzero, otherwise with defaultCurrencyFormat. The parsed decimal is then converted
        /// to the item's input data type. If parsing fails, the method returns without setting the
        /// column, so the row keeps its earlier value. Non-currency values are converted directly
        /// from the item's string.
        /// </summary>
        public static void SetKeywordColumnValue(this IRDDataRow row, Session session, long keywordID, ICurrencyFormat defaultCurrencyFormat, DocumentDisplayItem item)
        {
            //convert value based on type, set value in row
            object convertedValue;

            if (item.KeywordType.IsCurrencyKind)
            {
                if (item.CurrencyFormatID != 0)
                {
                    if (session.CurrencyFormatProvider.GetCurrencyFormatByID(item.CurrencyFormatID).TryParseLocalizedString(item.Value, out decimal num) == LocalizedStringParseResult.Success)
                    {
                        convertedValue = Utilities.ConvertStringToValue(item.DataType.GetInputDataType(false), num.ToString());
                        row.TrySetColumnValue("keyword" + item.KeywordType.ID, convertedValue);
                        return;
                    }
                }
                else if (defaultCurrencyFormat.TryParseLocalizedString(item.Value, out decimal num) == LocalizedStringParseResult.Success)
                {
                    convertedValue = Utilities.ConvertStringToValue(item.DataType.GetInputDataType(false), num.ToString());
                    row.TrySetColumnValue("keyword" + item.KeywordType.ID, convertedValue);
                    return;
                }
            }
            else
            {
                Meldanix.ReportingDashboards.Shared.Enumerations.InputDataType dataType = item.DataType.GetInputDataType(false);
                convertedValue = Utilities.ConvertStringToValue(dataType, item.Value);
                //set relative date time to actual date, because document name/value pairs are stored as actual datetime
                if (dataType == InputDataType.Date || dataType == InputDataType.DateTime)
                {
                    if (convertedValue != null)
                    {
                        // The double cast throws if the converted value is not a single relative
                        // date. If the value yields no dates, FirstOrDefault stores
                        // DateTime.MinValue.
                        row.TrySetColumnValue<DateTime>("keyword" + item.KeywordType.ID, ((IRelativeDateTime)(ISingleRelativeDateTime)convertedValue).GetDates().FirstOrDefault());
                        return;
                    }
                }
                // This line is also reached by a date value that converted to null, which stores
                // null in the column.
                row.TrySetColumnValue("keyword" + item.KeywordType.ID, convertedValue);
            }
        }

        /// <summary>
        /// Describes a keyword type as a Field element with the keyword's ID and localized name, an
        /// empty prefix, Keyword source, and its currency format. It can be a parameter by default.
        /// </summary>
        public static Element ToFieldConfigurationElement(KeywordType type)
        {
            return ToFieldConfigurationElement(
                type.ID.ToString(),
                type.NameLocalized,
                string.Empty,
                FieldSource.Keyword,
                type.DataType.GetInputDataType(true),
                type.CurrencyFormatID);
        }

        public static Element ToFieldConfigurationElement(string id, string name, string prefix, FieldSource source, InputDataType dataType, long currencyFormatID = 0L, bool canBeParameter = true)
        {
            // Source and data type are stored as their long enum values.
            return new Element("Field")
            {
                ["id"] = id,
                ["name"] = name,
                ["source"] = (long)source,
                ["datatype"] = (long)dataType,
                ["currencyid"] = currencyFormatID,
                ["canbeparameter"] = canBeParameter,
                ["prefix"] = prefix
            };
        }

        /// <summary>
        /// Copies only the three parameter settings shown. All other properties of the destination
        /// are left unchanged.
        /// </summary>
        public static void CopyTo(this CustomFieldInfo sourceObject, CustomFieldInfo destinationObject)
        {
            // Copy settings that may have been set programmatically
            destinationObject.IsParameterRequired = sourceObject.IsParameterRequired;
            destinationObject.ParameterType = sourceObject.ParameterType;
            destinationObject.AllowMultiples = sourceObject.AllowMultiples;
        }

        /// <summary>
        /// Builds one column per keyword field with a numeric ID, in configuration order, named
        /// with the same "keyword" ID used by SetKeywordColumnValue. The list is built eagerly
        /// before it is returned.
        /// </summary>
        public static IEnumerable<QueryColumn> FieldDisplayColumns(string dataSourceName, CustomFieldXmlConfig xmlConfig)
        {
            var columns = new List<DocumentQueryEngine.QueryColumnImpl>();
            IReportDataTypeCodeService dataTypeCodeResolver = ReportingDashboardsProvider.GetRequiredService<IReportDataTypeCodeService>();

            // 1) Get the keywords
            IEnumerable<CustomFieldInfo> keywordFields = xmlConfig.Where(f => f.Source == FieldSource.Keyword);
            foreach (CustomFieldInfo fieldInfo in keywordFields)
            {
                long keywordId;
                if (!long.TryParse(fieldInfo.ID, out keywordId))
                {
                    continue;
                }

                var keyType = KeywordType.FromID(dataSourceName, Convert.ToInt64(fieldInfo.ID));

                ReportDataTypeCode reportDataType = dataTypeCodeResolver.GetReportDataTypeCode(keyType.DataType, false);

                columns.Add(new DocumentQueryEngine.QueryColumnImpl(reportDataType, "keyword" + keyType.ID, keyType.NameLocalized));
            }

            return columns;
        }

        /// <summary>
        /// Returns a document type InputDefinition for table designer definition. Does not include AllowedProviders in the definition.
        /// </summary>
        /// <returns>A document type input definition.</returns>
        internal static InputDefinition CreateDocumentTypeInputDefinition()
        {
            // A single, required instance with no choice of logical or binary operator that still
            // allows selecting several document types. Its values are reverse auto-filled from
            // "itemtypegroupnum".
            return new InputDefinition(FenteLor.doctype.Columns.ITEMTYPENUM, InputDataType.IntegerLookup)
            {
                AllowMultipleInstanceBinaryOp = false,
                AllowSelectibleLogicalOperator = false,
                EnableMultipleInstances = false,
                AllowMultipleSelections = true,
                ReverseAutoFillSources = "itemtypegroupnum".AsEnumerable(),
                Caption = Strings.GetString("STR_RC_DOCUMENTTYPE"),
                HelpText = Strings.GetString("STR_RS_LARGE_DOCTYPE_SELECTION_WARNING"),
                InputRequired = true
            };
        }
    }
}
