/*
 * Maps one row of the ufsigfields table for the disconnected store and copies it into the legacy
 * ufsigfields object. The key is form, revision, sigdefnum and field key together, with seqnum as
 * the one plain data column besides the timestamp.
 */
using System;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Disconnected.Core.UnityForms
{
    [Table(Name = "ufsigfields")]
    public sealed class UnityFormSignatureFieldDataObject : GenericDisconnectedObject<UnityFormSignatureFieldDataObject>, IDataObject
    {
        [Column(IsPrimaryKey = true)]
        public long ufformnum { get { return GetValue<long>("ufformnum"); } set { SetValue("ufformnum", value); } }

        [Column(IsPrimaryKey = true)]
        public long formrevnum { get { return GetValue<long>("formrevnum"); } set { SetValue("formrevnum", value); } }

        [Column(IsPrimaryKey = true)]
        public long sigdefnum { get { return GetValue<long>("sigdefnum"); } set { SetValue("sigdefnum", value); } }

        [Column(IsPrimaryKey = true)]
        public string uffieldkey { get { return GetValue<string>("uffieldkey"); } set { SetValue("uffieldkey", value); } }

        /// <summary>
        /// seqnum is not part of the key, so it can change without the row's identity changing.
        /// </summary>
        [Column]
        public long seqnum { get { return GetValue<long>("seqnum"); } set { SetValue("seqnum", value); } }

        // Timestamp is the optimistic concurrency key.
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // Database-generated rowversion; AutoSync.Always refreshes it after inserts and
            // updates, and because IsVersion is set LINQ to SQL checks only this column for
            // conflicts.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        /// <summary>
        /// A null or differently typed argument ends in a plain Exception before anything is
        /// copied.
        /// </summary>
        public void LoadDataObject(Meldanix.Data.DataObject dataObject)
        {
            ufsigfields ObsoleterType = dataObject as ufsigfields;

            if (ObsoleterType is ufsigfields == false)
                throw new Exception();

            ObsoleterType.ufformnum = this.ufformnum;
            ObsoleterType.formrevnum = this.formrevnum;
            ObsoleterType.sigdefnum = this.sigdefnum;
            ObsoleterType.uffieldkey = this.uffieldkey;
            ObsoleterType.seqnum = this.seqnum;
        }
    }
}
