using System.Globalization;
using System.Text;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Arguments used when a data provider is unshared.
    /// </summary>
    public class DataProviderAccessRevokedArgs : DataProviderArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataProviderAccessRevokedArgs"/> class.
        /// </summary>
        /// <param name="dataProviderID">The ID of the data provider the revocation is on.</param>
        /// <param name="usernum">The ID of the user who access is revoked.</param>
        /// <param name="usertype">The type of the user who access is revoked.</param>
        public DataProviderAccessRevokedArgs(long dataProviderID, long usernum, long usertype) : 
            base(dataProviderID)
        {
            // No column detail is kept, so a revocation message names only the user or group.
            this.UserNum = usernum;
            this.UserType = usertype;
        }

        /// <summary>
        /// Gets the user ID.
        /// </summary>
        public long UserNum { get; set; }

        /// <summary>
        /// Gets the user type.
        /// </summary>
        public long UserType { get; set; }

        /// <summary>
        /// Gets the <see cref="DataProviderLogActions"/> of this action.
        /// </summary>
        public override DataProviderLogActions DataProviderLogAction
        {
            get { return DataProviderLogActions.DataProviderUnsharedFromUser; }
        }

        /// <summary>
        /// Gets a string describing this logged event.
        /// </summary>
        /// <param name="culture">The current culture.</param>
        /// <returns>A string which describes this logged event.</returns>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            // A non-zero user type means a user group, and zero means a single user.
            if (this.UserType != 0)
                return Localization.Strings.GetString("STR_RS_LOGENTRY_DATAPROVIDER_REVOKE_ACCESS_FOR_USERGROUP", culture, this.UserNum); // Access to data provider revoked for usergroup {0}.
            else
                return Localization.Strings.GetString("STR_RS_LOGENTRY_DATAPROVIDER_REVOKE_ACCESS_FOR_USER", culture, this.UserNum); // Access to data provider revoked for user {0}.
        }
    }
}
