/*
 * Keeps one volume's physical platters and the access objects built from them, in platter-list
 * order, which is the order callers search. CreateAccessObjects picks each access kind by alias,
 * foreign device type, disk group kind, replication and DDS licensing. ReloadVolumeData refreshes
 * the platters' deleted, created and last-drive values from the database, at most every two
 * minutes unless forced. It also bumps a state counter that callers compare to detect reloads.
 * HasLatestPlatterPaths checks the access objects against the database, and GetDEK fetches and
 * caches the volume's encryption key.
 */
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.PlatterManagement.Core.StorageImpl;
using Meldanix.PlatterManagement.Core.StorageImpl.Centera;
using Meldanix.PlatterManagement.Core.StorageImpl.ConversionDG;
using Meldanix.PlatterManagement.Core.StorageImpl.DDS;
using Meldanix.PlatterManagement.Core.StorageImpl.FileNet;
using Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage;
using Meldanix.PlatterManagement.Core.StorageImpl.ReplicatedStorage;
using Meldanix.PlatterManagement.Core.StorageImpl.Tivoli;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ThirdPartyECM = Meldanix.PlatterManagement.Core.StorageImpl.ThirdPartyECM;
using Meldanix.PlatterManagement.Core.Utility;
namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    // This class is a container for accessing to the platters in a volume
    internal class DGVolumeAccess : IDGVolumeAccess
    {
        /// <summary>
        /// There are 10,000 ticks per millisecond, so 2 × 60 × 1000 × 10,000 = 1,200,000,000 ticks,
        /// i.e. 120 seconds.
        /// </summary>
        private static long _updateIntervalInTicks = 2 * 60 * 1000 * 10000L; // 2 minutes as ticks

        private IDGAccess _diskgroup;
        private long _volumenum;
        private PhysicalPlatterList _platters;
        /// <summary>
        /// Access objects in search order; each wraps the same PhysicalPlatter instance held in
        /// _platters.
        /// </summary>
        private DGPlatterAccessList _platterAccessRules =
            new DGPlatterAccessList();
        /// <summary>
        /// Cached data encryption key; filled lazily by GetDEK under _dekLockObject.
        /// </summary>
        private string _dek;
        private object _dekLockObject = new object();

        /// <summary>
        /// Reload counter: each reload increments it, and callers keep the value they saw to learn
        /// whether a reload has happened since.
        /// </summary>
        private long _lastState;
        /// <summary>
        /// Earliest time, in ticks of context.Now, at which a non-forced reload may run.
        /// </summary>
        private long _nextUpdateTicks;

        public DGVolumeAccess(PhysicalPlatterList platters, IDGAccess diskgroup, long volumenum)
        {
            Guard.VerifyArgumentNotNull(platters, nameof(platters));
            Guard.VerifyArgumentNotNull(diskgroup, nameof(diskgroup));

            _platters = platters;
            _diskgroup = diskgroup;
            _volumenum = volumenum;
        }

        public Diskgroup DiskGroup { get { return _diskgroup.DiskGroup; } }
        public long VolumeNum { get { return _volumenum; } }

        public bool ContainsFileNetPlatter { get; private set; }

        public bool Contains3rdPartyECMPlatter { get; private set; }

        public List<IDGPlatterAccess> PlatterAccessInSearchOrder
        {
            get
            {
                // Returns a new list, so changes the caller makes to it do not touch the rules.
                return _platterAccessRules.ToList();
            }
        }

        public DGVolumeID GetVolumeID()
        {
            return new DGVolumeID(DiskGroup.ID, VolumeNum);
        }

        public bool WasVolumeDataReloaded(long lastState)
        {
            // True when at least one reload has happened since the caller read lastState.
            return lastState != Interlocked.Read(ref _lastState);
        }

        public long GetLastVolumeDataState()
        {
            lock (this)
            {
                return _lastState;
            }
        }

        public bool ReloadVolumeData(IPMSessionContext context, long lastState, bool forceReload = false)
        {
            var now = context.Now.Ticks;
            // The interval check runs outside the lock; inside it, the caller's lastState must
            // still equal the current one, so of several callers that saw the same state only the
            // first reloads. Example: two threads pass state 3. The first reloads and moves the
            // state to 4; the second finds 3 ≠ 4 and skips, yet both return true.
            if (forceReload || Interlocked.Read(ref _nextUpdateTicks) < now)
            {
                lock (this)
                {
                    if (forceReload || lastState == _lastState)
                    {
                        var platters = context.Factory.GetDiskgroupDataAccess().
                                        GetPhysicalPlattersForLogicalPlatter(_diskgroup.DiskGroup.ID, _volumenum, true);
                        // A changed platter count cannot be applied in place and raises
                        // VolumeException.
                        if (platters.Count != _platters.Count)
                        {
                            throw new VolumeException("ERROR: number of platters in volume has changed.",
                                _diskgroup.DiskGroup.ID, _volumenum);
                        }

                        foreach (var reloadedPlatter in platters)
                        {
                            // Platters not found by ID are skipped. The access objects see the new
                            // values because they share these instances, but the kind of each
                            // access object is not rebuilt.
                            var platterToOverWrite = _platters.FindByID(reloadedPlatter.ID);
                            if (platterToOverWrite != null)
                            {
                                // only copy data relevant to file retrieval
                                platterToOverWrite.PlatterDeleted = reloadedPlatter.PlatterDeleted;
                                platterToOverWrite.PlatterCreated = reloadedPlatter.PlatterCreated;
                                platterToOverWrite.LastUsedDrive = reloadedPlatter.LastUsedDrive;
                            }
                        }

                        _lastState++;

                        // The next non-forced reload is allowed 120 seconds from now.
                        _nextUpdateTicks = context.Now.AddTicks(_updateIntervalInTicks).Ticks;
                    }
                }

                // True means the interval had passed or a reload was forced, not that this call
                // did the reload.
                return true;
            }

            return false;
        }

        // don't just rebuild the volume assuming it's the latest since we may have an older volume with newer platter data 
        public bool HasLatestPlatterPaths(IPMSessionContext context)
        {
            // note: contacting the database here, so do NOT do this in the lock below or else it could cause deadlock scenario
            var platters = context.Factory.GetDiskgroupDataAccess().GetPhysicalPlattersForLogicalPlatter(
                _diskgroup.DiskGroup.ID, _volumenum, false).
                    ToDictionary(platter => platter.ID);

            // ToDictionary above throws if the database returns duplicate platter IDs. With no
            // access rules, the result is true.
            lock (this)
            {
                // for every platter rule, check to see if it's correct
                foreach (DGPlatterAccess rule in _platterAccessRules)
                {
                    // A rule whose platter is no longer in the database makes the volume stale.
                    if (!platters.ContainsKey(rule.PlatterNum))
                    {
                        return false;
                    }

                    var platter = platters[rule.PlatterNum];
                    string normalApplicableMountPath = null;
                    
                    // For an alias rule, the expected path is the alias of the database's current
                    // last used drive, so a removed alias gives null and a stale result.
                    if (rule is DGAliasPlatterAccess)
                    {
                        normalApplicableMountPath = context.Factory.GetConfigurationSettings().GetAlias(platter.LastUsedDrive)?.AliasPath;
                    }
                    else
                    {
                        normalApplicableMountPath = platter.LastUsedDrive;
                    }

                    // compare the access rule to the row in the database
                    if (normalApplicableMountPath == null ||
                       String.Compare(rule.MountPath, normalApplicableMountPath, StringComparison.InvariantCultureIgnoreCase) != 0 ||
                       platter.PlatterCreated != rule.Platter.PlatterCreated ||
                       platter.PlatterDeleted != rule.Platter.PlatterDeleted)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        //*******************************************************
        // This method creates the platter access rules.
        // Each rule specifies the mount path for each platter
        // in the search order.  
        //*******************************************************
        public void CreateAccessObjects(IPMSessionContext context, bool shouldGetVolumeDEK)
        {
            // The key is read without creating a missing one.
            if (shouldGetVolumeDEK)
            {
                // go ahead and get DEK.
                GetDEK(context, false);
            }

            // set the next time we should update the volume data
            _nextUpdateTicks = context.Now.AddTicks(_updateIntervalInTicks).Ticks;

            // Go through each platter and create appropriate access
            foreach (var platter in _platters)
            {
                // A platter gets no access object when CreateAccessForPlatter returns null, as for
                // Ixos platters, so it is never searched.
                var platterAccess = CreateAccessForPlatter(context, platter);
                if (platterAccess != null)
                {
                    _platterAccessRules.AddLast(platterAccess);
                }
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins: a non-empty configured alias for
        /// the last used drive, then foreign device type, S3 disk group, conversion disk group,
        /// replication destination, and DDS licensed with a server name in the path. Plain access
        /// is the fallback. For example, a Centera platter whose drive has an alias gets alias
        /// access, not Centera access.
        /// </summary>
        public IDGPlatterAccess CreateAccessForPlatter(IPMSessionContext context, PhysicalPlatter platter)
        {
            // if lastUsedDrive is an alias mount path then link to the aliased path
            DiskgroupAlias alias = context.Factory.GetConfigurationSettings().GetAlias(platter.LastUsedDrive);
            if (alias != null && alias.AliasPath.Length > 0)
            {
                // Create special platter access for aliased file locations
                IDGPlatterAccess platterAccess = new DGAliasPlatterAccess(alias, platter, this);
                context.Logger.SetData(platter.LastUsedDrive, platter.DiskgroupId, platter.LogicalPlatterId, platter.ID);
                context.Logger.LogMessage("Using configured alias to re-route retrieval path to '{0}'",
                                alias.AliasPath);
                return platterAccess;
            }

            if (platter.IsAnyForeignStorageDevice)
            {
                DGForeignStoragePlatterAccess ret = null;
                if (platter.IsCentera)
                {
                    ret = new DGCenteraPlatterAccess(platter, this);
                }
                else if (platter.IsTivoli)
                {
                    ret = new DGTivoliPlatterAccess(platter, this);
                }
                else if (platter.IsFileNet)
                {
                    ret = new DGFileNetPlatterAccess(platter, this);
                    // These flags are set only here, as a side effect, and are never cleared.
                    ContainsFileNetPlatter = true;
                }
                else if (platter.Is3rdPartyECM)
                {
                    ret = new ThirdPartyECM.DG3rdPartyECMPlatterAccess(platter, this);
                    Contains3rdPartyECMPlatter = true;                    
                }
                else if (platter.IsIxos)
                {
                    // Ixos is only logged; ret stays null.
                    context.Logger.LogMessage("Unsupported platter type 'Ixos' encountered on {0}",
                                                platter.GetDGPlatterID().ToLogString());
                }
                else
                {
                    ret = new DGForeignStoragePlatterAccess(platter, this);
                }

                return ret;
            }
            else if (_diskgroup.DiskGroup.IsS3())
            {
                return new DGObjectPlatterAccess(platter, this);
            }
            else if (_diskgroup.DiskGroup.IsConversionDiskGroup())
            {
                return new ConversionDGPlatterAccess(platter, this);
            }
            else if (platter.IsReplicationDest)
            {
                return new DGReplicatedPlatterAccess(platter, this);
            }
            else if (context.Factory.GetDDSServerManager().IsDDSLicensed &&
                    !string.IsNullOrEmpty(Paths.GetFileServerNameFromPath(platter.LastUsedDrive)))
            {
                // DDS access is chosen only when the last used drive yields a file server name.
                return new DGUNCDDSPlatterAccess(context, platter, this);
            }
            else
            {
                return new DGPlatterAccess(platter, this);
            }
        }


        /// <summary>
        /// Linear search over the rules; null when no rule has the platter number.
        /// </summary>
        public IDGPlatterAccess GetPlatterAccess(long platterNum)
        {
            var query = _platterAccessRules
                .Where(x => x.PlatterNum == platterNum);
            return query.FirstOrDefault();
        }

        public string GetDEK(IPMSessionContext context, bool bCreateMissingDEK = true)
        {
            // Only disk groups that pass this encryption check get a key; for the rest the cached
            // value, normally null, is returned. The check and fetch repeat under the lock so that
            // only one thread fetches. An empty result is not treated as cached, so the next call
            // asks again.
            if (_diskgroup.DiskGroup.IsOnBaseEncrypted() && string.IsNullOrEmpty(_dek))
            {
                lock (_dekLockObject)
                {
                    if (string.IsNullOrEmpty(_dek))
                    {
                        var dataAccess = context.Factory.GetDiskgroupDataAccess();
                        IDekHelper dekHelper = context.Factory.GetDekHelper();
                        _dek = dekHelper.GetDEK(_diskgroup.DiskGroup, _volumenum, bCreateMissingDEK);
                    }
                }
            }

            return _dek;
        }

    }
}
