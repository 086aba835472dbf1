/*
 * Signals that the current user tried to act on an ROI request without holding its lock. It puts
 * the request ID and user name into the detail message and a localized string into
 * UserErrorMessage.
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
    public class ROIRequestLockSecurityException : ROISecurityException
    {
        /// <summary>
        /// Raised when the user acts on a request without holding its lock.
        /// </summary>
        public ROIRequestLockSecurityException(string userName, long requestID)
            :
            base(string.Format("Request ({0}) must be locked by current user ({1}) to perform action", requestID,
                               userName))
        {
            // Code that shows errors to the user should read this rather than Message, which holds
            // the detail meant for logs.
            UserErrorMessage = Strings.GetString("STR_RC_ROI_REQUEST_NOT_LOCKED_BY_USER");
        }
    }
}
