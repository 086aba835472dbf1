/*
 * Maps a job-lock record's columns to typed properties, each of which reads or writes the
 * inherited dataObject record directly, with no caching or checks. The lock key is spread over
 * four columns. JobKey packs a JobLockKey into the lock type and three key parts when set, and
 * rebuilds a key from those columns when read. The record also carries acquire and heartbeat
 * times, an update sequence, and register, user and session numbers.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class PMJobLock : DataObjectContainer<pmjoblock>
    {
        public JobLockKey JobKey
        {
            get
            {
                // The key is rebuilt from the four columns on every read. Within this class those
                // columns change only when a whole key is assigned through the setter.
                return JobLockKey.DeserializeFromDbRecord
                            (dataObject.pmlocktype,
                            dataObject.keypart1,
                            dataObject.keypart2,
                            dataObject.keypart3);
            }

            set
            {
                // The column order must match the argument order the getter passes to
                // DeserializeFromDbRecord: lock type, then disk group, logical platter and
                // physical platter in keypart1 to keypart3.
                dataObject.pmlocktype = value.LockType;
                dataObject.keypart1 = value.DiskGroup;
                dataObject.keypart2 = value.LogicalPlatter;
                dataObject.keypart3 = value.PhysicalPlatter;
            }
        }

        public DateTime AcquireTime
        {
            get
            {
                return this.dataObject.acquiretime;
            }

            set
            {
                this.dataObject.acquiretime = value;
            }
        }

        public DateTime LastHeartbeat
        {
            get
            {
                return this.dataObject.lastheartbeat;
            }

            set
            {
                this.dataObject.lastheartbeat = value;
            }
        }

        public long UpdateSeq
        {
            // The value is stored and returned as is; nothing here increments it.
            get
            {
                return this.dataObject.updateseq;
            }

            set
            {
                this.dataObject.updateseq = value;
            }
        }

        public long RegisterNum
        {
            get
            {
                return this.dataObject.registernum;
            }

            set
            {
                this.dataObject.registernum = value;
            }
        }

        public long UserNum
        {
            get
            {
                return this.dataObject.usernum;
            }

            set
            {
                this.dataObject.usernum = value;
            }
        }

        public long SessionID
        {
            get
            {
                return this.dataObject.sessionid;
            }

            set
            {
                this.dataObject.sessionid = value;
            }
        }
    }
}
