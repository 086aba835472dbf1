using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core
{
    /// <summary>Represents a privilege for a NoteType</summary>
    [Table]
    [System.ComponentModel.DisplayName("NoteType Privilege")]
    [System.ComponentModel.TypeConverter(typeof(NoteTypePrivilegeConverter))]
    public sealed class NoteTypePrivilege : GenericDisconnectedObject<NoteTypePrivilege>, ICacheable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoteTypePrivilege"/> class.
        /// </summary>
        public NoteTypePrivilege()
        {
            // Value starts at 0, so a row whose privileges are never assigned grants nothing. The
            // column is NOT NULL, so it must hold a number.
            Value = 0;
        }

        /// <summary>The external ID for the NoteType</summary>
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true)]
        [System.ComponentModel.Category]
        public long NoteTypeId
        {
            get
            {
                return GetValue<long>("NoteTypeId");
            }
            set
            {
                // NoteTypeId is the only primary key, so there is at most one privilege row per
                // note type.
                SetValue("NoteTypeId", value);
            }
        }

        /// <summary>Gets or sets the privilege value.</summary>
        [Column(DbType = "bigint NOT NULL")]
        [System.ComponentModel.Category]
        public long Value
        {
            get
            {
                return GetValue<long>("Value");
            }
            set
            {
                SetValue("Value", value);
            }
        }

        /// <summary>Gets or sets the database version tracking for the object.</summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        [System.ComponentModel.Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // The rowversion column has UpdateCheck.Always, so an update fails with a concurrency
            // conflict if the row changed since it was read. AutoSync.Always reloads it after each
            // insert and update.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }
    }
}
