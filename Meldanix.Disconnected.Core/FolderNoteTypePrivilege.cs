/*
 * LINQ to SQL row that pairs a note type id with a long Value. Both are kept in the
 * GenericDisconnectedObject property store through GetValue and SetValue. The row also carries a
 * database-generated rowversion for concurrency checks.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using Meldanix.Common;
using Meldanix.Disconnected.Core.Data;


namespace Meldanix.Disconnected.Core
{
    [Table]
    [DisplayName("Folder Note Type Privilege")]
    [TypeConverter(typeof(FolderNoteTypePrivilegeConverter))]
    public sealed class FolderNoteTypePrivilege : GenericDisconnectedObject<FolderNoteTypePrivilege>, ICacheable
    {
        public FolderNoteTypePrivilege()
        {
            // Writes 0 through SetValue so a new row holds an explicit Value from construction
            // onward.
            Value = 0;
        }

        /// <summary>
        /// NoteTypeId is the only primary key column, so the table holds at most one row per note
        /// type.
        /// </summary>
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true)]
        [Category]
        public long NoteTypeId
        {
            get { return GetValue<long>("NoteTypeId"); }
            set { SetValue("NoteTypeId", value); }
        }

        [Column(DbType = "bigint NOT NULL")]
        [Category]
        public long Value
        {
            get { return GetValue<long>("Value"); }
            set { SetValue("Value", value); }
        }

        /// <summary>
        /// The database generates this rowversion, and UpdateCheck.Always makes every update
        /// compare it, so saving a stale copy raises a change conflict. AutoSync.Always reloads the
        /// value after each insert and update.
        /// </summary>
        [Column(
            Name = "Timestamp",
            AutoSync = AutoSync.Always,
            DbType = "rowversion NOT NULL",
            CanBeNull = false,
            IsDbGenerated = true,
            IsVersion = true,
            UpdateCheck = UpdateCheck.Always)]
        [Browsable( false )]
        protected override Binary Timestamp
        {
            get { return ( GetTimestamp() ); }
            set { SetTimestamp( value ); }
        }
    }
}
