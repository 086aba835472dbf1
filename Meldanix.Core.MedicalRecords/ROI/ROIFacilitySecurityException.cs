/*
 * Signals that a user lacks access to a facility. Its three constructors accept the facility as a
 * name, a numeric ID or an ROIFacility object. All three build the same detail message format and
 * set the same localized UserErrorMessage key.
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
    public class ROIFacilitySecurityException : ROISecurityException
    {
        /// <summary>
        /// Takes the facility name as given, so a null name yields empty text inside the
        /// parentheses.
        /// </summary>
        public ROIFacilitySecurityException(string user, string facility)
            :
            base(string.Format("User ({0}) does not have access to facility ({1})", user, facility))
        {
            UserErrorMessage = Strings.GetString("STR_RC_ROI_USER_NO_ACCESS_FACILITY");
        }
        
        /// <summary>
        /// Used when only the facility key is known, and the ID is formatted as a number in the
        /// message.
        /// </summary>
        public ROIFacilitySecurityException(string user, long facilityID)
            :
            base(string.Format("User ({0}) does not have access to facility ({1})", user, facilityID))
        {
            UserErrorMessage = Strings.GetString("STR_RC_ROI_USER_NO_ACCESS_FACILITY");
        }
        
        /// <summary>
        /// facility must not be null, because its Name is read while the message is being built.
        /// </summary>
        public ROIFacilitySecurityException(string user, ROIFacility facility)
            :
            base(string.Format("User ({0}) does not have access to facility ({1})", user, facility.Name))
        {
            UserErrorMessage = Strings.GetString("STR_RC_ROI_USER_NO_ACCESS_FACILITY");
        }
    }
}
