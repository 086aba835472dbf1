/*
 * Represents a medical location row that ties together a facility, a department and a unit, and
 * loads the full location list for a data source. GetMedicalLocations hands a shared loader and a
 * cache key to CoreUtility.GetDatasourceCollection, and the loader reads every row through
 * MedicalLocationDataAccess.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Summary description for MedicalLocation.
	/// </summary>
	public class MedicalLocation : CoreDataObjectContainerSessionBased<medlocation>, IDataIndexed
	{
		/// <summary>
		/// Created once and shared by every data source; it wraps MedicalLocationsLoader so the
		/// collection helper can call it.
		/// </summary>
		private static readonly DatasourceLoader<MedicalLocationList> _medicalLocationsLoader = new DatasourceLoader<MedicalLocationList>( MedicalLocationsLoader );

		/// <summary>
		/// the constructor
		/// </summary>
		public MedicalLocation() : base()
		{
		}

		public long ID
		{
			get
			{
				return this.dataObject.medlocationnum;
			}
			set
			{
				this.dataObject.medlocationnum = value;
			}
		}

		public string Name
		{
			get
			{
				// MedicalLocation doesn't have a name
				// property on the table.
				//
				// this property will always be empty.
				return "";
			}
		}

		public long FacilityID
		{
			get
			{
				return this.dataObject.facilitynum;
			}
			set
			{
				this.dataObject.facilitynum = value;
			}
		}

		public long DepartmentID
		{
			get
			{
				return this.dataObject.dptnum;
			}
			set
			{
				this.dataObject.dptnum = value;
			}
		}

		public long UnitID
		{
			get
			{
				return this.dataObject.unitnum;
			}
			set
			{
				this.dataObject.unitnum = value;
			}
		}


		/// <summary>
		/// get the MedicalLocations
		/// </summary>
		/// <param name="datasource">string</param>
		public static MedicalLocationList GetMedicalLocations( string datasource )
		{
			// The list is stored under CacheKey.MedicalLocations for the given data source name.
			return CoreUtility.GetDatasourceCollection( datasource, _medicalLocationsLoader, CacheKey.MedicalLocations );
		}

		private static MedicalLocationList MedicalLocationsLoader( string datasource )
		{
			MedicalLocationDataAccess dataAccess = new MedicalLocationDataAccess( datasource );
			// Reads every location row for the named data source into a new list.
			return dataAccess.All();			
		}
	}
}
