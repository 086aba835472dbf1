/*
 * Signals that an action was refused because a request's items are invalid. Unlike the other ROI
 * security exceptions it takes no arguments, so its detail message names no request or user.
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
    public class ROIRequestItemsInvalidSecurityException : ROISecurityException
    {
        /// <summary>
        /// Raised when a request's items fail validation before an action.
        /// </summary>
        public ROIRequestItemsInvalidSecurityException()
            :
            base(string.Format(
                     "Action cannot be performed because the request items are invalid."))
        {
            // The user sees the localized text for this key, while Message keeps the fixed English
            // sentence.
            UserErrorMessage = Strings.GetString("STR_RC_ROI_REQUEST_ITEMS_NOT_VALID");
        }
    }
}
