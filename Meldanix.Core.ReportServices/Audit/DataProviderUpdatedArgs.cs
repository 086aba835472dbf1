using System;
using System.Globalization;
using System.Text;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Arguments used when a data provider is updated.
    /// </summary>
    public class DataProviderUpdatedArgs : DataProviderArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataProviderUpdatedArgs" /> class.
        /// </summary>
        /// <param name="DataProviderID">The ID of the data provider.</param>
        /// <param name="dataProviderName">The name of the data provider.</param>
        /// <param name="columnName">Name of the database column that was updated.</param>
        /// <param name="columnValue">Value placed in the database column.</param>
        public DataProviderUpdatedArgs(long DataProviderID, string dataProviderName, string columnName = null, object columnValue = null) : base(DataProviderID)
        {
            this.DataProviderName = dataProviderName;
            this.ColumnName = columnName;
            this.ColumnValue = columnValue;
        }

        /// <summary>
        /// Gets the data provider name.
        /// </summary>
        public string DataProviderName { get; private set; }

        /// <summary>
        /// Gets Database column name.
        /// </summary>
        public string ColumnName { get; private set; }

        /// <summary>
        /// Gets Value of the column.
        /// </summary>
        public object ColumnValue { get; private set; }

        /// <summary>
        /// Gets the <see cref="DataProviderLogActions"/> of this action.
        /// </summary>
        public override DataProviderLogActions DataProviderLogAction
        {
            get { return DataProviderLogActions.DataProviderUpdated; }
        }

        /// <summary>
        /// Gets a string describing this logged event.
        /// </summary>
        /// <param name="culture">The current culture.</param>
        /// <returns>A string which describes this logged event.</returns>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            // If either the column name or the value is missing, the shorter message without
            // column detail is used.
            if (this.ColumnName == null || this.ColumnValue == null)
            {
                return Localization.Strings.GetString("STR_RS_LOGENTRY_DATAPROVIDER_UPDATED", culture, this.DataProviderName); // Data Provider {0} was updated successfully.
            }
            else
            {
                // The column name is translated to a readable label, but the value is formatted as
                // it is.
                return Localization.Strings.GetString("STR_RS_LOGENTRY_DATAPROVIDER_UPDATED_WITH_COLUMN", culture, this.DataProviderName, this.GetReadableColumnName(this.ColumnName), this.ColumnValue); // Data Provider {0} was updated successfully: {1} = {2}).
            }
        }

        private string GetReadableColumnName(string columnName)
        {
            // Matching is case-sensitive against the lowercase column names; anything else is
            // labelled Unknown.
            switch (columnName)
            {
                case "cachettl":
                    // These labels are fetched without a culture, unlike the message that contains
                    // them, so they may not follow the log locale.
                    return Localization.Strings.GetString("STR_RS_CACHE_TIME_TO_LIVE"); // "Cache Time to Live";

                case "createdate":
                    return Localization.Strings.GetString("STR_RS_CREATE_DATE"); // Create Date

                case "flags":
                    return Localization.Strings.GetString("STR_RS_FLAGS"); // Flags

                case "helptext":
                    return Localization.Strings.GetString("STR_RS_DESCRIPTION"); // Description

                case "lastmodified":
                    return Localization.Strings.GetString("STR_RS_MODIFIED_DATE"); // Modified Date

                case "maxresultlimit":
                    return Localization.Strings.GetString("STR_RS_MAX_RESULT_LIMIT"); // Max Result Limit

                case "obblobnum":
                    return Localization.Strings.GetString("STR_RS_STORAGE_ID"); // Storage ID

                case "queryengineid":
                    return Localization.Strings.GetString("STR_RS_DATA_PROVIDER_TYPE"); // Data Provider Type

                case "rptdataprovidername":
                    return Localization.Strings.GetString("STR_RS_DATA_PROVIDER_NAME"); // Data Provider Name

                case "rptprovidernum":
                    return Localization.Strings.GetString("STR_RS_DATA_PROVIDER_ID"); // Data Provider ID

                case "usernum":
                    return Localization.Strings.GetString("STR_RS_CREATE_USER"); // Create User

                default:
                    return Localization.Strings.GetString("STR_RS_UNKNOWN"); // Unknown
            }
        }
    }
}
