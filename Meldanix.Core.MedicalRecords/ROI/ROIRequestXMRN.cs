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
    /// Class that represents a single ROIRequestXMRNDO object in the 
    /// database. This class contains properties and methods for manipulating the individual record.
    /// </summary>
    public class ROIRequestXMRN :
        CoreDataObjectContainerSessionBased<roirequestxmrn>
    {
        #region Data Properties

        /// <summary>RequestID</summary>
        /// <value>A Key that uniquely identifies this object.</value>
        public long RequestID
        {
            get { return dataObject.roirequestnum; }
            set { dataObject.roirequestnum = value; }
        }

        /// <summary>MRID</summary>
        /// <value>A Key that uniquely identifies this object.</value>
        public long MRID
        {
            get { return dataObject.mrnum; }
            set { dataObject.mrnum = value; }
        }

        #endregion

        public ROIRequestXMRN() : base()
        {
        }

        /// <summary>
        /// Builds the link together with its chart from rows already read, so no second lookup is
        /// needed.
        /// </summary>
        public ROIRequestXMRN(Session session, roirequestxmrn dataObject, medrec medrecDO) : base()
        {
            this.dataObject = dataObject;
            MedicalRecord = new MedicalRecord(session, medrecDO);
        }

        /// <summary>
        /// Loads the charts linked to several requests in one call.
        /// </summary>
        public static ROIRequestXMRNList GetForRequestIDs(Session session, IEnumerable<long> requestIDs)
        {
            ROIRequestXMRNDataAccess daObj = new ROIRequestXMRNDataAccess(session);
            return daObj.GetForRequestIDs(requestIDs);
        }

        public MedicalRecord MedicalRecord { get; private set; }
    }
}
