/*
 * Maps one row of the ufuseraction table and copies it into the legacy ufuseraction object. Rows
 * are keyed by ufuseractionnum and carry ufcustomactionnum, a type, a sequence number and flags;
 * the Index attribute names ufcustomactionnum.
 */
using System;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Disconnected.Core.UnityForms
{
    [Table(Name = "ufuseraction")]
    [Index("ufcustomactionnum")]
    public sealed class UnityFormUserActionDataObject : GenericDisconnectedObject<UnityFormUserActionDataObject>, IDataObject
    {
        [Column(IsPrimaryKey = true)]
        public long ufuseractionnum { get { return GetValue<long>("ufuseractionnum"); } set { SetValue("ufuseractionnum", value); } }

        [Column]
        public long ufcustomactionnum { get { return GetValue<long>("ufcustomactionnum"); } set { SetValue("ufcustomactionnum", value); } }

        [Column]
        public long ufactiontype { get { return GetValue<long>("ufactiontype"); } set { SetValue("ufactiontype", value); } }

        /// <summary>
        /// seqnum is plain data here; nothing in this class orders rows by it.
        /// </summary>
        [Column]
        public long seqnum { get { return GetValue<long>("seqnum"); } set { SetValue("seqnum", value); } }

        [Column]
        public long flags { get { return GetValue<long>("flags"); } set { SetValue("flags", value); } }

        // Timestamp is the optimistic concurrency key.
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // The database generates the rowversion; AutoSync.Always reads it back after inserts
            // and updates, and IsVersion makes it the column LINQ to SQL checks for conflicts.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        /// <summary>
        /// Throws a plain Exception unless given a ufuseraction, null included; all columns except
        /// Timestamp are copied.
        /// </summary>
        public void LoadDataObject(Meldanix.Data.DataObject dataObject)
        {
            ufuseraction ObsoleterType = dataObject as ufuseraction;

            if (ObsoleterType is ufuseraction == false)
                throw new Exception();

            ObsoleterType.ufuseractionnum = this.ufuseractionnum;
            ObsoleterType.ufcustomactionnum = this.ufcustomactionnum;
            ObsoleterType.ufactiontype = this.ufactiontype;
            ObsoleterType.seqnum = this.seqnum;
            ObsoleterType.flags = this.flags;
        }
    }
}
