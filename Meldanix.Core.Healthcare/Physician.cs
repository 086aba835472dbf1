using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// A basic abstraction of the core 'Physician' object.
    /// </summary>
    public class Physician
        : CoreDataObjectContainerDataSourceBased<physicianinfo>
    {
        /// <summary>
        /// Create a new Physician that is not yet saved.
        /// </summary>
        public Physician()
        { }

        /// <summary>
        /// Gets or sets the full name of the physician
        /// </summary>
        public string FullName
        {
            get
            {
                return dataObject.fullphysname;
            }
            set
            {
                dataObject.fullphysname = value;
            }
        }

        /// <summary>
        /// Gets the full name of the physician followed by " - " and the PhysicianID if PhysicianID is not empty.
        /// </summary>
        public string FullNameWithPhysicianID
        {
            // The separator is added only when PhysicianID is non-empty, so a physician without an
            // ID shows just the full name.
            get { return string.Format("{0}{1}{2}", FullName, PhysicianID.IsNullOrEmpty() ? "" : " - ", PhysicianID); }
        }

        /// <summary>
        /// Gets or sets the ID/number of the physician
        /// </summary>
        public string PhysicianID
        {
            get
            {
                return dataObject.physnumber;
            }
            set
            {
                dataObject.physnumber = value;
            }
        }

        /// <summary>
        /// Gets the ID of the associated User object
        /// </summary>
        public long UserID
        {
            get
            {
                return dataObject.usernum;
            }
        }

        /// <summary>
        /// Gets the physicians (if any) that have the given chart as a consulting physician
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource</param>
        /// <param name="chartIDs">The IDs of the charts to get the consultant physicians of</param>
        /// <returns>A dictionary of the physicians (if any) that have the given charts as a consulting physician, organized by charts</returns>
        public static Dictionary<long, HashSet<Physician>> GetConsultingPhysiciansByChartID(string dataSourceName, IEnumerable<long> chartIDs)
        {
            // Results are grouped by chart ID; each chart maps to a set of its consulting
            // physicians.
            return new Data.PhysicianDataAccess(dataSourceName).GetConsultingPhysiciansByChartID(chartIDs);
        }

        /// <summary>
        /// Gets the Physician object corresponding with the given User ID
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource</param>
        /// <param name="userID">The user ID</param>
        /// <returns>The Physician object corresponding with the given User ID, or null</returns>
        public static Physician GetPhysicianByUserID(string dataSourceName, long userID)
        {
            // This goes through the physician service on every call rather than through the cached
            // list from GetPhysicians.
            return new Services.PhysicianService().GetPhysicianByUserID(dataSourceName, userID);
        }

        /// <summary>
        /// Gets the list of all physicians in the datasource; generally used to display physicians in lists and order groups by physician.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource</param>
        /// <returns>the list of all physicians on the datasource</returns>
        public static PhysicianList GetPhysicians(string dataSourceName)
        {
            // The full physician list is cached per data source under Medical_PhysicianCache, so
            // later changes show only after that entry is cleared.
            return CoreUtility.GetDatasourceCollection<PhysicianList>(dataSourceName, dsn => new Data.PhysicianDataAccess(dsn).GetPhysicians(), CacheKey.HealthcarePhysicians);
        }
    }

    /// <summary>
    /// A core object that encapsulates a list of <see cref="Physician"/> objects.
    /// </summary>
    public class PhysicianList
        : DataObjectList<Physician>
    { }
}
