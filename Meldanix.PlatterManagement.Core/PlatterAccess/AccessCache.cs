/*
 * Keeps one disk group access object per disk group number in a thread-safe dictionary, so
 * repeated lookups share it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
namespace Meldanix.PlatterManagement.Core.PlatterAccess
{
    internal class AccessCache
    {
        internal IDGAccess GetDGAccess(Int64 diskGroupNum)
        {
            IDGAccess dgAccess = null;
            _diskgroups.TryGetValue(diskGroupNum, out dgAccess);
            return dgAccess;
        }

        internal void InsertDGAccess(IDGAccess dgAccess)
        {
            // If another thread already stored an entry for this ID, TryAdd keeps that entry and
            // this object is not stored.
            _diskgroups.TryAdd(dgAccess.DiskGroup.ID, dgAccess);
        }

        private ConcurrentDictionary<long, IDGAccess> _diskgroups = new ConcurrentDictionary<long, IDGAccess>();
    }
}
