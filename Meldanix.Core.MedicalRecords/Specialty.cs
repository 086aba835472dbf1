/*
 * Read-only specialty record backed by a providerspecialty data object, with static lookup by data
 * source. GetSpecialties passes a loader and a cache key to CoreUtility.GetDatasourceCollection.
 * The loader builds a SpecialtyDataAccess for the requested data source to read the list, and
 * FromID then searches that list by ID.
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
    /// <preliminary>This component is preliminary, and is subject to change. </preliminary>
    public class Specialty : 
        CoreDataObjectContainerSessionBased<providerspecialty>,
        IDataIndexed,
        IDataIndexedById,
        IDataIndexedByName
    {
        public Specialty()
        { }
        
        #region Properties

        /// <summary>
        /// ID, Name and Description read straight from the data object's columns and have no
        /// setters.
        /// </summary>
        public long ID
        {
            get
            {
                return dataObject.provspecialtynum;
            }
        }

        public string Name
        {
            get
            {
                return dataObject.provspecialtyname;
            }
        }

        public string Description
        {
            get
            {
                return dataObject.provspecialtydesc;
            }
        }

        #endregion

        public static SpecialtyList GetSpecialties(string datasource)
        {
            return CoreUtility.GetDatasourceCollection(datasource, _specialtyLoader, CacheKey.MRMSProviderSpecialties);
        }

        public static Specialty FromID(string datasource, long id)
        {
            // Fetches the list for the data source through GetSpecialties and returns whatever
            // SpecialtyList.Find yields for the ID.
            return GetSpecialties(datasource).Find(id);
        }

        #region Private Helpers

        private static SpecialtyList SpecialtyLoader(string datasource)
        {
            SpecialtyDataAccess dataAccess = new SpecialtyDataAccess(datasource);
            return dataAccess.GetSpecialties();
        }
        #endregion   

        #region Private Fields

        /// <summary>
        /// Static, so one loader instance serves every GetSpecialties call for every data source.
        /// </summary>
        private static DatasourceLoader<SpecialtyList> _specialtyLoader = new DatasourceLoader<SpecialtyList>(SpecialtyLoader);

        #endregion
    }
}
