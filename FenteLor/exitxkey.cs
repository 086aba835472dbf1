/*
 * Maps rows of the exitxkey table onto five Int64 fields, each exposed through a property whose
 * setter records a change only when the value differs. One static table definition is built per
 * process, and every instance and the nested Columns class read from it. InitializeColumns binds
 * the fields by reference to those Columns, so loading a row writes straight into the fields. The
 * primary key spans three columns, and every one of them comes from the caller because
 * SetMaxnumKey leaves them untouched. The definition also declares two indexes, each over a pair
 * of the key columns.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using Meldanix.Logging;

namespace FenteLor
{
    
    /// <summary>
    /// Row type for exitxkey, keyed on exindexnum, itemtypenum and keytypenum; seqnum and
    /// formatflags are plain data.
    /// </summary>
    [Serializable]
    public sealed class exitxkey : DataObject
    {

        /// <summary>
        /// A row is identified only by the combination of exindexnum, itemtypenum and keytypenum.
        /// Two rows may share any one or two of these values.
        /// </summary>
        private Int64 _exindexnum;
        private Int64 _itemtypenum;
        private Int64 _keytypenum;
        /// <summary>
        /// seqnum is a plain value, and nothing in this class keeps it unique or in order within a
        /// key.
        /// </summary>
        private Int64 _seqnum;
        private Int64 _formatflags;
        /// <summary>
        /// Left out of serialization; the static initializer rebuilds the definition in each
        /// process.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// This stays null until TableName is first read.
        /// </summary>
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition object, so a change to it would
            // affect all rows.
            return _tableDef;
        }

        public Int64 exindexnum
        {
            get
            {
                return _exindexnum;
            }
            set
            {
                // The name string ties the recorded change to the column, so it must match the
                // name in initTableDef and ColumnNames exactly.
                this.setFieldIfDifferent<Int64>(ref _exindexnum, value, "exindexnum");
            }
        }

        public Int64 itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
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

        public Int64 formatflags
        {
            get
            {
                return _formatflags;
            }
            set
            {
                // Writes and flags formatflags only when the value actually changes.
                this.setFieldIfDifferent<Int64>(ref _formatflags, value, "formatflags");
            }
        }

        public static string TableName
        {
            get
            {
                // Initialization takes no lock. Concurrent first reads each compute and store the
                // same string, so the result does not depend on which write lands last.
                if (_tableName == null)
                {
                    // typeof(exitxkey).Name gives "exitxkey", which matches the name passed to
                    // TableDefinition in initTableDef. Renaming the class would change this value
                    // but not the definition.
                    _tableName = typeof(exitxkey).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are bound by reference, so rows read from the database start with no recorded
            // changes.
            builder.SetMapAction((objectMapper) => {
                // These follow the column order of initTableDef and Columns.All, and all three
                // lists must stay in step when a column is added.
                objectMapper.MapColumn(ref this._exindexnum, Columns.EXINDEXNUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._formatflags, Columns.FORMATFLAGS);
            });
        }

        /// <summary>
        /// Every key value is supplied by the caller, so nothing is generated here; a zero key
        /// stays zero.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// The standard path is reported, but SetMaxnumKey is empty, so the standard path still
        /// draws no number for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        

        /// <summary>
        /// Index exitxkey1 covers exindexnum and itemtypenum, and exitxkey2 covers itemtypenum and
        /// keytypenum. Neither index spans all three key columns. The column definitions inside the
        /// indexes are separate objects from the ones in the column array, so a change to a
        /// column's settings must be repeated in each place.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // No key column draws a generated number; exindexnum refers to a number that
            // exindexcfg draws.
            TableDefinition tableDef = new TableDefinition("exitxkey", new ColumnDefinition[]{
                                                    new ColumnDefinition("exindexnum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_exindexnum"},
                                                    new ColumnDefinition("itemtypenum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_itemtypenum"},
                                                    new ColumnDefinition("keytypenum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_keytypenum"},
                                                    new ColumnDefinition("seqnum", DataType.Int){IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_seqnum"},
                                                    new ColumnDefinition("formatflags", DataType.Int){IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_formatflags"},
                                                }        , new IndexDefinition[]{
                                                    new IndexDefinition(@"exitxkey1", new ColumnDefinition[]{
                                                    new ColumnDefinition("exindexnum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_exindexnum"},
                                                    new ColumnDefinition("itemtypenum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_itemtypenum"},
                                                }        , DbSpace.Auto),
                                                    new IndexDefinition(@"exitxkey2", new ColumnDefinition[]{
                                                    new ColumnDefinition("itemtypenum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_itemtypenum"},
                                                    new ColumnDefinition("keytypenum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_keytypenum"},
                                                }        , DbSpace.Auto),
                                                }        , DbSpace.Auto, typeof(exitxkey), @"dranerel");
            return tableDef;
        }
        /// <summary>
        /// All five fields start at 0, so a row that is saved without setting its keys is stored
        /// with zero keys.
        /// </summary>
        public exitxkey()
        {
        }
        public static class Columns
        {
            /// <summary>
            /// Built from _tableDef, which the outer class sets up before this nested class runs
            /// its own initializer.
            /// </summary>
            public static readonly IntegerColumn EXINDEXNUM = DatabaseColumn.Create<IntegerColumn>("exindexnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FORMATFLAGS = DatabaseColumn.Create<IntegerColumn>("formatflags", _tableDef);
            /// <summary>
            /// All lists the columns in definition order. It is built after the five fields above
            /// because static readonly fields initialize in textual order, and moving it higher
            /// would capture null columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(EXINDEXNUM, ITEMTYPENUM, KEYTYPENUM, SEQNUM, FORMATFLAGS);
        }
        /// <summary>
        /// These constants repeat the literal names used in the setters and in initTableDef.
        /// Nothing links them in code, so a renamed column must be changed in every place.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXINDEXNUM = @"exindexnum";
            public const string ITEMTYPENUM = @"itemtypenum";
            public const string KEYTYPENUM = @"keytypenum";
            public const string SEQNUM = @"seqnum";
            public const string FORMATFLAGS = @"formatflags";
        }
    }
}
