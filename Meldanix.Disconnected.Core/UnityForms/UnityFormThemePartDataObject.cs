/*
 * Maps one row of the ufthemepart table, a named string value within a theme, and copies it into
 * the legacy ufthemepart object.
 */
using System;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Disconnected.Core.UnityForms
{
    [Table(Name = "ufthemepart")]
    public sealed class UnityFormThemePartDataObject : GenericDisconnectedObject<UnityFormThemePartDataObject>, IDataObject
    {
        [Column(IsPrimaryKey = true)]
        public long ufthemenum { get { return GetValue<long>("ufthemenum"); } set { SetValue("ufthemenum", value); } }

        /// <summary>
        /// Together with ufthemenum this forms the key, so each name appears at most once per
        /// theme.
        /// </summary>
        [Column(IsPrimaryKey = true)]
        public string ufthemepartname { get { return GetValue<string>("ufthemepartname"); } set { SetValue("ufthemepartname", value); } }

        [Column]
        public string ufthemepartvalue { get { return GetValue<string>("ufthemepartvalue"); } set { SetValue("ufthemepartvalue", value); } }

        // Timestamp is the optimistic concurrency key.
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // The database generates this rowversion; AutoSync.Always reloads it after inserts and
            // updates.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        /// <summary>
        /// A null or non-ufthemepart argument raises a plain Exception; the three columns are
        /// copied, the timestamp is not.
        /// </summary>
        public void LoadDataObject(Meldanix.Data.DataObject dataObject)
        {
            ufthemepart ObsoleterType = dataObject as ufthemepart;

            if (ObsoleterType is ufthemepart == false)
                throw new Exception();

            ObsoleterType.ufthemenum = ufthemenum;
            ObsoleterType.ufthemepartname = ufthemepartname;
            ObsoleterType.ufthemepartvalue = ufthemepartvalue;
        }
    }
}
