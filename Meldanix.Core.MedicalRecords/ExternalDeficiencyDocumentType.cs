/*
 * Wraps one extdfcydoctype row with a string document type id, a numeric ID and a name.
 * GetDocumentTypes serves the per-datasource list through CoreUtility's collection cache, and one
 * static loader delegate reads it from the data access layer. FromID searches that cached list by
 * a numeric id, so it costs no query once the list is held.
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
	public class ExternalDeficiencyDocumentType : CoreDataObjectContainerSessionBased<extdfcydoctype>,
		IDataIndexed, IDataIndexedById, IDataIndexedByName
	{
		public ExternalDeficiencyDocumentType() { }

        public ExternalDeficiencyDocumentType(Session session)
        {
            Session = session;
        }

        /// <summary>
        /// A string column, separate from the numeric ID; FromID takes a long and is not given this
        /// value.
        /// </summary>
        public string DocumentTypeID
		{
			get { return dataObject.extdfcydoctypeid; }
			set { dataObject.extdfcydoctypeid = value; }
		}

        public long ID
        {
            get { return dataObject.extdoctypenum; }
            set { dataObject.extdoctypenum = value; }
        }

		public string Name
		{
			get { return dataObject.extdoctypename; }
			set { dataObject.extdoctypename = value; }
		}
		
		/// <summary>
		/// The collection is cached per datasource under CacheKey.ExternalDeficiencyDocumentTypes
		/// and built by the loader below on demand.
		/// </summary>
		public static ExternalDeficiencyDocumentTypeList GetDocumentTypes(string datasource)
		{
			return CoreUtility.GetDatasourceCollection(datasource, _externalDeficiencyDocumentTypesLoader, CacheKey.ExternalDeficiencyDocumentTypes);
		}
		
        /// <summary>
        /// Private and used only by the static delegate below; each call reads the full list for
        /// the datasource through a new data access object.
        /// </summary>
        private static ExternalDeficiencyDocumentTypeList ExternalDeficiencyDocumentTypesLoader(
            string datasource)
        {
            var dataAccess = new ExternalDeficiencyDocumentTypeDataAccess(datasource);
            return dataAccess.GetExternalDeficiencyDocumentTypes();
        }

        /// <summary>
        /// Looks up by numeric ID within the cached collection; Find's result on no match comes
        /// from the list.
        /// </summary>
        public static ExternalDeficiencyDocumentType FromID(string datasource, long documentTypeId)
		{
			return GetDocumentTypes(datasource).Find(documentTypeId);
		}
		
        /// <summary>
        /// Initialized with the type before any static member runs, so GetDocumentTypes hands the
        /// same delegate instance to the cache on every call.
        /// </summary>
        private static DatasourceLoader<ExternalDeficiencyDocumentTypeList> _externalDeficiencyDocumentTypesLoader = new DatasourceLoader<ExternalDeficiencyDocumentTypeList>(ExternalDeficiencyDocumentTypesLoader);
    }
}
