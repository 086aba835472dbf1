/*
 * Maps one row of the exceptreportkeys table onto a DataObject. initTableDef builds one static
 * definition, which GetTableDefinition returns and which the typed handles in Columns are resolved
 * against. InitializeColumns binds the private fields to those handles, so values loaded from the
 * database land directly in the fields. Assignments through the properties go through
 * setFieldIfDifferent, so only real changes are recorded. Reading any Columns handle needs
 * _tableDef, and the outer static initializer builds it first.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using Meldanix.Logging;

namespace FenteLor
{
    
    /// <summary>
    /// Row type for exceptreportkeys, whose primary key is itemtypenum, keytypenum and reportnum
    /// together.
    /// </summary>
    [Serializable]
    public sealed class exceptreportkeys : DataObject
    {

        /// <summary>
        /// The three key fields start at zero and stay there until a caller assigns them, because
        /// SetMaxnumKey fills nothing.
        /// </summary>
        private Int64 _itemtypenum;
        private Int64 _keytypenum;
        private Int64 _reportnum;
        private Int64 _reportflags;
        private Int64 _seqnum;
        /// <summary>
        /// Kept out of serialization; each process rebuilds the definition through the static
        /// initializer.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Stays null until TableName is first read; it then holds the type name, which equals the
        /// table name passed to TableDefinition.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Every instance returns the same shared definition, so all rows report identical columns
        /// and the same index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public Int64 itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                // The setter writes and flags the field only when the new value differs from the
                // current one.
                this.setFieldIfDifferent<Int64>(ref _itemtypenum, value, "itemtypenum");
            }
        }

        public Int64 keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                this.setFieldIfDifferent<Int64>(ref _keytypenum, value, "keytypenum");
            }
        }

        public Int64 reportnum
        {
            get
            {
                return _reportnum;
            }
            set
            {
                this.setFieldIfDifferent<Int64>(ref _reportnum, value, "reportnum");
            }
        }

        public Int64 reportflags
        {
            get
            {
                return _reportflags;
            }
            set
            {
                this.setFieldIfDifferent<Int64>(ref _reportflags, value, "reportflags");
            }
        }

        public Int64 seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                this.setFieldIfDifferent<Int64>(ref _seqnum, value, "seqnum");
            }
        }

        public static string TableName
        {
            get
            {
                // The check and the assignment are not locked; two first calls at once both store
                // the same string, so the result does not change.
                if (_tableName == null)
                {
                    _tableName = typeof(exceptreportkeys).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Maps the private fields straight to their columns, so filling a row from the
            // database records no field changes.
            builder.SetMapAction((objectMapper) => {
                // The mapping order matches the column order in initTableDef, and each ref binds
                // this instance's own field.
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._reportnum, Columns.REPORTNUM);
                objectMapper.MapColumn(ref this._reportflags, Columns.REPORTFLAGS);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
            });
        }

        /// <summary>
        /// Empty because the whole key comes from the caller; this table never asks for a generated
        /// key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false, so the standard key path applies; for this table that path has nothing to
        /// fill because SetMaxnumKey is empty.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        /// <summary>
        /// Besides the three-column primary key, the index exceptreportkeys1 leads with reportnum
        /// and then itemtypenum, so a lookup by report number alone, or by report and item type,
        /// can use it without keytypenum.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // All three key columns are supplied by the caller, so none draws a generated number.
            return new TableDefinition("exceptreportkeys", new ColumnDefinition[]{
                                                    new ColumnDefinition("itemtypenum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_itemtypenum"},
                                                    new ColumnDefinition("keytypenum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_keytypenum"},
                                                    new ColumnDefinition("reportnum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_reportnum"},
                                                    new ColumnDefinition("reportflags", DataType.Int){IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_reportflags"},
                                                    new ColumnDefinition("seqnum", DataType.Int){IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_seqnum"},
                                                }        , new IndexDefinition[]{
                                                    new IndexDefinition(@"exceptreportkeys1", new ColumnDefinition[]{
                                                    new ColumnDefinition("reportnum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_reportnum"},
                                                    new ColumnDefinition("itemtypenum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_itemtypenum"},
                                                }        , DbSpace.Auto),
                                                }        , DbSpace.Auto, typeof(exceptreportkeys), @"dranerel");
        }
        /// <summary>
        /// Leaves every field at zero; the mapper fills them on load, and the setters fill them for
        /// a new row.
        /// </summary>
        public exceptreportkeys()
        {
        }
        /// <summary>
        /// Each handle is created once, from the definition the outer class has already built.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn REPORTNUM = DatabaseColumn.Create<IntegerColumn>("reportnum", _tableDef);
            public static readonly IntegerColumn REPORTFLAGS = DatabaseColumn.Create<IntegerColumn>("reportflags", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// Lists all five columns in table order, for queries that read or write the whole row.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(ITEMTYPENUM, KEYTYPENUM, REPORTNUM, REPORTFLAGS, SEQNUM);
        }
        /// <summary>
        /// These are compile-time constants, so they work where a constant string is required, such
        /// as attribute arguments or switch labels. Each one matches a column name in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMTYPENUM = @"itemtypenum";
            public const string KEYTYPENUM = @"keytypenum";
            public const string REPORTNUM = @"reportnum";
            public const string REPORTFLAGS = @"reportflags";
            public const string SEQNUM = @"seqnum";
        }
    }
}
