/*
 * Maps one row of the ufusercondition table and copies it into the legacy ufusercondition object.
 * Each row is keyed by ufusercondnum. It carries ufcustomactionnum, a condition type, a connector,
 * a ufparentnum, a sequence number and flags, and the Index attribute names ufcustomactionnum.
 */
using System;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Disconnected.Core.UnityForms
{
    [Table(Name = "ufusercondition")]
    [Index("ufcustomactionnum")]
    public sealed class UnityFormUserConditionDataObject : GenericDisconnectedObject<UnityFormUserConditionDataObject>, IDataObject
    {
        [Column(IsPrimaryKey = true)]
        public long ufusercondnum { get { return GetValue<long>("ufusercondnum"); } set { SetValue("ufusercondnum", value); } }

        [Column]
        public long ufcustomactionnum { get { return GetValue<long>("ufcustomactionnum"); } set { SetValue("ufcustomactionnum", value); } }

        [Column]
        public long ufuserconditiontype { get { return GetValue<long>("ufuserconditiontype"); } set { SetValue("ufuserconditiontype", value); } }

        /// <summary>
        /// connector is stored as a bare long; its values are not interpreted in this class.
        /// </summary>
        [Column]
        public long connector { get { return GetValue<long>("connector"); } set { SetValue("connector", value); } }

        /// <summary>
        /// ufparentnum holds a number with no link enforced here; this class does not resolve or
        /// check it.
        /// </summary>
        [Column]
        public long ufparentnum { get { return GetValue<long>("ufparentnum"); } set { SetValue("ufparentnum", value); } }

        [Column]
        public long seqnum { get { return GetValue<long>("seqnum"); } set { SetValue("seqnum", value); } }

        [Column]
        public long flags { get { return GetValue<long>("flags"); } set { SetValue("flags", value); } }

        // Timestamp is the optimistic concurrency key.
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // The database generates the rowversion; AutoSync.Always reads it back after inserts
            // and updates, and with IsVersion set LINQ to SQL uses only this column to detect
            // conflicting updates.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        /// <summary>
        /// Throws a plain Exception unless given a ufusercondition, null included, and copies the
        /// seven columns other than Timestamp.
        /// </summary>
        public void LoadDataObject(Meldanix.Data.DataObject dataObject)
        {
            ufusercondition ObsoleterType = dataObject as ufusercondition;

            if (ObsoleterType is ufusercondition == false)
                throw new Exception();

            ObsoleterType.ufusercondnum = this.ufusercondnum;
            ObsoleterType.ufcustomactionnum = this.ufcustomactionnum;
            ObsoleterType.ufuserconditiontype = this.ufuserconditiontype;
            ObsoleterType.connector = this.connector;
            ObsoleterType.ufparentnum = this.ufparentnum;
            ObsoleterType.seqnum = this.seqnum;
            ObsoleterType.flags = this.flags;
        }
    }
}
