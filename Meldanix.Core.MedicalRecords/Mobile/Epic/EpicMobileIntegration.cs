using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Core.Healthcare;
using Meldanix.Core.Medical.Mobile.DataAccess;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Mobile.Epic
{
    /// <summary>
    /// Deficiency that also records the document type of the related item.
    /// </summary>
    public class EpicDocumentDeficiency : DocumentDeficiency
    {
        internal EpicDocumentDeficiency( Session session, docdeficiency def, chart cht, itemdata doc ) : base( session, def, cht )
        {
            _documentTypeID = doc.itemtypenum;

            // Access the note property so things initialize properly
            _ = Note;
        }
    }

    public class MobileEpicIntegration
    {
        /// <summary>
        /// Returns list of Epic Deficiencies filtered out based on Epic Physician ID
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="physicianID">Epic Physician ID that we want to filter by</param>
        /// <returns>List of filtered Epic Deficiencies</returns>
        public static DocumentDeficiencyList GetDeficiencies( Session session, long physicianID )
        {
            MobileDocumentDeficiencyDataAccess da = new MobileDocumentDeficiencyDataAccess( session );
            return da.GetEpicDeficienciesForEpicPhysician( physicianID );
        }
    }
}
