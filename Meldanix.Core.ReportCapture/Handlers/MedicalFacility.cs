/*
 * Each static lookup creates a MedicalFacilityDataAccess on the session's data source and wraps
 * the row it returns, so the results follow that session. The properties read and write the
 * wrapped medfacility row directly, and changes stay in that row.
 */
using Schema = FenteLor;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Common;
using Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportCapture.Handlers
{
    /// <summary>
    /// Wraps one facility row, exposing its display name and HL7 name.
    /// </summary>
    public class MedicalFacility
    {
        private readonly Schema.medfacility _medFacility;

        public MedicalFacility(Schema.medfacility medFacility)
        {
            // Rejecting a null row here lets every property use _medFacility without checks.
            Guard.VerifyArgumentNotNull(medFacility, "medFacility");
            _medFacility = medFacility;
        }

        public long ID
        {
            get { return _medFacility.facilitynum; }
            set { _medFacility.facilitynum = value; }
        }

        public string Name
        {
            get { return _medFacility.facilityname; }
            set { _medFacility.facilityname = value; }
        }

        public string HL7Name
        {
            get { return _medFacility.facilitynamehl7; }
            set { _medFacility.facilitynamehl7 = value; }
        }

        /// <summary>
        /// Returns null for a blank name or when no row matches. The name is compared with both the
        /// facility name and the HL7 name columns, and the first matching row is used.
        /// </summary>
        public static MedicalFacility GetFacility(Session session, string facilityName)
        {
            var dataAccess = new MedicalFacilityDataAccess(session);
            return dataAccess.GetFacility(facilityName);
        }

        /// <summary>
        /// Returns 0 when no facility has that name, so callers cannot tell a missing facility from
        /// ID 0.
        /// </summary>
        public static long GetFacilityID(Session session, string facilityName)
        {
            // Each call builds its own data access object, and with it a new database context.
            var dataAccess = new MedicalFacilityDataAccess(session);
            var facility = dataAccess.GetFacility(facilityName);
            if (facility != null)
            {
                return facility.ID;
            }
            return 0;
        }

        /// <summary>
        /// Returns null when no row has that ID.
        /// </summary>
        public static MedicalFacility GetFacility(Session session, long id)
        {
            var dataAccess = new MedicalFacilityDataAccess(session);
            return dataAccess.GetFacility(id);
        }
    }
}
