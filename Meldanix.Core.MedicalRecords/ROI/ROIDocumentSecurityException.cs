/*
 * Signals that a user cannot see one or more documents attached to an ROI request. The detail
 * message names the user first and the request ID second, unlike the chart exception, and a
 * localized string goes to UserErrorMessage.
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
    public class ROIDocumentSecurityException : ROISecurityException
    {
        /// <summary>
        /// Raised when a document attached to a request is outside what the user may see.
        /// </summary>
        public ROIDocumentSecurityException(string user, long requestID)
            :
            base(string.Format("User ({0}) does not have access to one or more documents attached to ROI Request ({1})",
                               user,
                               requestID))
        {
            // Without this assignment UserErrorMessage would stay null, because the base class
            // never sets it.
            UserErrorMessage = Strings.GetString("STR_RC_ROI_USER_NO_ACCESS_DOCUMENT");
        }
    }
}
