/*
 * Maps one rgapprovalgroup row onto a serializable DataObject: a numbered, named group tied to a
 * reading group number, with a creation date and an allowone value. Unlike the other tables here,
 * it can generate its own key. SetMaxnumKey fills approvalgroupnum from KeyGenerator while it is
 * still 0, and the definition puts a unique index on that column. A static TableDefinition built
 * when the type initializes supplies the Columns handles, and InitializeColumns binds the private
 * fields to them by reference.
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
    ///     Represents a rgapprovalgroup row.
    /// </summary>
    [Serializable]
    public sealed class rgapprovalgroup : DataObject
    {
        /// <summary>
        ///     Approval Group number.
        /// </summary>
        public long approvalgroupnum
        {
            get { return this._approvalgroupnum; }
            // The setter is also used by SetMaxnumKey, so generated keys pass through the same
            // base-class helper as manual edits.
            set { this.setFieldIfDifferent(ref this._approvalgroupnum, value, "approvalgroupnum"); }
        }

        /// <summary>
        ///     Approval Group Name.
        /// </summary>
        public string approvalgroupname
        {
            get { return this._approvalgroupname; }
            // The Char column is declared with length 64 in initTableDef.
            set { this.setFieldIfDifferent(ref this._approvalgroupname, value, "approvalgroupname"); }
        }

        /// <summary>
        ///     Reading Group number that is an eligible approver for this Approval Group.
        /// </summary>
        public long readinggroupnum
        {
            get { return this._readinggroupnum; }
            // readinggroupnum has its own non-unique index, so several approval groups may point
            // at the same reading group.
            set { this.setFieldIfDifferent(ref this._readinggroupnum, value, "readinggroupnum"); }
        }

        /// <summary>
        ///     Date Delinquency Approval Group was created.
        /// </summary>
        public System.DateTime datecreated
        {
            get { return this._datecreated; }
            // datecreated starts at the shared default datetime. Nothing in this class stamps it,
            // so callers set it.
            set { this.setFieldIfDifferent(ref this._datecreated, value, "datecreated"); }
        }

        /// <summary>
        ///     If selected, only one member of the group is required to approve the delinquency document
        ///     if the group is eligible to do so.
        /// </summary>
        public long allowone
        {
            get { return this._allowone; }
            // allowone is stored as a long, not a bool, matching its Int column type.
            set { this.setFieldIfDifferent(ref this._allowone, value, "allowone"); }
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
                // The cached value is the class name, which equals the "rgapprovalgroup" literal
                // passed to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(rgapprovalgroup).Name;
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
            // handle. Reading Columns here triggers its static initializer on first use.
            builder.SetMapAction(objectMapper =>
            {
                /* Normal fields */
                objectMapper.MapColumn(ref this._approvalgroupnum, Columns.APPROVALGROUPNUM);
                objectMapper.MapColumn(ref this._approvalgroupname, Columns.APPROVALGROUPNAME);
                objectMapper.MapColumn(ref this._readinggroupnum, Columns.READINGGROUPNUM);
                objectMapper.MapColumn(ref this._datecreated, Columns.DATECREATED);
                objectMapper.MapColumn(ref this._allowone, Columns.ALLOWONE);
            });
        }
        /// <summary>
        ///     Generates the MAXNUM keys for this DataObject,
        ///     which mimics what would happen on insert.
        /// <summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A zero number is treated as having no key yet. For example, a new object holding 0
            // gets a generated key, while one already holding 42 keeps 42. A second call after the
            // first therefore leaves the key unchanged.
            if(this.approvalgroupnum == 0)
            {
               // dataSourceName is passed straight to the generator, together with the
               // ApprovalGroupNum legacy key identifier.
               this.approvalgroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ApprovalGroupNum);
            }
        }

        /// <summary>
        ///     Now that OnBase offers GUIDs to generate records, non-standard primary keys is
        ///     mostly deprecated, but may still have value in some circumstances.
        /// </summary>        
        public override Boolean UseNonStandardKeyGeneration
        {
            // This returns false, so keys come from the standard path, which for this table is the
            // SetMaxnumKey logic above.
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
            // Index definitions below refer to these entries by position, tableCols[0] and
            // tableCols[2], so reordering the array changes which columns they cover.
            tableCols = new ColumnDefinition[5]{
               new ColumnDefinition("approvalgroupnum", DataType.Int)
               {
                    // approvalgroupnum is the only primary column and the only one here with a
                    // nonzero MaxNumKey.
                    Property = "_approvalgroupnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 162
               },
               new ColumnDefinition("approvalgroupname", DataType.Char, 64)
               {
                    Property = "_approvalgroupname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
               },
               new ColumnDefinition("readinggroupnum", DataType.Int)
               {
                    Property = "_readinggroupnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
               },
               new ColumnDefinition("datecreated", DataType.DateTime)
               {
                    Property = "_datecreated",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
               },
               new ColumnDefinition("allowone", DataType.Int)
               {
                    Property = "_allowone",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
               }};
             IndexDefinition[] idxs = null;
             // rgapprovalgroup1 is unique on the key column, so two rows cannot share an approval
             // group number. rgapprovalgroup2 is non-unique on readinggroupnum.
             idxs = new IndexDefinition[2]{
             new IndexDefinition("rgapprovalgroup1", new ColumnDefinition[]{tableCols[0]}, DbSpace.Table){IsUnique = true},
             new IndexDefinition("rgapprovalgroup2", new ColumnDefinition[]{tableCols[2]}, DbSpace.Table){IsUnique = false}};
             // The table name literal must stay equal to the class name returned by TableName.
             return new TableDefinition("rgapprovalgroup", tableCols, idxs, DbSpace.Table, typeof(rgapprovalgroup), "dranerel");
          }
      /// <summary>
      /// initTableDef must not read Columns, because Columns is built from _tableDef, which is
      /// still null during this initializer.
      /// </summary>
      [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _approvalgroupnum;
        private long _readinggroupnum;
        private long _allowone;
        /// <summary>
        /// The name starts at the shared default string, not null.
        /// </summary>
        private string _approvalgroupname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _datecreated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// A new object holds approvalgroupnum 0, which is what lets SetMaxnumKey assign a
        /// generated key.
        /// </summary>
        public rgapprovalgroup() { }

        /// <summary>
        /// All instances share this single definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        { return _tableDef; }

        public static class Columns
        {
            /// <summary>
            /// Each handle's name string matches a ColumnDefinition in initTableDef; the Char
            /// handle type matches the approvalgroupname column's declared type.
            /// </summary>
            public static readonly IntegerColumn APPROVALGROUPNUM = DatabaseColumn.Create<IntegerColumn>("approvalgroupnum", _tableDef);
            public static readonly CharColumn APPROVALGROUPNAME = DatabaseColumn.Create<CharColumn>("approvalgroupname", _tableDef);
            public static readonly IntegerColumn READINGGROUPNUM = DatabaseColumn.Create<IntegerColumn>("readinggroupnum", _tableDef);
            public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
            public static readonly IntegerColumn ALLOWONE = DatabaseColumn.Create<IntegerColumn>("allowone", _tableDef);

            /// <summary>
            /// All lists the five handles in table-definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(APPROVALGROUPNUM,APPROVALGROUPNAME,READINGGROUPNUM,DATECREATED,ALLOWONE);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time constants are copied into callers, so other assemblies need recompiling
            /// after a change.
            /// </summary>
            public const string APPROVALGROUPNUM = "approvalgroupnum";
            public const string APPROVALGROUPNAME = "approvalgroupname";
            public const string READINGGROUPNUM = "readinggroupnum";
            public const string DATECREATED = "datecreated";
            public const string ALLOWONE = "allowone";
        }
    }
}
