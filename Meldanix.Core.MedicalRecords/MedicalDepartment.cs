using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords 
{
    using System.Collections.Generic;
    using Meldanix.Core.MedicalRecords.Data;
    using Logging.Legacy;
    using Schema = FenteLor;
    /// <summary>
    /// Medical Department for Charts
    /// </summary>
    public class MedicalDepartment : CoreDataObjectContainerSessionBased<Schema.meddepartment>, Meldanix.Data.Legacy.IDataIndexed, Meldanix.Data.Legacy.IDataIndexedById, ICoreObjectIndexedById, Meldanix.Data.Legacy.IDataIndexedByName, ICoreObjectIndexedByName
    {
        #region Constants
        /// <summary>
        /// The department with ID 1 is treated as the system "unspecified" department and is left
        /// out of the non-system list.
        /// </summary>
        public const long UnspecifiedDepartmentBugFixValue = 1;
        #endregion

        #region Constructor
        public MedicalDepartment()
            : base()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// 	The ID of the Medical Department	
        /// </summary>
        public long ID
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

        /// <summary>
        /// 	The Name of the Medical Department	
        /// </summary>
        public string Name 
        {
            get 
            {
                return this.dataObject.dptname;
            }
            set
            {
                this.dataObject.dptname = value;
            }
        }

        /// <summary>
        /// 	The HL7Name of the Medical Department
        /// </summary>
        public string HL7Name
        {
            get 
            {
                return this.dataObject.dptnamehl7;
            }
            set
            {
                this.dataObject.dptnamehl7 = value;
            }
        }
        #endregion

        #region System Loader
        private static MedicalDepartmentProvider medicaldeptLoader(string datasource)
        {
            return new MedicalDepartmentProvider(datasource);
        }

        /// <summary>
        /// The provider, not the list, is cached, so both the full and the non-system lists are
        /// built together and cleared together.
        /// </summary>
        private static DatasourceLoader<MedicalDepartmentProvider> _medicalDepartmentsLoader = new DatasourceLoader<MedicalDepartmentProvider>(medicaldeptLoader);
        #endregion

        #region Static Methods
        public static MedicalDepartmentList GetAllMedicalDepartments( string datasource )
        {
            return getCachedMedicalDepartmentProvider( datasource ).AllMedicalDepartments;
        }

        public static MedicalDepartmentList GetNonSystemMedicalDepartments( string datasource )
        {
            return getCachedMedicalDepartmentProvider( datasource ).AllNonSystemMedicalDepartments;
        }

        private static MedicalDepartmentProvider getCachedMedicalDepartmentProvider( string datasource )
        {
            // The cache is per datasource under CacheKey.MedicalDepartments; the provider is built
            // only when no entry is present.
            return 
                CoreUtility.GetDatasourceCollection<MedicalDepartmentProvider>( datasource, _medicalDepartmentsLoader, CacheKey.MedicalDepartments );            
        }

        public static MedicalDepartment FromID(Session session, long id)
        {
            MedicalDepartment dpt = GetAllMedicalDepartments( session.DataSourceName ).Find( id );

            // A miss for a positive ID clears the cache once and reloads, so a department inserted
            // after the cache was filled can still be found. IDs of zero or below never cause a
            // reload, and a second miss returns null.
            if( dpt == null && id > 0) //If not found, then force a cache refresh in case this is a newly inserted medical department
            {
                DataSource.GetCache( session.DataSourceName ).RemoveItem( CacheKey.MedicalDepartments, true );
                dpt = GetAllMedicalDepartments( session.DataSourceName ).Find( id );
            }

            return dpt;
        }
        #endregion

        #region Nested Classes
       
        /// <summary>
        /// A class used to contain a set of medical departments. Because all of the methods executed in MedicalDepartment are static,
        /// we need a single class that we can store as an object in memory. We use this class to store the results of internal calls
        /// to load lists of MedicalDepartments. Note that it is OK to be passing these around internally, since the DCO itself
        /// will be created in outside code. In other words, if anyone wants to create a DCO, they call an instance method of 
        /// MedicalDepartment, which specifically calls a constructor for outside code.
        /// </summary>
        private class MedicalDepartmentProvider
        {        
            public MedicalDepartmentList AllMedicalDepartments{ get; private set; }

            public MedicalDepartmentList AllNonSystemMedicalDepartments{ get; private set; }

            public MedicalDepartmentProvider( string dataSourceName )
            {
                loadAllMedicalDepartments( dataSourceName );
                // Must run after the full list is loaded, because the non-system list is filtered
                // from it.
                loadAllNonSystemMedicalDepartments();
            }
        
            private void loadAllMedicalDepartments( string datasource )
            {
                Data.MedicalDepartmentDataAccess accessor = new Data.MedicalDepartmentDataAccess( datasource );
                this.AllMedicalDepartments = accessor.All();
            }

            private void loadAllNonSystemMedicalDepartments()
            {
                this.AllNonSystemMedicalDepartments = new MedicalDepartmentList();

                //from allMedicalDepartments, add those whose ID is not 1
                AllNonSystemMedicalDepartments.AddRange(
                    this.AllMedicalDepartments.FindAll (
                        delegate(MedicalDepartment d) { return( ( d.ID != MedicalDepartment.UnspecifiedDepartmentBugFixValue ) ); } ) );
            }
        }
        #endregion
    }
}
