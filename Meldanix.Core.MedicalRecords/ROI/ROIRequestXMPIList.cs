using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Class that represents a collection of ROIRequestXMPIDO objects. This class
    /// derives from DataObjectList.
    /// </summary>
    public class ROIRequestXMPIList
       : DataObjectList<ROIRequestXMPI>
    {
        /// <summary>
        /// A list of links from a request to patients, each carrying its MasterPatientIndex.
        /// </summary>
        public ROIRequestXMPIList() : base()
        {
        }
    }
}
