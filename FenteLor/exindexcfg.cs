/*
 * Holds one row of the exindexcfg table: the key exindexnum, two text columns of up to 60
 * characters and two Int64 flag columns. Unlike the other two row types here, it assigns its own
 * key, since SetMaxnumKey asks KeyGenerator for one when exindexnum is still 0. Setters pass
 * changes to setFieldIfDifferent, InitializeColumns binds backing fields to the Columns objects,
 * and the static table definition is built before Columns reads it.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
using Meldanix.Logging;

namespace FenteLor
{
    
    [Serializable]
    public sealed class exindexcfg : DataObject
    {

        /// <summary>
        /// Sole primary key; 0, the Int64 default, means no key yet, and SetMaxnumKey tests for
        /// exactly that value.
        /// </summary>
        private Int64 _exindexnum;
        private string _formatname = Default.ONBASE_DEFAULT_STRING;
        private string _filename = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Stored as plain Int64 values; nothing here reads or sets individual bits in flags or
        /// formatflags.
        /// </summary>
        private Int64 _flags;
        private Int64 _formatflags;
        /// <summary>
        /// Built once during type initialization by initTableDef; the Columns class creates its
        /// columns against this field, which is already set by the time any of them is read.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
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
                // Also called from SetMaxnumKey, so a generated key takes the same path as a value
                // set by a caller.
                this.setFieldIfDifferent<Int64>(ref _exindexnum, value, "exindexnum");
            }
        }

        public string formatname
        {
            get
            {
                return _formatname;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _formatname, value, "formatname");
            }
        }

        public string filename
        {
            get
            {
                return _filename;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref _filename, value, "filename");
            }
        }

        public Int64 flags
        {
            get
            {
                return _flags;
            }
            set
            {
                this.setFieldIfDifferent<Int64>(ref _flags, value, "flags");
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
                this.setFieldIfDifferent<Int64>(ref _formatflags, value, "formatflags");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Cached on first read; equals the table name literal in initTableDef only
                    // while the class keeps its name.
                    _tableName = typeof(exindexcfg).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds backing fields by reference, so values the mapper writes do not go through the
            // setters.
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref this._exindexnum, Columns.EXINDEXNUM);
                objectMapper.MapColumn(ref this._formatname, Columns.FORMATNAME);
                objectMapper.MapColumn(ref this._filename, Columns.FILENAME);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._formatflags, Columns.FORMATFLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced: new exindexcfg() gets a generated key, while a row
            // whose exindexnum is already 7 keeps 7, so a second call changes nothing.
            if (this.exindexnum == 0)
            {
                // The key is drawn from the named data source; two rows therefore never share one
                // in that source, as long as no caller sets keys by hand.
                // Goes through the setter, so the new key is recorded as a field change and is
                // saved with the row.
                this.exindexnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExIndex);
            }
        }

        /// <summary>
        /// False, as in the other row types shown; the key for this type comes from SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        

        internal static TableDefinition initTableDef()
        {
            // exindexnum is the one key column and the only one with a nonzero MaxNumKey; the
            // index exindexcfg1 covers that same column, and formatname and filename are Char
            // columns of length 60.
            return new TableDefinition("exindexcfg", new ColumnDefinition[]{
                                                    new ColumnDefinition("exindexnum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 53, Property = "_exindexnum"},
                                                    new ColumnDefinition("formatname", DataType.Char, 60){IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_formatname"},
                                                    new ColumnDefinition("filename", DataType.Char, 60){IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_filename"},
                                                    new ColumnDefinition("flags", DataType.Int){IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_flags"},
                                                    new ColumnDefinition("formatflags", DataType.Int){IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_formatflags"},
                                                }        , new IndexDefinition[]{
                                                    new IndexDefinition(@"exindexcfg1", new ColumnDefinition[]{
                                                    new ColumnDefinition("exindexnum", DataType.Int){IsPrimary = true, IsIdentity = false, MaxNumKey = 53, Property = "_exindexnum"},
                                                }        , DbSpace.Auto),
                                                }        , DbSpace.Auto, typeof(exindexcfg), @"dranerel");
        }
        public exindexcfg()
        {
        }
        /// <summary>
        /// Column objects tied to _tableDef; All lists the five in declaration order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn EXINDEXNUM = DatabaseColumn.Create<IntegerColumn>("exindexnum", _tableDef);
            public static readonly CharColumn FORMATNAME = DatabaseColumn.Create<CharColumn>("formatname", _tableDef);
            public static readonly CharColumn FILENAME = DatabaseColumn.Create<CharColumn>("filename", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn FORMATFLAGS = DatabaseColumn.Create<IntegerColumn>("formatflags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(EXINDEXNUM, FORMATNAME, FILENAME, FLAGS, FORMATFLAGS);
        }
        /// <summary>
        /// Compile-time constants holding the same names as Columns, for places that need a plain
        /// string.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXINDEXNUM = @"exindexnum";
            public const string FORMATNAME = @"formatname";
            public const string FILENAME = @"filename";
            public const string FLAGS = @"flags";
            public const string FORMATFLAGS = @"formatflags";
        }
    }
}
