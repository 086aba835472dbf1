using Meldanix;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Facade;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.MedicalRecords.Data;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// This is a container for the chartcolhist data object
    /// </summary>
    public class PatientLocationHistoryChange : CoreDataObjectContainerSessionBased<chartcolhist>
    {
        /// <summary>
        /// Returns a list of PatientLocationHistoryChange objects given the chartid
        /// </summary>
        /// <param name="session">The session our database object exists in</param>
        /// <param name="chartID">The integer representation of the chart that has had its location changed over the years</param>
        public static PatientLocationHistoryChangeList GetPatientLocationHistoryChangeList(Session session,
            long chartID)
        {
            PatientLocationHistoryDataAccess plhDataAccess = new PatientLocationHistoryDataAccess(session);
            return plhDataAccess.GetPatientLocationHistoryChangeList(chartID);
        }

        /// <summary>
        /// Returns a compiled list of all the changes that have been made over the years
        /// </summary>
        /// <param name="session">The session our database object exists in</param>
        /// <param name="chartID">The integer representation of the chart that has had its location changed over the years</param>
        public static PatientLocationHistoryList GetPatientLocationHistoryList(Session session, long chartID)
        {
            MRMModule module = new MRMModule(session);
            return module.Common.GetPatientLocationHistoryList(chartID);
        }

        /// <summary>
        /// Compiles all the objects returned from the db into groups, one for each history set.
        /// </summary>
        internal static SortedDictionary<long, List<PatientLocationHistoryChange>> compileChangeGroups(
            PatientLocationHistoryChangeList changeList)
        {
            SortedDictionary<long, List<PatientLocationHistoryChange>> dictionary =
                new SortedDictionary<long, List<PatientLocationHistoryChange>>();
            foreach (PatientLocationHistoryChange change in changeList)
            {
                // The first row of a set creates its list; later rows join it, keeping database
                // order inside each set.
                if (!dictionary.ContainsKey(change.HistorySet))
                {
                    dictionary.Add(change.HistorySet, new List<PatientLocationHistoryChange>());
                    dictionary[change.HistorySet].Add(change);
                }
                else
                {
                    dictionary[change.HistorySet].Add(change);
                }
            }
            return dictionary;
        }

        public PatientLocationHistoryChange()
        { }

        /// <summary>
        /// Property to access the database column
        /// </summary>
        public DateTime Date
        {
            get { return dataObject.datechanged; }
        }

        /// <summary>
        /// Property to access the database column
        /// </summary>
        public long HistorySet
        {
            get { return dataObject.charthistsetnum; }
        }

        /// <summary>
        /// Property to access the database column
        /// </summary>
        public ChartMetaDataType Field
        {
            get { return (ChartMetaDataType)dataObject.fieldnum; }
        }

        /// <summary>
        /// Property to access the database column
        /// </summary>
        public string Value
        {
            // Returns the old value from before the change, not the new one.
            get
            {
                string value = string.Empty;
                switch (Field)
                {
                    case ChartMetaDataType.Facility:
                        // Facility and Unit store a foreign key, so each read of Value runs a
                        // lookup in this Session.
                        long facilityID = dataObject.oldfkeyval;
                        value = MedicalFacility.FromID(Session, facilityID).Name;
                        break;

                    case ChartMetaDataType.Room:
                        value = dataObject.oldstrval;
                        break;

                    case ChartMetaDataType.Unit:
                        long unitID = dataObject.oldfkeyval;
                        value = MedicalUnit.FromID(Session, unitID).Name;
                        break;

                    case ChartMetaDataType.Bed:
                        value = dataObject.oldstrval;
                        break;
                }
                // Fields other than facility, room, unit or bed give an empty string.
                return value;
            }
        }
    }
}
