/*
 * Signals that an ROI request includes at least one chart the named user cannot access. Message
 * carries an English detail with the request ID and user, and UserErrorMessage carries a localized
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public class ROIChartSecurityException : ROISecurityException
    {
        /// <summary>
        /// Raised when a request holds a chart the user is not allowed to open.
        /// </summary>
        public ROIChartSecurityException(string user, long requestID)
            :
            base(string.Format("ROI Request ({0}) contains one or more charts that User ({1}) does not have access to",
                               requestID, user))
        {
            // Set after the base constructor runs, so callers read the localized text from
            // UserErrorMessage rather than from Message.
            UserErrorMessage = Strings.GetString("STR_RC_ROI_USER_NO_ACCESS_CHART");
        }
    }
}
