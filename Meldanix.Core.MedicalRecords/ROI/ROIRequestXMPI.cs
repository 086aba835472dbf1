using System;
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
using System.Collections.Generic;

using Meldanix.Core.MedicalRecords.ROI.Data;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Class that represents a single ROIRequestXMPIDO object in the 
    /// database. This class contains properties and methods for manipulating the individual record.
    /// </summary>
    public class ROIRequestXMPI :
        CoreDataObjectContainerSessionBased<roirequestxmpi>
    {
        #region Data Properties

        /// <summary>RequestID</summary>
        /// <value>A Key that uniquely identifies this object.</value>
        public long RequestID
        {
            get { return dataObject.roirequestnum; }
            set { dataObject.roirequestnum = value; }
        }

        /// <summary>MPIID</summary>
        /// <value>The master patient index number.</value>
        public long MPIID
        {
            get { return dataObject.mpinum; }
            set { dataObject.mpinum = value; }
        }

        #endregion

        public ROIRequestXMPI() : base()
        {
        }

        /// <summary>
        /// Builds the link together with its patient index record from rows already read, so no
        /// second lookup is needed.
        /// </summary>
        public ROIRequestXMPI(Session session, roirequestxmpi dataObject, mstrptindex mstrptindexDO) : base()
        {
            this.dataObject = dataObject;
            MasterPatientIndex = new MasterPatientIndex(session, mstrptindexDO);
        }

        /// <summary>
        /// Loads the patients linked to several requests in one call.
        /// </summary>
        public static ROIRequestXMPIList GetForRequestIDs(Session session, IEnumerable<long> requestIDs)
        {
            ROIRequestXMPIDataAccess daObj = new ROIRequestXMPIDataAccess(session);
            return daObj.GetForRequestIDs(requestIDs);
        }

        public MasterPatientIndex MasterPatientIndex { get; private set; }
    }
}
