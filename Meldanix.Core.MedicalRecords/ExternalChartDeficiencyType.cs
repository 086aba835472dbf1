/*
 * Wraps one chartfcytype row as a deficiency type with a display name, short message, name,
 * numeric id and a DeficiencyType enum kept as a long. GetExternalChartDeficiencyTypes serves the
 * per-datasource list through CoreUtility's collection cache and reuses one static loader
 * delegate. The list's FindFromType then picks the entry for a given DeficiencyType, and its
 * Message becomes the chart type text when an external deficiency is created.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
	public class ExternalChartDeficiencyType : CoreDataObjectContainerSessionBased<chartfcytype>,
		IDataIndexed, IDataIndexedById, IDataIndexedByName
	{
		public ExternalChartDeficiencyType() { }

        /// <summary>
        /// Session-bound constructor; the parameterless one leaves Session unset.
        /// </summary>
        public ExternalChartDeficiencyType(Session session)
        {
            Session = session;
        }

        public string DisplayName
		{
			get { return dataObject.dfcydisplayname; }
			set { dataObject.dfcydisplayname = value; }
		}

		private long Flags
		{
			get { return dataObject.flags; }
		}

		public long ID
		{
			get { return dataObject.dfcytypenum; }
			set { dataObject.dfcytypenum = value; }
		}

		public string Message
		{
			get { return dataObject.dfcyshortmessage; }
			set { dataObject.dfcyshortmessage = value; }
		}

		public string Name
		{
			get { return dataObject.dfcytypename; }
			set { dataObject.dfcytypename = value; }
		}

		/// <summary>
		/// The enum is cast straight to and from the stored long. A stored number with no matching
		/// enum member comes back as that raw value, without an error, and then fails to match in
		/// FindFromType.
		/// </summary>
		public DeficiencyType Type
        {
            get { return (DeficiencyType)dataObject.dfcytype; }
            set { dataObject.dfcytype = (long)value; }
        }

        /// <summary>
        /// Returns the per-datasource collection through CoreUtility under
        /// CacheKey.ExternalChartDeficiencyTypes; the loader below supplies it when the collection
        /// is not already held.
        /// </summary>
        public static ExternalChartDeficiencyTypeList GetExternalChartDeficiencyTypes(string datasource)
        {
            return CoreUtility.GetDatasourceCollection(datasource, _externalChartDeficiencyTypesLoader, CacheKey.ExternalChartDeficiencyTypes);
        }
        
        /// <summary>
        /// Private and reached through the static delegate. Each call builds a new data access
        /// object for the named datasource and returns its whole list.
        /// </summary>
        private static ExternalChartDeficiencyTypeList ExternalChartDeficiencyTypesLoader(string datasource)
        {
            var dataAccess = new ExternalChartDeficiencyTypeDataAccess(datasource);
            return dataAccess.GetExternalChartDeficiencyTypes();
        }

        /// <summary>
        /// Static delegate handed to GetDatasourceCollection; it wraps
        /// ExternalChartDeficiencyTypesLoader, so it is built once per process rather than once per
        /// call.
        /// </summary>
        private static DatasourceLoader<ExternalChartDeficiencyTypeList> _externalChartDeficiencyTypesLoader = new DatasourceLoader<ExternalChartDeficiencyTypeList>(ExternalChartDeficiencyTypesLoader);
    }
}
