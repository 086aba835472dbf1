/*
 * Maps one row of the ufuserconditionoption table, a name and value pair carrying a ufusercondnum,
 * and copies it into the legacy ufuserconditionoption object; the Index attribute names
 * ufusercondnum.
 */
using System;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Disconnected.Core.UnityForms
{
    [Table(Name = "ufuserconditionoption")]
    [Index("ufusercondnum")]
    public sealed class UnityFormUserConditionOptionDataObject : GenericDisconnectedObject<UnityFormUserConditionOptionDataObject>, IDataObject
    {
        [Column(IsPrimaryKey = true)]
        public long ufusercondoptnum { get { return GetValue<long>("ufusercondoptnum"); } set { SetValue("ufusercondoptnum", value); } }

        /// <summary>
        /// Not part of the key, so many option rows can share one ufusercondnum.
        /// </summary>
        [Column]
        public long ufusercondnum { get { return GetValue<long>("ufusercondnum"); } set { SetValue("ufusercondnum", value); } }

        [Column]
        public string ufoptionname { get { return GetValue<string>("ufoptionname"); } set { SetValue("ufoptionname", value); } }

        /// <summary>
        /// Kept as a string with no conversion in this class.
        /// </summary>
        [Column]
        public string optionvalue { get { return GetValue<string>("optionvalue"); } set { SetValue("optionvalue", value); } }

        // Timestamp is the optimistic concurrency key.
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // The database generates this rowversion and AutoSync.Always reloads it after each
            // insert and update.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        /// <summary>
        /// A null or non-ufuserconditionoption argument raises a plain Exception; four columns are
        /// copied and Timestamp is not.
        /// </summary>
        public void LoadDataObject(Meldanix.Data.DataObject dataObject)
        {
            ufuserconditionoption ObsoleterType = dataObject as ufuserconditionoption;

            if (ObsoleterType is ufuserconditionoption == false)
                throw new Exception();

            ObsoleterType.ufusercondoptnum = this.ufusercondoptnum;
            ObsoleterType.ufusercondnum = this.ufusercondnum;
            ObsoleterType.ufoptionname = this.ufoptionname;
            ObsoleterType.optionvalue = this.optionvalue;
        }
    }
}
