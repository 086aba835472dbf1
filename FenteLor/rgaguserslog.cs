/*
 * Maps one rgaguserslog row onto a serializable DataObject, with the same five columns as
 * rgagusers: group number, user number, two dates and status. Its table definition marks no column
 * as primary and declares no index. So nothing in this class tells one row from another, and
 * nothing stops two identical rows. As in rgagusers, a static definition built when the type
 * initializes feeds the nested Columns handles, and InitializeColumns binds the private fields to
 * those handles by reference.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Types;
using Meldanix.Data;
using Meldanix.ADCU;

using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///     Represents a rgaguserslog row.
    /// </summary>
    [Serializable]
    public sealed class rgaguserslog : DataObject
    {
        /// <summary>
        ///     Approval Group number.
        /// </summary>
        public long approvalgroupnum
        {
            get { return this._approvalgroupnum; }
            // The field is passed by reference with its column name literal. Here the column
            // belongs to no key, so changing it alters only an ordinary value.
            set { this.setFieldIfDifferent(ref this._approvalgroupnum, value, "approvalgroupnum"); }
        }

        /// <summary>
        ///     User Number.
        /// </summary>
        public long usernum
        {
            get { return this._usernum; }
            set { this.setFieldIfDifferent(ref this._usernum, value, "usernum"); }
        }

        /// <summary>
        ///     Activation Date.
        /// </summary>
        public System.DateTime dateactivated
        {
            get { return this._dateactivated; }
            set { this.setFieldIfDifferent(ref this._dateactivated, value, "dateactivated"); }
        }

        /// <summary>
        ///     Deactivation Date.
        /// </summary>
        public System.DateTime datedeactivated
        {
            get { return this._datedeactivated; }
            // Unlike in rgagusers, datedeactivated is a plain column here, so leaving it at the
            // default date does not affect row identity.
            set { this.setFieldIfDifferent(ref this._datedeactivated, value, "datedeactivated"); }
        }

        /// <summary>
        ///     Activation Status.
        ///     1 = Active;  0 = Inactive.
        /// </summary>
        public long status
        {
            get { return this._status; }
            set { this.setFieldIfDifferent(ref this._status, value, "status"); }
        }

        //------------
        // statics
        //------------
        private static string _tableName = null;

        /// <summary>
        ///     The name of the table.
        /// <summary>
        public static string TableName
        {
            get
            {
                // The cached value is the class name, which equals the "rgaguserslog" literal
                // given to TableDefinition; renaming one means changing the other.
                if (_tableName == null)
                {
                    _tableName = typeof(rgaguserslog).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        ///     Prefill eligible columns, along with their table locations.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and binds each field by reference to its Columns
            // handle, which also triggers Columns' static initializer on first use.
            builder.SetMapAction(objectMapper =>
            {
                /* Normal fields */
                objectMapper.MapColumn(ref this._approvalgroupnum, Columns.APPROVALGROUPNUM);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._dateactivated, Columns.DATEACTIVATED);
                objectMapper.MapColumn(ref this._datedeactivated, Columns.DATEDEACTIVATED);
                objectMapper.MapColumn(ref this._status, Columns.STATUS);
            });
        }
        /// <summary>
        ///     Generates the MAXNUM keys for this DataObject,
        ///     which mimics what would happen on insert.
        /// <summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        ///     Now that OnBase offers GUIDs to generate records, non-standard primary keys is
        ///     mostly deprecated, but may still have value in some circumstances.
        /// </summary>        
        public override Boolean UseNonStandardKeyGeneration
        {
            // This returns false and SetMaxnumKey is empty, and every MaxNumKey below is 0, so
            // this class generates no value for any column on insert.
            get
            {
                return false;
            }
        }

        /// <summary>
        ///     Defines the table definition.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability",
                         "CA1502: Avoid excessive complexity",
                         Justification = "Cyclomatic complexity is acceptable for generated table definition methods.")]
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] tableCols = null;
            // All five columns have IsPrimary false, so this definition declares no primary key at
            // all.
            tableCols = new ColumnDefinition[5]{
               new ColumnDefinition("approvalgroupnum", DataType.Int)
               {
                    Property = "_approvalgroupnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
               },
               new ColumnDefinition("usernum", DataType.Int)
               {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
               },
               new ColumnDefinition("dateactivated", DataType.DateTime)
               {
                    Property = "_dateactivated",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
               },
               new ColumnDefinition("datedeactivated", DataType.DateTime)
               {
                    Property = "_datedeactivated",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
               },
               new ColumnDefinition("status", DataType.Int)
               {
                    Property = "_status",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
               }};
             IndexDefinition[] idxs = null;
             // An empty index array is passed, not null, so the definition lists zero indexes.
             idxs = new IndexDefinition[0]{};
             // The table name literal must stay equal to the class name returned by TableName.
             return new TableDefinition("rgaguserslog", tableCols, idxs, DbSpace.Table, typeof(rgaguserslog), "dranerel");
          }
      /// <summary>
      /// initTableDef must not read Columns: its fields are created from _tableDef, which is still
      /// null while this initializer runs.
      /// </summary>
      [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _approvalgroupnum;
        private long _usernum;
        private long _status;
        /// <summary>
        /// Both dates start at the shared default datetime until a caller or the mapper assigns
        /// them.
        /// </summary>
        private System.DateTime _dateactivated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _datedeactivated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Long fields start at 0 and dates at the default.
        /// </summary>
        public rgaguserslog() { }

        /// <summary>
        /// All instances share this single definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        { return _tableDef; }

        public static class Columns
        {
            /// <summary>
            /// Each handle is looked up in _tableDef by a name that matches a ColumnDefinition
            /// entry above.
            /// </summary>
            public static readonly IntegerColumn APPROVALGROUPNUM = DatabaseColumn.Create<IntegerColumn>("approvalgroupnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly DateTimeColumn DATEACTIVATED = DatabaseColumn.Create<DateTimeColumn>("dateactivated", _tableDef);
            public static readonly DateTimeColumn DATEDEACTIVATED = DatabaseColumn.Create<DateTimeColumn>("datedeactivated", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

            /// <summary>
            /// All lists the five handles in table-definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(APPROVALGROUPNUM,USERNUM,DATEACTIVATED,DATEDEACTIVATED,STATUS);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time constants are copied into calling assemblies, so those assemblies must
            /// be recompiled to see a changed name.
            /// </summary>
            public const string APPROVALGROUPNUM = "approvalgroupnum";
            public const string USERNUM = "usernum";
            public const string DATEACTIVATED = "dateactivated";
            public const string DATEDEACTIVATED = "datedeactivated";
            public const string STATUS = "status";
        }
    }
}
