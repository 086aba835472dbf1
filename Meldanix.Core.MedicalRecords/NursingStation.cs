/*
 * Represents a nursing station row with an ID, a display name and an HL7 name. The full list of
 * stations for each data source is kept in the data-source cache under the NursingStation key and
 * built through a static loader delegate that reads all rows. Lookup by ID goes through that
 * cached list, and if the ID is missing it evicts the cache entry once and looks again.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Linq;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    public class NursingStation : CoreDataObjectContainerSessionBased<Schema.nursingstation>, IDataIndexed, IDataIndexedById, IDataIndexedByName
    {
        public NursingStation() { }

        public long ID
        {
            get { return dataObject.nursestationnum; }
            set { dataObject.nursestationnum = value;}
        }

        public string Name
        {
            get { return dataObject.nursestationname; }
            set { dataObject.nursestationname = value; }
        }

        /// <summary>
        /// Internal so that NursingStationList can match incoming HL7 names against it.
        /// </summary>
        internal string HL7Name
        {
            get { return dataObject.nursestationhl7; }
            set { dataObject.nursestationhl7 = value; }
        }

        public static NursingStationList GetNursingStations(string datasource)
        {
            // The loader delegate and cache key are passed together, so the list can be built from
            // the data source when the cache has to supply it.
            return CoreUtility.GetDatasourceCollection<NursingStationList>(datasource, _nursingStationsLoader, CacheKey.NursingStation);
        }

        private static NursingStationList NursingStationsLoader(string datasource)
        {
            NursingStationDataAccess DA = new NursingStationDataAccess(datasource);
            return DA.All();
        }

        /// <summary>
        /// A single static delegate wraps NursingStationsLoader and is reused by every
        /// GetNursingStations call.
        /// </summary>
        private static DatasourceLoader<NursingStationList> _nursingStationsLoader = new DatasourceLoader<NursingStationList>(NursingStationsLoader);

        public static NursingStation FromID(Session session, long id)
        {
            NursingStation nursingStation = GetNursingStations(session.DataSourceName).Find(id);

            // Only positive IDs trigger a reload, so a zero or negative ID returns null without
            // touching the cache.
            if (nursingStation == null && id > 0)
            {
                // Example: station 42 is added after the list was cached; the first Find returns
                // null, the entry is evicted, and the reloaded list finds it.
                DataSource.GetCache(session.DataSourceName).RemoveItem(CacheKey.NursingStation, true);
                nursingStation = GetNursingStations(session.DataSourceName).Find(id);
            }

            return nursingStation;
        }
    }
}
