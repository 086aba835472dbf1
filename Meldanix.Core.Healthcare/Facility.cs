using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Core.Healthcare.Services;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Healthcare
{
	/// <summary>
	/// Represents a Facility in the database.
	/// </summary>
	public class Facility :
	  CoreDataObjectContainerDataSourceBased<medfacility>,
	  IDataIndexed,
	  IDataIndexedById,
	  IDataIndexedByName
	{
		/// <summary>
		/// Initializes a new instance of an Facility object.
		/// </summary>
		public Facility()
		{
			// Gives a new facility a backing row object, so ID and Name can be set before the
			// facility is saved.
			dataObject = new medfacility();
		}

		/// <summary>
		/// Initializes a new instance of a Facility object with an existing facility table object.
		/// </summary>
		public Facility( string dataSourceName, medfacility facility )
		{
			// Wraps the row it is given rather than copying it, so any setter changes that same
			// object.
			this.dataObject = facility;
			base.DataSourceName = dataSourceName;
		}

        /// <summary>
        /// Facility ID.
        /// </summary>
        public long ID
        {
            get
            {
                return dataObject.facilitynum;
            }
            set
            {
                dataObject.facilitynum = value;
            }
        }

        /// <summary>
        /// Facility Name.
        /// </summary>
        public string Name
        {
            get
            {
                return dataObject.facilityname;
            }
            set
            {
                dataObject.facilityname = value;
            }
        }

        /// <summary>
        /// Gets the DataSource's FacilityList.
        /// </summary>
        public static FacilityList GetFacilities( string dataSourceName )
        {
            // Returns every facility in the data source.
            return new FacilityService()
              .GetFacilities( dataSourceName );
        }
        /// <summary>
        /// Gets the DataSource's FacilityList from ChartFacility
        /// </summary>
        public static HashSet<Facility> GetFacilities( string dataSourceName, long mpiID )
        {
            // Returns only the facilities linked to this patient index. It uses a set rather than
            // a FacilityList.
            return new FacilityDataAccess( dataSourceName )
                        .GetFacilities( mpiID );
        }

    }

	/// <summary>
	/// Represents a list of facilities.
	/// </summary>
	public class FacilityList : DataObjectList<Facility>
	{
        /// <summary>
        /// Initializes a new instance of an empty <see cref="FacilityList"/>.
        /// </summary>
        public FacilityList() : base() { }
	}
}
