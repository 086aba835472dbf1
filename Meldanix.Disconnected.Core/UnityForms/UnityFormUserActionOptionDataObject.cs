/*
 * Maps one row of the ufuseractionoption table, a name and value pair carrying a ufuseractionnum,
 * the column the Index attribute names, and copies it into the legacy ufuseractionoption object.
 */
using System;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Disconnected.Core.UnityForms
{
    [Table(Name = "ufuseractionoption")]
    [Index("ufuseractionnum")]
    public sealed class UnityFormUserActionOptionDataObject : GenericDisconnectedObject<UnityFormUserActionOptionDataObject>, IDataObject
    {
        [Column(IsPrimaryKey = true)]
        public long ufuseractoptnum { get { return GetValue<long>("ufuseractoptnum"); } set { SetValue("ufuseractoptnum", value); } }

        /// <summary>
        /// Not part of the key, so several option rows can share one ufuseractionnum.
        /// </summary>
        [Column]
        public long ufuseractionnum { get { return GetValue<long>("ufuseractionnum"); } set { SetValue("ufuseractionnum", value); } }

        [Column]
        public string ufoptionname { get { return GetValue<string>("ufoptionname"); } set { SetValue("ufoptionname", value); } }

        /// <summary>
        /// Values are kept as strings; no conversion happens in this class.
        /// </summary>
        [Column]
        public string optionvalue { get { return GetValue<string>("optionvalue"); } set { SetValue("optionvalue", value); } }

        // Timestamp is the optimistic concurrency key.
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // Rowversion produced by the database and reloaded after each insert and update
            // through AutoSync.Always.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        /// <summary>
        /// A null or non-ufuseractionoption argument raises a plain Exception; the four columns are
        /// copied, Timestamp is not.
        /// </summary>
        public void LoadDataObject(Meldanix.Data.DataObject dataObject)
        {
            ufuseractionoption ObsoleterType = dataObject as ufuseractionoption;

            if (ObsoleterType is ufuseractionoption == false)
                throw new Exception();

            ObsoleterType.ufuseractoptnum = this.ufuseractoptnum;
            ObsoleterType.ufuseractionnum = this.ufuseractionnum;
            ObsoleterType.ufoptionname = this.ufoptionname;
            ObsoleterType.optionvalue = this.optionvalue;
        }
    }
}
