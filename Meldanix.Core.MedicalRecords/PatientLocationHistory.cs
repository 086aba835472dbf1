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
using System;



namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The PatientLocationHistory represents a snapshot of the patients location for a passed in point in time.
    /// This object is never persisted to the db.
    /// </summary>
    public class PatientLocationHistory
    {
        /// <summary>
        /// This is the default constructor.  All it does is construct empty strings for all location values, and
        /// DateTime.Now for the date value
        /// </summary>
        public PatientLocationHistory()
        {
            // Location strings start empty rather than null, so callers can compare without null
            // checks; Room stays null.
            Date = DateTime.Now;
            Bed= string.Empty;
            Facility = string.Empty;
            Unit = string.Empty;
        }

        public PatientLocationHistory(PatientLocationHistory parent)
        {
            // Copies field by field; parent must not be null.
            Date = parent.Date;
            Bed = parent.Bed;
            Facility = parent.Facility;
            Unit = parent.Unit;
            Room = parent.Room;
        }

        public DateTime Date
        {
            get;
            set;
        }

        public string Bed
        {
            get;
            set;
        }

        public string Facility
        {
            get;
            set;
        }

        /// <summary>
        /// The room by default will always be null, because it doesn't exist yet
        /// </summary>
        public string Room
        {
            get;
            set;
        }

        public string Unit
        {
            get;
            set;
        }

        /// <summary>
        /// This will create a PatientLocationHistory object with what the current patient location is.
        /// </summary>
        internal static PatientLocationHistory GetCurrent(Session session, long chartID)
        {
            Chart chart = Chart.FromId(session, chartID, true);
            PatientLocationHistory result = new PatientLocationHistory();
            // Missing chart values become empty strings, matching the default constructor, except
            // Room which is copied as is and may be null.
            result.Bed = chart.Bed ?? string.Empty;
            if (chart.Facility == null)
            {
                result.Facility = string.Empty;
            }
            else
            {
                result.Facility = chart.Facility.Name ?? string.Empty;
            }
            // The snapshot is stamped with the current local time, not a chart date.
            result.Date = DateTime.Now;
            if (chart.Unit == null)
            {
                result.Unit = string.Empty;
            }
            else
            {
                result.Unit = chart.Unit.Name ?? string.Empty;
            }
            result.Room = chart.Room;
            return result;
        }
    }
}
