using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;


namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Object used to insert orphaned document or delete orphaned documents job requests
    /// </summary>
    internal class OrphanedDocumentsJob : CoreDataObjectContainerDataSourceBased<mrorphandocsjobqueue>
    {
        /// <summary>
        /// The parameterless constructor is a compile error to call because every job needs a data
        /// source for its Save and Delete calls.
        /// </summary>
        [Obsolete("Do not use", true)]
        public OrphanedDocumentsJob()
        { }

        public OrphanedDocumentsJob(string dataSourceName)
        {
            // Each data-access call builds a fresh accessor from this name, so it must be set
            // before Save, Delete or any lookup.
            DataSourceName = dataSourceName;
        }

        public OrphanedDocumentsJob(string dataSourceName, mrorphandocsjobqueue dataObject) : base(dataObject)
        {
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// ClinicalContainerType
        /// </summary>
        public OrphanedDocumentsJobType JobType
        {
            // The job type is stored in the clinicalcontainernum column; any value read back is
            // cast unchecked, so an unknown number yields an undefined enum value.
            get { return (OrphanedDocumentsJobType)dataObject.clinicalcontainernum; }
            set { dataObject.clinicalcontainernum = (long)value; }
        }

        /// <summary>
        /// IDNumber
        /// </summary>
        public string IDNumber
        {
            get { return dataObject.idnumber; }
            set { dataObject.idnumber = value; }
        }

        /// <summary>
        /// Insert or update the OrphanedDocumentsJob
        /// </summary>
        public void Save()
        {
            OrphanedDocumentsJobQueueDataAccess dataAccess =
                new OrphanedDocumentsJobQueueDataAccess(DataSourceName);

            dataAccess.Save(this);
        }

        /// <summary>
        /// Delete the OrphanedDocumentsJob
        /// </summary>
        public bool Delete()
        {
            OrphanedDocumentsJobQueueDataAccess dataAccess =
                new OrphanedDocumentsJobQueueDataAccess(DataSourceName);

            return dataAccess.Delete(this);
        }

        /// <summary>
        /// Gets and attaches the next job available to process.
        /// </summary>
        internal static OrphanedDocumentsJob GetNextJobToProcess(string dataSourceName)
        {
            OrphanedDocumentsJobQueueDataAccess dataAccess =
                new OrphanedDocumentsJobQueueDataAccess(dataSourceName);

            return dataAccess.GetNextJobToProcess();
        }

        /// <summary>
        /// Determines of any of the enumerated documents have been just already attached
        /// and are about to be attached again (hint: async loading).
        /// </summary>
        internal static IEnumerable<long> GetPreviouslyAttachedDocumentIDs(string dataSourceName,
            IEnumerable<long> docIDs)
        {
            // Used to skip documents already attached so an async load does not attach them twice.
            OrphanedDocumentsJobQueueDataAccess dataAccess =
                new OrphanedDocumentsJobQueueDataAccess(dataSourceName);

            return dataAccess.GetPreviouslyAttachedDocumentIDs(docIDs);
        }
    }
}
