/*
 * Defines the general ROI security exception: it keeps the caller's technical message and gives
 * users one fixed localized error text.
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
using System.Text;
using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public class ROIGeneralSecurityException : ROISecurityException
    {
        public ROIGeneralSecurityException(string message)
            :
            base(message)
        {
            // Every instance gets the same user-facing text, whatever message was passed in.
            UserErrorMessage = Strings.GetString("STR_RC_ERROROCCURRED");
        }
    }
}
