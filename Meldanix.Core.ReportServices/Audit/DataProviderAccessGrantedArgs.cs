using System.Text;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Arguments used when a data provider is shared.
    /// </summary>
    public class DataProviderAccessGrantedArgs : DataProviderArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataProviderAccessGrantedArgs"/> class.
        /// </summary>
        /// <param name="dataProviderID">The ID of the data provider to which access is being granted.</param>
        /// <param name="usernum">The ID of the user to which the access is being granted.</param>
        /// <param name="usertype">The type of the user to which the access is being granted.</param>
        /// <param name="columnName">Name of the database column that was updated.</param>
        /// <param name="columnValue">Value placed in the database column.</param>
        public DataProviderAccessGrantedArgs(long dataProviderID, long usernum, long usertype, string columnName = null, object columnValue = null) : 
            base(dataProviderID)
        {
            // Column name and value may be null; their absence selects the plain shared message.
            this.UserNum = usernum;
            this.UserType = usertype;
            this.ColumnName = columnName;
            this.ColumnValue = columnValue;
        }

        /// <summary>
        /// Gets the user ID to which the data provider is being shared.
        /// </summary>
        public long UserNum { get; set; }

        /// <summary>
        /// Gets the user type to which the data provider is being shared.
        /// </summary>
        public long UserType { get; set; }

        /// <summary>
        /// Gets Database column name.
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// Gets Value of the column.
        /// </summary>
        public object ColumnValue { get; set; }

        /// <summary>
        /// Gets the <see cref="DataProviderLogActions"/> of this action.
        /// </summary>
        public override DataProviderLogActions DataProviderLogAction
        {
            get { return DataProviderLogActions.DataProviderSharedWithUser; }
        }

        /// <summary>
        /// Gets a string describing this logged event.
        /// </summary>
        /// <param name="culture">The current culture.</param>
        /// <returns>A string which describes this logged event.</returns>
        public override string GetFormattedMessage(CultureInfo culture)
        {

            // Detailed wording is used only when both the column name and the value are present.
            if (this.ColumnName != null && this.ColumnValue != null)
            {
                if (this.ColumnName == "flags")
                {
                    // These labels are fetched without the culture argument, unlike the enclosing
                    // message.
                    string accessLevelString;
                    // The unbox needs ColumnValue boxed as DataProviderXUserFlags or its
                    // underlying type; otherwise InvalidCastException is thrown. Without
                    // FullControl the level is always shown as execute-only.
                    if (Common.FlagUtility.IsFlagSet((DataProviderXUserFlags)this.ColumnValue, DataProviderXUserFlags.FullControl))
                        accessLevelString = Localization.Strings.GetString("STR_RS_FULL_CONTROL");
                    else
                        accessLevelString = Localization.Strings.GetString("STR_RS_EXECUTE_ONLY");

                    // Any non-zero user type selects the user-group wording.
                    if (this.UserType != 0)
                        return Localization.Strings.GetString("STR_RS_LOGENTRY_GRANTED_ACCESS_LEVEL_FOR_USERGROUP", culture, this.UserNum, accessLevelString); // For {0}, granted {1} access level to data provider.
                    else
                        return Localization.Strings.GetString("STR_RS_LOGENTRY_GRANTED_ACCESS_LEVEL_FOR_USER", culture, this.UserNum, accessLevelString); // For {0}, granted {1} access level to data provider.
                }
                else
                {
                    // Columns other than flags are written raw by name and value.
                    if (this.UserType != 0)
                        return Localization.Strings.GetString("STR_RS_LOGENTRY_DATAPROVIDER_GRANT_ACCESS_TO_USERGROUP_WITH_COLUMN", culture, this.UserNum, this.ColumnName, this.ColumnValue); // Access to data provider granted with usergroup {0},  {1} = {2}.
                    else
                        return Localization.Strings.GetString("STR_RS_LOGENTRY_DATAPROVIDER_GRANT_ACCESS_TO_USER_WITH_COLUMN", culture, this.UserNum, this.ColumnName, this.ColumnValue); // Access to data provider granted with user {0}, {1} = {2}.
                }
            }
            else
            {
                // With no column detail, only the fact of sharing is logged.
                if (this.UserType != 0)
                    return Localization.Strings.GetString("STR_RS_LOGENTRY_DATAPROVIDER_GRANT_ACCESS_TO_USERGROUP", culture, this.UserNum); // Data Provider shared with usergroup {0}.
                else
                    return Localization.Strings.GetString("STR_RS_LOGENTRY_DATAPROVIDER_GRANT_ACCESS_TO_USER", culture, this.UserNum); // Data Provider shared with user {0}.
            }
        }
    }
}
