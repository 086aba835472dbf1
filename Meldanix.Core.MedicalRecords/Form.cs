using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.MedicalRecords.DataConstants;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Types.Emit;
using System;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>Represents a form.</summary>
    [VirtualColumn("itemtypename", DataType.Varchar, 66, Property = "_name", DefaultValue = "")]
    public class Form : CoreDataObjectContainerDataSourceBased<FenteLor.medrecforms>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed
    {
        #region Protected

        /// <summary>
        /// One loader per form list. CoreUtility caches each result per data source under its own
        /// CacheKey, so a loader runs only when that cache entry is missing.
        /// </summary>
        private static DatasourceLoader<FormList> _physicianQueryLoader = new DatasourceLoader<FormList>(PhysicianQueryLoader);
        private static DatasourceLoader<FormList> _missingFormDfcyLoader = new DatasourceLoader<FormList>(MissingFormDfcLoader);
        private static DatasourceLoader<FormList> _allFormsLoader = new DatasourceLoader<FormList>(AllFormsLoader);

        /// <summary>
        /// Loads a list of forms which are configured as the Physician Query forms
        /// </summary>
        private static FormList PhysicianQueryLoader(string datasource)
        {
            // A new data access object is built for each load. It is bound to the datasource name
            // passed in by the cache.
            FormDataAccess formDataAccess = new FormDataAccess(datasource);
            return formDataAccess.GetPhysicianQueryForms();
        }

        /// <summary>
        /// Loads a list of forms which are configured as the Missing Documents forms
        /// </summary>
        private static FormList MissingFormDfcLoader(string datasource)
        {
            FormDataAccess formDataAccess = new FormDataAccess(datasource);
            return formDataAccess.GetMissingFormDeficiencyForms();
        }

        /// <summary>
        /// Loads every form for the datasource. The result is cached under CacheKey.MRMAllForms.
        /// </summary>
        private static FormList AllFormsLoader(string datasource)
        {
            FormDataAccess formDataAccess = new FormDataAccess(datasource);
            return formDataAccess.GetAllForms();
        }
        #endregion

        #region Private

        Session _session = null;
        /// <summary>
        /// Filled through the "itemtypename" virtual column declared on the class. It defaults to
        /// "", so Name is never null before loading.
        /// </summary>
        string _name = "";
        #endregion

        #region Public constructor
        /// <summary>
        /// Do not use.
        /// </summary>
        [Obsolete("Do not use.", true)]
        public Form()
        {
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Raw flags value from the medrecforms row, exposed without interpretation.
        /// </summary>
        internal long Flags
        {
            get { return dataObject.flags; }
        }

        /// <summary>Gets the database identifier of the form.</summary>
        /// <value>The ID of the form.</value>
        /// <seealso cref="Form.Name"/>
        public long ID
        {
            get
            {
                return dataObject.itemtypenum;
            }
        }

        /// <summary>Gets the name of the form.</summary>
        /// <value>The name of the form.</value>
        /// <seealso cref="Form.ID"/>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        public long Sequence
        {
            get
            {
                return dataObject.seqnum;
            }
        }

        /// <summary>
        /// The object's session, for indirect access to the database.
        /// </summary>
        /// <value>The session.</value>
        public object Session
        {
            get { return _session; }

            // Any value that is not a Session is stored as null rather than raising an error.
            set { _session = value as Session; }
        }

        /// <summary>Gets the database identifier of the form.</summary>
        /// <value>The ID of the form.</value>
        [Obsolete("Use ID instead.")]
        public long DocTypeID
        {
            get
            {
                return dataObject.itemtypenum;
            }
        }

        /// <summary>Get a form name.</summary>
        /// <value>The name of the form.</value>
        [Obsolete("Use Name instead.")]
        public string DocTypeName
        {
            get
            {
                return _name;
            }
        }
        #endregion

        /// <summary>
        /// Get a collection of forms configured as Physician Query Forms for the provided datasource
        /// </summary>
        public static FormList GetPhysicianQueryForms(string datasource)
        {
            // Callers share the cached list for a datasource. Changes made to it are seen by later
            // callers of the same datasource.
            return CoreUtility.GetDatasourceCollection<FormList>(datasource, _physicianQueryLoader, CacheKey.MRMPhysicianQueryForms);
        }

        public static FormList GetMissingFormDeficiencyForms(string datasource)
        {
            // Same caching pattern as GetPhysicianQueryForms, keyed by
            // CacheKey.MRMMissingFormDeficincies.
            return CoreUtility.GetDatasourceCollection<FormList>(datasource, _missingFormDfcyLoader, CacheKey.MRMMissingFormDeficincies);
        }

        public static FormList GetAllForms(string datasource)
        {
            // Same caching pattern, keyed by CacheKey.MRMAllForms.
            return CoreUtility.GetDatasourceCollection<FormList>(datasource, _allFormsLoader, CacheKey.MRMAllForms);
        }
    }
}

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The <see cref="FormList"/> class represents a collection 
    /// of <see cref="Form"/> objects.
    /// </summary>
    public class FormList : DataObjectList<Form>
    {
    }
}
