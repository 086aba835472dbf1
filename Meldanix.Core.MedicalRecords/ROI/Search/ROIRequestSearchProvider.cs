/*
 * Searches release of information requests by handing the search fields to a data-access object
 * built on the session, with a second overload that drops the truncation flag.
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
using Meldanix.Common.MedicalRecords; 
using Meldanix.Core.MedicalRecords.ROI.Search.Data;
using Meldanix.Core.MedicalRecords.Serialization;

namespace Meldanix.Core.MedicalRecords.ROI.Search
{
    internal class ROIRequestSearchProvider
    {
        internal static ROIRequestList Search(Session session, ROISearchFieldList fields, out bool isTruncated)
        {
            // A new data-access object is made on every call, so no search state is kept between
            // calls.
            var searchProvider = new ROIRequestSearchProviderDataAccess(session);
            return searchProvider.Search(fields, out isTruncated);
        }

        /// <summary>
        /// This overload is for callers that do not need to know whether the results were cut
        /// short.
        /// </summary>
        internal static ROIRequestList Search(Session session, ROISearchFieldList fields)
        {
            bool isTruncated;
            // The flag is filled in by the first overload and then thrown away.
            return Search(session, fields, out isTruncated);
        }
    }
}
