/*
 * Caches each data source's physicians in six lists: all and active, each split into everyone,
 * residents and nonresidents. There is one provider per data source, obtained through
 * CoreUtility.GetDatasourceCollection under CacheKey.Physicians and built by physicianLoader on
 * first use. The list getters first call checkRefresh, which reloads everything when the
 * physicianinfo update stamp is newer than the last load, and then return a fresh list built from
 * each entry's Clone. ID lookups that miss the cache query the database and append the result to
 * the matching lists. Within this class the lists are replaced rather than changed in place.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Threading;
    using Meldanix.Common;
    using Meldanix.Core;
    using Meldanix.Core.Applications;
    using Meldanix.Core.Data;
    using Meldanix.Core.MedicalRecords.Data;
    using Meldanix.Data.Legacy;

    public class PhysicianProvider
    {
        private string _datasourceName;
        /// <summary>
        /// Set by init from DataSource.GetDataSourceTime, and compared by checkRefresh with the
        /// physicianinfo update time.
        /// </summary>
        private DateTime _lastRefreshed;

        /// <summary>
        /// Holds every physician loaded or found; find and findbyPhysicianID search only this list.
        /// </summary>
        private PhysicianList _allPhysicians;
        private PhysicianList _allResidents;
        private PhysicianList _allNonresidents;

        /// <summary>
        /// The active lists are subsets of the matching all-lists with deactivated physicians left
        /// out. Each physician sits in exactly one of the resident or nonresident lists.
        /// </summary>
        private PhysicianList _activePhysicians;
        private PhysicianList _activeResidents;
        private PhysicianList _activeNonresidents;

        /// <summary>
        /// Guards init, find, checkRefresh, the list getters, and the re-check in
        /// findbyPhysicianID.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Shared by every public entry point, so that all of them resolve the same cached provider
        /// for a data source name.
        /// </summary>
        private static DatasourceLoader<PhysicianProvider> _physicianLoader = new DatasourceLoader<PhysicianProvider>(physicianLoader);

        #region Private Static Methods

        /// <summary>
        /// Copy-on-write append: it copies the current list, adds the physician, sorts by full name
        /// and swaps the reference, so a thread already enumerating the old list is not disturbed.
        /// Lists filled by init keep the order GetAllPhysicians returned until the first append
        /// sorts them.
        /// </summary>
        private static void addPhysicianToCache(ref PhysicianList list, Physician physician)
        {
            PhysicianList newList = new PhysicianList();

            newList.AddRange(list);
            newList.Add(physician);
            newList.Sort();

            Interlocked.Exchange(ref list, newList);
        }
        #endregion
        #region Private Constructors

        /// <summary>
        /// init runs before the provider is handed out, so every list is non-null from the start.
        /// </summary>
        private PhysicianProvider(string dataSourceName, PhysicianList list)
        {
            _datasourceName = dataSourceName;
            init(list);
        }
        #endregion
        #region Private Properties

        private object SyncLock
        {
            get { return _lock; }
        }

        private DateTime LastRefreshed
        {
            get { return _lastRefreshed; }
        }
        #endregion
        #region Public Static Methods

        /// <summary>
        /// Reloads unconditionally, without the update-time comparison that checkRefresh makes.
        /// </summary>
        public static void Refresh(string dataSourceName)
        {
            PhysicianProvider provider = CoreUtility.GetDatasourceCollection<PhysicianProvider>(dataSourceName,
                _physicianLoader,
                CacheKey.Physicians);

            provider.refresh();
        }

        public static DateTime GetLastRefreshed(string datasourceName)
        {
            PhysicianProvider provider = CoreUtility.GetDatasourceCollection<PhysicianProvider>(datasourceName,
                _physicianLoader,
                CacheKey.Physicians);

            return provider.LastRefreshed;
        }

        /// <summary>
        /// Does not call checkRefresh, so it can return an entry loaded before the last
        /// physicianinfo update. A null provider yields null rather than an exception.
        /// </summary>
        public static Physician Find(string datasourceName, long id, bool includeDeactivated = true)
        {
            PhysicianProvider provider = CoreUtility.GetDatasourceCollection<PhysicianProvider>(datasourceName,
                _physicianLoader,
                CacheKey.Physicians);

            Physician physician = null;

            if (provider != null)
            {
                physician = provider.find(id, includeDeactivated);
            }

            return physician;
        }

        /// <summary>
        /// Unlike Find, this checks the provider through Guard before use; a null or empty
        /// physician ID returns null without a query.
        /// </summary>
        public static Physician FindByPhysicianID(string datasourceName, string physicianID)
        {
            PhysicianProvider cachedObject = CoreUtility.GetDatasourceCollection<PhysicianProvider>(datasourceName, _physicianLoader, CacheKey.Physicians);
            Guard.VerifyArgumentNotNull(cachedObject, "There was a problem obtaining the PhysicianProvider cachedObject");

            return cachedObject.findbyPhysicianID(physicianID);
        }

        /// <summary>
        /// The flag chooses between the full list and the active list. The result is a new list, so
        /// adding or removing entries does not touch the cache.
        /// </summary>
        public static PhysicianList GetAllPhysicians(string datasourceName, bool includeDeactivated)
        {
            PhysicianProvider provider = CoreUtility.GetDatasourceCollection<PhysicianProvider>(datasourceName,
                _physicianLoader,
                CacheKey.Physicians);

            provider.checkRefresh();

            lock (provider.SyncLock)
            {
                if (includeDeactivated)
                    return provider._allPhysicians.Clone() as PhysicianList;
                else
                    return provider._activePhysicians.Clone() as PhysicianList;
            }
        }

        /// <summary>
        /// Uses the same check, lock and clone steps as GetAllPhysicians, choosing between all
        /// residents and active residents.
        /// </summary>
        public static PhysicianList GetResidents(string datasourceName, bool includeDeactivated)
        {
            PhysicianProvider provider = CoreUtility.GetDatasourceCollection<PhysicianProvider>(datasourceName,
                _physicianLoader,
                CacheKey.Physicians);

            provider.checkRefresh();

            lock (provider.SyncLock)
            {
                if (includeDeactivated)
                    return provider._allResidents.Clone() as PhysicianList;
                else
                    return provider._activeResidents.Clone() as PhysicianList;
            }
        }

        /// <summary>
        /// Uses the same steps again, for nonresidents.
        /// </summary>
        public static PhysicianList GetNonresidents(string datasourceName, bool includeDeactivated)
        {
            PhysicianProvider provider = CoreUtility.GetDatasourceCollection<PhysicianProvider>(datasourceName,
                _physicianLoader,
                CacheKey.Physicians);

            provider.checkRefresh();

            lock (provider.SyncLock)
            {
                if (includeDeactivated)
                    return provider._allNonresidents.Clone() as PhysicianList;
                else
                    return provider._activeNonresidents.Clone() as PhysicianList;
            }
        }
        #endregion

        #region Private Static Methods
        /// <summary>
        /// Runs once per data source when the cache has no provider yet, building a provider from
        /// every physician that GetAllPhysicians returns.
        /// </summary>
        private static PhysicianProvider physicianLoader(String datasource)
        {
            DataAccess da = new DataAccess(datasource);
            PhysicianList list = da.GetAllPhysicians();

            return new PhysicianProvider(datasource, list);
        }
        #endregion

        #region Private Instance Methods

        /// <summary>
        /// Takes no lock itself; init takes it. When called from Refresh the database read happens
        /// outside the lock, but when called from checkRefresh it happens inside it.
        /// </summary>
        private void refresh()
        {
            DataAccess da = new DataAccess(_datasourceName);

            init(da.GetAllPhysicians());
        }

        private void checkRefresh()
        {
            lock (this.SyncLock)
            {
                // The database read runs while the lock is held, so concurrent readers wait for
                // the reload. For example, a physicianinfo update stamped after the last load
                // triggers one reload, and later calls see the new LastRefreshed and skip it.
                if (ConfigUpdate.GetLastUpdated(_datasourceName, "physicianinfo") > this.LastRefreshed)
                    refresh();
            }
        }

        /// <summary>
        /// Every physician goes into the all-list and into exactly one of residents or
        /// nonresidents, plus the active counterparts when it is not deactivated. For example, a
        /// deactivated resident lands only in all and allResidents. All six lists are built fully
        /// before any field is swapped.
        /// </summary>
        private void init(PhysicianList list)
        {
            lock (this.SyncLock)
            {
                var all = new PhysicianList();
                var activePhysicians = new PhysicianList();

                var allResidents = new PhysicianList();
                var allNonresidents = new PhysicianList();

                var activeResidents = new PhysicianList();
                var activeNonresidents = new PhysicianList();


                all.AddRange(list);

                foreach (Physician physician in all)
                {
                    if (!physician.IsDeactivated)
                        activePhysicians.Add(physician);

                    if (physician.IsResident)
                    {
                        allResidents.Add(physician);

                        if (!physician.IsDeactivated)
                            activeResidents.Add(physician);
                    }
                    else
                    {
                        allNonresidents.Add(physician);

                        if (!physician.IsDeactivated)
                            activeNonresidents.Add(physician);
                    }
                }

                Interlocked.Exchange(ref _allPhysicians, all);
                Interlocked.Exchange(ref _allResidents, allResidents);
                Interlocked.Exchange(ref _allNonresidents, allNonresidents);

                Interlocked.Exchange(ref _activePhysicians, activePhysicians);
                Interlocked.Exchange(ref _activeResidents, activeResidents);
                Interlocked.Exchange(ref _activeNonresidents, activeNonresidents);

                // Stamped after the swaps and inside the lock, so checkRefresh, which reads it
                // under the same lock, sees the time together with the lists it belongs to.
                _lastRefreshed = DataSource.GetDataSourceTime(_datasourceName);
            }
        }

        private Physician find(long id, bool includeDeactivated = true)
        {
            // IDs below 1 return null without touching the cache or the database.
            if (id < 1)
                return null;

            lock (this.SyncLock)
            {
                Physician physician = _allPhysicians.Find(id);

                // A miss queries by user ID while still holding the lock. A physician that is not
                // found is not cached, so repeated lookups of an unknown ID reach the database
                // each time.
                if (physician == null)
                {
                    var da = new DataAccess(_datasourceName);
                    physician = da.GetPhysicianByUserID(id);
                    handleNewPhysician(physician);
                }

                // The deactivated filter is applied after the lookup, so a deactivated physician
                // is still cached, and is returned when includeDeactivated is true.
                if (physician?.IsDeactivated == true && !includeDeactivated)
                    return null;
                else
                    return physician;
            }
        }

        /// <summary>
        /// Applies the same placement rules as init, with one copy-on-write append per list. It is
        /// called only while SyncLock is held.
        /// </summary>
        private void handleNewPhysician(Physician physician)
        {
            if(physician == null)
            {
                return;
            }

            addPhysicianToCache(ref _allPhysicians, physician);

            if (!physician.IsDeactivated)
            {
                addPhysicianToCache(ref _activePhysicians, physician);
            }

            if (physician.IsResident)
            {
                addPhysicianToCache(ref _allResidents, physician);

                if (!physician.IsDeactivated)
                {
                    addPhysicianToCache(ref _activeResidents, physician);
                }
            }
            else
            {
                addPhysicianToCache(ref _allNonresidents, physician);

                if (!physician.IsDeactivated)
                {
                    addPhysicianToCache(ref _activeNonresidents, physician);
                }
            }
        }
        private Physician findbyPhysicianID(string physicianID)
        {
            if(StringUtils.IsNullOrEmpty(physicianID))
            {
                return null;
            }

            // Read without the lock; because the lists are swapped rather than edited, the
            // reference read points to a finished list.
            Physician physician = _allPhysicians.FirstOrDefault(x => x.PhysicianID == physicianID);

            if (physician == null)
            {
                var da = new DataAccess(_datasourceName);
                // The database query runs outside the lock, so two threads can fetch the same
                // physician at once.
                physician = da.GetPhysicianByPhysicianID(physicianID);

                if (physician != null)
                {
                    lock (this.SyncLock)
                    {
                        // Re-checked under the lock: if another thread added the same physician in
                        // the meantime, its cached instance is returned and no second copy is
                        // appended.
                        Physician temp = _allPhysicians.FirstOrDefault(x => x.PhysicianID == physicianID);

                        if (temp == null)
                        {
                            handleNewPhysician(physician);
                        }
                        else
                        {
                            physician = temp;
                        }
                    }
                }
            }

            return physician;
        }

        #endregion
    }
}
