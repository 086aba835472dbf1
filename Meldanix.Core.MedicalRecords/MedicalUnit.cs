using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using System;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Data access object for the medunit table.
    /// </summary>
    [Serializable]
    public class MedicalUnit
        : CoreDataObjectContainerSessionBased<medunit>, IDataIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        public MedicalUnit()
        {
        }

        /// <summary>
        /// Get/Set the ID of the Medical Unit.
        /// </summary>
        public long ID
        {
            get { return dataObject.unitnum; }
            set { dataObject.unitnum = value; }
        }

        /// <summary>
        /// Get/Set the Name of the Medical Unit.
        /// </summary>
        public string Name
        {
            get { return dataObject.unitname; }
            set { dataObject.unitname = value; }
        }

        /// <summary>
        /// Get/Set the HL7 Name of the Medical Unit.
        /// </summary>
        internal string HL7Name
        {
            get { return dataObject.unitnamehl7; }
            set { dataObject.unitnamehl7 = value; }
        }

        /// <summary>
        /// Per-data-source cache of all units, shared by every session on that source.
        /// </summary>
        private static readonly DatasourceLoader<MedicalUnitList> _medicalUnitsLoader = MedicalUnitsLoader;

        public static MedicalUnitList GetMedicalUnits(string datasource)
        {
            return CoreUtility.GetDatasourceCollection(datasource,
                                                       _medicalUnitsLoader,
                                                       CacheKey.MedicalUnit);
        }

        private static MedicalUnitList MedicalUnitsLoader(string datasource)
        {
            MedicalUnitDataAccess dao = new MedicalUnitDataAccess(datasource);
            return dao.All();
        }


        /// <summary>
        /// Return a Medical Unit based on the given ID.
        /// </summary>
        public static MedicalUnit FromID(Session session, long id)
        {
            // We call GetMedicalUnits to make sure we have a collection and to trigger a reload if the OnBase Cache
            // displays we still need to update.
            MedicalUnit mu = MedicalUnit.GetMedicalUnits(session.DataSourceName).Find(id);
            //If we dont find the Medical Unit but we have a id that means its new to the system.
            if (mu == null && id > 0)
            {
                //Remove the cache that does not find our new MU and load a new RAC cache to get the updated list.
                DataSource.GetCache(session.DataSourceName).RemoveItem(CacheKey.MedicalUnit, true);
                mu = GetMedicalUnits(session.DataSourceName).Find(id);
            }
            return mu;
        }

        /// <summary>
        /// Fetch <see cref="MedicalUnit"/>s assigned to the session user.
        /// </summary>
        public static MedicalUnitList GetAssignedMedicalUnits(Session session)
        {
            // Cached in the session under the same key as the data-source-wide unit list, but in a
            // different cache. After the first call, changes to assignments are not picked up for
            // this session.
            if (!session.Cache.ContainsKey(CacheKey.MedicalUnit))
            {
                var allMedicalUnits = MedicalUnit.GetMedicalUnits(session.DataSourceName);
                var muxUserDaoObj = new MedicalUnitXUserDataAccess(session);
                MedicalUnitXUserList assignedMedicalUnits = muxUserDaoObj.ForUserID(session.User.ID);
                var sortedMedicalUnitList = new MedicalUnitList();
                // get assigned medical units
                MedicalUnitList muList = new MedicalUnitList();
                foreach (MedicalUnitXUser xmu in assignedMedicalUnits)
                {
                    //Compare Assigned Medical Units to all medical units to see if them is something we
                    //can use.
                    MedicalUnit medicalUnit = allMedicalUnits.Find(xmu.UnitID);
                    // An assignment that points to a unit no longer in the list is skipped.
                    if (medicalUnit != null)
                    {
                        muList.Add(medicalUnit);
                    }
                }
                if (muList != null)
                {
                    sortedMedicalUnitList = muList.SortByName();
                }

                session.Cache.AddItem(CacheKey.MedicalUnit, sortedMedicalUnitList, true);
            }
            return (MedicalUnitList)session.Cache.GetItem(CacheKey.MedicalUnit);
        }

        /// <summary>
        /// Fetch <see cref="Chart"/>s that are not marked as Archived.
        /// </summary>
        public ChartList GetActiveCharts(Session session)
        {
            // check privilege
            Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.Chart_QueryChart);

            // fetch and return charts
            ChartDataAccess dataAccess = new ChartDataAccess(session);
            return dataAccess.GetChartsForMedicalUnit(this);
        }

    }
}
