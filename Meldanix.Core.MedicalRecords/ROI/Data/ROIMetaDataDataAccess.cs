/*
 * Reads the release-of-information metadata rows through a fresh data operation from the base
 * class, taking no parameters and keeping no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common;
namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    internal class ROIMetaDataDataAccess : DataAccessBase
    {
        public ROIMetaDataDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        /// <summary>
        /// Reads every metadata row with no filter or ordering.
        /// </summary>
        public ROIMetaDataList GetROIMetaData()
        {
            // No conditions or order clause are passed, so the list type argument alone drives the
            // read.
            return NewDataOperation().SelectList<ROIMetaDataList>();
        }
    }
}
