/*
 * Maps one row of the ufsecurity table for the disconnected store and copies it into the legacy
 * ufsecurity object. A row is keyed by form, revision, field visual key and user group together,
 * so each group has at most one flags value per field of a form revision.
 */
using System;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Disconnected.Core.UnityForms
{
    [Table(Name = "ufsecurity")]
    public sealed class UnityFormSecurityDataObject : GenericDisconnectedObject<UnityFormSecurityDataObject>, IDataObject
    {
        [Column(IsPrimaryKey = true)]
        public long ufformnum { get { return GetValue<long>("ufformnum"); } set { SetValue("ufformnum", value); } }

        [Column(IsPrimaryKey = true)]
        public long formrevnum { get { return GetValue<long>("formrevnum"); } set { SetValue("formrevnum", value); } }

        [Column(IsPrimaryKey = true)]
        public string uffieldvisualkey { get { return GetValue<string>("uffieldvisualkey"); } set { SetValue("uffieldvisualkey", value); } }

        [Column(IsPrimaryKey = true)]
        public long usergroupnum { get { return GetValue<long>("usergroupnum"); } set { SetValue("usergroupnum", value); } }

        [Column]
        public long flags { get { return GetValue<long>("flags"); } set { SetValue("flags", value); } }

        // Timestamp is the optimistic concurrency key.
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // The rowversion is generated by the database and, through AutoSync.Always, read back
            // after each insert and update; the accessors keep it in base storage.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        /// <summary>
        /// Throws a plain Exception unless given a ufsecurity; copies the five columns, leaving
        /// Timestamp behind.
        /// </summary>
        public void LoadDataObject(Meldanix.Data.DataObject dataObject)
        {
            ufsecurity ObsoleterType = dataObject as ufsecurity;

            if (ObsoleterType is ufsecurity == false)
                throw new Exception();

            ObsoleterType.ufformnum = this.ufformnum;
            ObsoleterType.formrevnum = this.formrevnum;
            ObsoleterType.uffieldvisualkey = this.uffieldvisualkey;
            ObsoleterType.usergroupnum = this.usergroupnum;
            ObsoleterType.flags = this.flags;
        }
    }
}
