/*
 * Maps one ufthemenum-keyed row of the uftheme table, holding a theme's name and last-modified
 * time, and copies it into the legacy uftheme object.
 */
using System;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Data;
using Meldanix.Public;
using FenteLor;

namespace Meldanix.Disconnected.Core.UnityForms
{
    [Table(Name = "uftheme")]
    public sealed class UnityFormThemeDataObject : GenericDisconnectedObject<UnityFormThemeDataObject>, IDataObject
    {
        [Column(IsPrimaryKey = true)]
        public long ufthemenum { get { return GetValue<long>("ufthemenum"); } set { SetValue("ufthemenum", value); } }

        [Column]
        public string ufthemename { get { return GetValue<string>("ufthemename"); } set { SetValue("ufthemename", value); } }

        /// <summary>
        /// Kept as a long epoch value; Utility converts on each get and set, so the copy below
        /// passes a DateTime built from it.
        /// </summary>
        [Column]
        public DateTime lastmodified { get { return Utility.EpochToDateTime(GetValue<long>("lastmodified")); } set { SetValue("lastmodified", Utility.DateTimeToEpoch(value)); } }

        // Timestamp is the optimistic concurrency key.
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // Delegates to base storage; the database generates the value and AutoSync.Always
            // reads it back.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        /// <summary>
        /// Throws a plain Exception unless given a uftheme, null included; Timestamp is not copied.
        /// </summary>
        public void LoadDataObject(Meldanix.Data.DataObject dataObject)
        {
            uftheme ObsoleterType = dataObject as uftheme;

            if (ObsoleterType is uftheme == false)
                throw new Exception();

            ObsoleterType.ufthemenum = ufthemenum;
            ObsoleterType.ufthemename = ufthemename;
            ObsoleterType.lastmodified = lastmodified;
        }
    }
}
