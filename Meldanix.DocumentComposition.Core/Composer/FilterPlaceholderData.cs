/*
 * Turns a WorkView filter into table data for a document. getValue checks the license and
 * FilterID, and builds a filter query optionally tied to an object and its class. It then executes
 * the query and converts each result field to text according to its attribute type. Rows hold one
 * cell per view attribute in the filter's order, so they line up with the optional column headers.
 * Any failure while querying yields an empty table instead of an error.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Audit.DocumentComposition;
using Meldanix.Core.License;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.Logging;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using Strings = Meldanix.Localization.Strings;
using Meldanix.DocumentComposition.Composer;
using ILicenseManager = Meldanix.Core.License.ILicenseManager;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// PlaceholderContents stays empty; the produced data is the table returned by getValue.
    /// </summary>
    internal class FilterPlaceholderData : PlaceholderData, IFilterPlaceholderData
    {
        #region Default Constructor
        /// <summary>
        /// Lets the caller supply the license manager; the public constructor uses the one for the
        /// session's data source.
        /// </summary>
        internal FilterPlaceholderData(ISession session, ILicenseManager licenseManager)
        {
            Session = session;
            LicenseManager = licenseManager;
        }

        public FilterPlaceholderData(ISession session) : this(session, Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName)) { }

        #endregion

        #region Private Properties
        private ILicenseManager LicenseManager { get; }
        #endregion
        #region Implement abstract methods

        public override PlaceholderContents PlaceholderContents
        {
            get { return PlaceholderContents.Empty; }
        }

        #endregion
        #region Properties

        public long ClassID { get; set; }
        public long FilterID { get; set; }
        public long ObjectID { get; set; }
        public bool UseColumnNamesAsHeaders { get; set; }
        public bool ConstrainToParent { get; set; }
        /// <summary>
        /// Pipe-separated description of the current culture's currency format: symbol, first group
        /// size, group separator, decimal digits, decimal separator and the currency mask. For
        /// en-US this begins "$|3|,|2|.|", followed by the mask.
        /// </summary>
        private static string defaultCurrencyString
        {
            get
            {
                return (CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol +
                        $"|{(CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSizes)[0]}|" +
                        CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator +
                        $"|{CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits}|" +
                        CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator +
                        $"|{Utility.GetCurrencyMask()}");
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Parses the value's text with NumberStyles.Any in the current culture and formats it as
        /// currency using the format parsed from defaultCurrencyString. Text that is not a number
        /// makes Double.Parse throw FormatException.
        /// </summary>
        internal static string FormatCurrencyValue(object value)
        {
            if (StringUtils.IsNotNullOrEmpty(value.ToString()))
            {
                var numericValue = value.ToString();
                var currencyString = defaultCurrencyString;
                if (!string.IsNullOrEmpty(currencyString))
                {
                    var numberFormat = parseCurrencyString(currencyString);
                    return Double.Parse(numericValue, NumberStyles.Any).ToString("C", numberFormat);
                }
            }
            // DBNull.Value.ToString() is the empty string, so empty input gives an empty cell.
            return DBNull.Value.ToString();
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// Returns an empty string when WorkView is unlicensed, or null when no filter is set
        /// (FilterID below 1). Otherwise it returns a TableData that may have no rows.
        /// </summary>
        protected override object getValue()
        {
            if (!LicenseManager.IsProductLicensed(ServerProductCode.WorkView)) return String.Empty;

            if (FilterID < 1)
                return null;

            var tableData = new TableData();
            try
            {
                // An unknown filter ID leaves the table empty and adds no comment.
                var filter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(Session.DataSourceName, FilterID, false);
                if (filter != null)
                {
                    CreateFilterQueryProps queryProps = null;
                    if (ObjectID > 0)
                    {
                        // With ConstrainToParent and no class given, the class is looked up from
                        // the object and stored in ClassID, so later calls reuse it.
                        if (ConstrainToParent && ClassID <= 0)
                        {
                            var @class = ServiceProvider.GetRequiredService<IObjectServicePrivate>().GetClassForObjectId(Session, ObjectID);
                            if (@class != null)
                            {
                                ClassID = @class.ID;
                            }
                        }
                        queryProps = new CreateFilterQueryProps(Session, filter, ClassID, ObjectID);
                    }
                    else
                    {
                        queryProps = new CreateFilterQueryProps(Session, filter);
                    }

                    var filterQuery = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(queryProps);

                    // Constraining needs both IDs. A class without an object only logs a warning
                    // and saves an audit entry, and the query then runs unconstrained.
                    if (ConstrainToParent && ClassID > 0)
                    {
                        if (ObjectID > 0)
                            filterQuery.ConstrainToRelatedObject(ClassID, ObjectID);
                        else
                        {
                            Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition", "Object ID ({ObjectID}) either does not exist or is invalid.", ObjectID);
                            var entry = AuditEntry.NewEntry<DocCompRuntimeLogItem.InvalidObjectId>((Meldanix.Core.Session)Session);
                            entry.ObjectId = ObjectID;
                            entry.Save();
                        }
                    }

                    var queryResults = filterQuery.Execute();

                    // Headers come from each view attribute's localized heading, in the same order
                    // as the row cells built below.
                    tableData.UseColumnNamesAsHeaders = UseColumnNamesAsHeaders;
                    if (UseColumnNamesAsHeaders)
                    {
                        List<string> columnNames = new List<string>();
                        filter.ViewAttributes.Action(p =>
                        {
                            columnNames.Add(p.HeadingNameLocalized);
                        });
                        tableData.ColumnNames = columnNames;
                    }

                    foreach (ViewData result in queryResults)
                    {
                        List<string> values = new List<string>();
                        foreach (FilterViewAttribute viewAttribute in filter.ViewAttributes)
                        {
                            object value = null;
                            // A field missing from a result gives an empty cell, so every row
                            // keeps one cell per view attribute.
                            bool valueFound = result.TryGetFieldValueBy(viewAttribute.DataAddress, out value);
                            // Make conversion based on view attribute's type
                            if (valueFound)
                            {
                                var attribute = viewAttribute.GetAttribute();
                                // The value is passed as text, so the converter always receives a
                                // string.
                                var convertedValue = updateConvertedItemValue(value.ToString(), attribute, Session);
                                values.Add(convertedValue.ToString());
                            }
                            else
                            {
                                values.Add(string.Empty);
                            }
                        }

                        tableData.AddRow(values);
                    }
                    // The comment naming the filter is added only after every row was read without
                    // error.
                    Comments.Add(new DocCompComments(Strings.GetString("STR_DC_WorkView_Filter"), filter.NameLocalized));
                }
            }
            catch (Exception)
            {
                // Any exception in lookup, query or conversion discards the rows already added and
                // returns an empty table.
                Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition", "Could not retrieve value for placeholder: {FieldName}", Field.Name);
                tableData.Clear();
            }
            return tableData;
        }

        /// <summary>
        /// Formats one field's text for display by attribute type. Empty numeric, date and
        /// date-time values become the empty string through DBNull.Value.ToString().
        /// </summary>
        private static object updateConvertedItemValue(object value, IAttribute attribute, ISession session)
        {
            if (value == null) return string.Empty;
            switch (attribute.Type)
            {
                // Float and Integer are both converted with Convert.ToInt64 under the invariant
                // culture.
                case AttributeType.Float:
                case AttributeType.Integer:
                    if (StringUtils.IsNotNullOrEmpty(value.ToString()))
                    {
                        return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                    }
                    return DBNull.Value.ToString();
                case AttributeType.Date:
                    if (StringUtils.IsNotNullOrEmpty(value.ToString()))
                    {
                        var date = Convert.ToDateTime(value);
                        if (value != null)
                        {
                            // Short date pattern of the current culture.
                            return date.ToShortDateString();
                        }
                        return DBNull.Value.ToString();
                    }
                    return DBNull.Value.ToString();
                case AttributeType.DateTime:
                    if (StringUtils.IsNotNullOrEmpty(value.ToString()))
                    {
                        // Default DateTime.ToString, which uses the current culture.
                        return Convert.ToDateTime(value).ToString();
                    }
                    return DBNull.Value.ToString();
                case AttributeType.Boolean:
                    if (StringUtils.IsNotNullOrEmpty(value.ToString()))
                    {
                        // "1" or the localized true string gives "1"; anything else, including
                        // empty text, gives "0".
                        if (value.ToString() == "1" || value.ToString() == Strings.GetString("STR_RC_TRUE"))
                        {
                            return Convert.ToString(1, CultureInfo.InvariantCulture);
                        }
                    }
                    return Convert.ToString(0, CultureInfo.InvariantCulture);
                case AttributeType.Currency:
                    return FormatCurrencyValue(value);
                case AttributeType.Alphanumeric:
                    if (StringUtils.IsNotNullOrEmpty(value.ToString()))
                    {
                        // The mask is applied only when the attribute has one, its flags don't
                        // include ExcludeUserInterface and the provider finds it; otherwise the
                        // text is returned unchanged.
                        if (attribute.AttributeMaskId > 0)
                        {
                            if (!attribute.MaskFlags.IsFlagSet(AttributeMaskFlags.ExcludeUserInterface))
                            {
                                var mask = ServiceProvider.GetRequiredService<IAttributeMaskProvider>().FromID(session.DataSourceName, attribute.AttributeMaskId);
                                if (mask != null)
                                {
                                    return mask.ApplyAttributeMaskToValue(session, value.ToString());
                                }
                            }
                        }
                    }
                    return value;
                default:
                    return value;
            }
        }
        #endregion
    }
}
