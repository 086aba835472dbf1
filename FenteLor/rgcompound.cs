/*
 * Maps one rgcompound row onto a serializable DataObject: a reading group number plus two strings.
 * setstring is a 255-length Char column and setstring2 a Varchar of up to 64000, both starting at
 * the shared default string. SetMaxnumKey is empty, so callers supply readinggroupnum themselves.
 * A static definition built when the type initializes feeds the Columns handles, which
 * InitializeColumns binds to the private fields by reference.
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
    ///     Represents a rgcompound row.
    /// </summary>
    [Serializable]
    public sealed class rgcompound : DataObject
    {
        /// <summary>
        ///     Reading Group number.
        /// </summary>
        public long readinggroupnum
        {
            get { return this._readinggroupnum; }
            // readinggroupnum is the table's only primary column, so this value identifies the
            // row.
            set { this.setFieldIfDifferent(ref this._readinggroupnum, value, "readinggroupnum"); }
        }

        /// <summary>
        ///     String of Group number separated by %||%.
        /// </summary>
        public string setstring
        {
            get { return this._setstring; }
            // The column is declared as Char with length 255 in initTableDef.
            set { this.setFieldIfDifferent(ref this._setstring, value, "setstring"); }
        }

        /// <summary>
        ///     In case the string gets too long.
        /// </summary>
        public string setstring2
        {
            get { return this._setstring2; }
            // This column is a Varchar of up to 64000, unlike the fixed-length setstring.
            set { this.setFieldIfDifferent(ref this._setstring2, value, "setstring2"); }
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
                // The cached class name equals the "rgcompound" literal passed to TableDefinition;
                // renaming one means changing the other.
                if (_tableName == null)
                {
                    _tableName = typeof(rgcompound).Name;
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
            // handle, triggering Columns' static initializer on first use.
            builder.SetMapAction(objectMapper =>
            {
                /* Normal fields */
                objectMapper.MapColumn(ref this._readinggroupnum, Columns.READINGGROUPNUM);
                objectMapper.MapColumn(ref this._setstring, Columns.SETSTRING);
                objectMapper.MapColumn(ref this._setstring2, Columns.SETSTRING2);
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
            get
            {
                // This returns false and SetMaxnumKey is empty, and MaxNumKey is 0 everywhere, so
                // no key value is produced here on insert.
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
            // The index below refers to tableCols[0] by position, so the reading group column must
            // stay first.
            tableCols = new ColumnDefinition[3]{
               new ColumnDefinition("readinggroupnum", DataType.Int)
               {
                    // Property names the backing field as a plain string, so renaming
                    // _readinggroupnum does not update it.
                    Property = "_readinggroupnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
               },
               new ColumnDefinition("setstring", DataType.Char, 255)
               {
                    Property = "_setstring",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
               },
               new ColumnDefinition("setstring2", DataType.Varchar, 64000)
               {
                    Property = "_setstring2",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
               }};
             IndexDefinition[] idxs = null;
             // The single index covers readinggroupnum, the primary column, and is declared
             // non-unique.
             idxs = new IndexDefinition[1]{
             new IndexDefinition("rgcompound1", new ColumnDefinition[]{tableCols[0]}, DbSpace.Table){IsUnique = false}};
             // The table name literal must stay equal to the class name TableName returns.
             return new TableDefinition("rgcompound", tableCols, idxs, DbSpace.Table, typeof(rgcompound), "dranerel");
          }
      /// <summary>
      /// initTableDef must not read Columns: its handles are created from _tableDef, which is still
      /// null while this initializer runs.
      /// </summary>
      [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _readinggroupnum;
        /// <summary>
        /// Both strings start at the shared default string rather than null.
        /// </summary>
        private string _setstring = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _setstring2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// A new object has readinggroupnum 0 until the caller assigns one.
        /// </summary>
        public rgcompound() { }

        /// <summary>
        /// All instances share this single definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        { return _tableDef; }

        public static class Columns
        {
            /// <summary>
            /// Each handle type matches its declared column type: Int, Char and Varchar.
            /// </summary>
            public static readonly IntegerColumn READINGGROUPNUM = DatabaseColumn.Create<IntegerColumn>("readinggroupnum", _tableDef);
            public static readonly CharColumn SETSTRING = DatabaseColumn.Create<CharColumn>("setstring", _tableDef);
            public static readonly VarcharColumn SETSTRING2 = DatabaseColumn.Create<VarcharColumn>("setstring2", _tableDef);

            /// <summary>
            /// All lists the three handles in table-definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(READINGGROUPNUM,SETSTRING,SETSTRING2);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time constants are copied into callers, so other assemblies need recompiling
            /// after a change.
            /// </summary>
            public const string READINGGROUPNUM = "readinggroupnum";
            public const string SETSTRING = "setstring";
            public const string SETSTRING2 = "setstring2";
        }
    }
}
