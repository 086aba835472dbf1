/*
 * Wraps one mrdiagrelgroup record as read-only group number, code and description, and adds a
 * combined display string. The static lookup builds a data-access object on the caller's session
 * and returns whatever groups it finds for the given chart.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix;
using Meldanix.Types;
using Meldanix.Data.Legacy;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords
{
    public class DiagnosisRelatedGroup : CoreDataObjectContainerSessionBased<Schema.mrdiagrelgroup>
    {
        public DiagnosisRelatedGroup() : base() { }

        public long ID 
        { 
            get { return this.dataObject.diagrelgroupnum; }
        }

        public string Code
        {
            get { return this.dataObject.diagrelgroup; }
        }

        public string Description
        {
            get { return this.dataObject.diagrelgroupdesc; }
        }

        public string DiagnosisRelatedCodeWithDescription
        {
            // For example, Code "470" and Description "Joint care" give "470 - Joint care"; a null
            // part is formatted as an empty string, leaving "470 - ".
            get { return string.Format("{0} - {1}", this.Code, this.Description); }
        }

        public static DiagnosisRelatedGroupList GetDiagnosisRelatedGroups(Session session, long chartID)
        {
            // A new data-access object is created on each call, bound to the session passed in.
            DiagnosisRelatedGroupDataAccess dao = new DiagnosisRelatedGroupDataAccess(session);
            return dao.GetDiagnosisRelatedGroups(chartID);
        }
    }

    public class DiagnosisRelatedGroupList : DataObjectList<DiagnosisRelatedGroup> { }
}
