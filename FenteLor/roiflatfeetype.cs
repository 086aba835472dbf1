/*
 * Maps one row of the roiflatfeetype table, holding a fee number, a name of up to 100 characters
 * and a flags value, to a serializable DataObject. initTableDef builds the static table
 * definition, and the nested Columns handles are created from it. Setters pass writes through
 * setFieldIfDifferent, while InitializeColumns binds the backing fields for the mapper.
 * roiflatfeenum is the primary key with a unique index, and SetMaxnumKey assigns it from
 * KeyGenerator only while it is still zero, so a key already set by the caller is kept.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class roiflatfeetype : DataObject
    {
        public static class Columns
        {
            public static readonly IntegerColumn ROIFLATFEENUM = DatabaseColumn.Create<IntegerColumn>("roiflatfeenum", _tableDef);
            public static readonly CharColumn ROIFLATFEENAME = DatabaseColumn.Create<CharColumn>("roiflatfeename", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ROIFLATFEENUM, ROIFLATFEENAME, FLAGS });
        }

        public static class ColumnNames
        {
            public const string ROIFLATFEENUM = "roiflatfeenum";
            public const string ROIFLATFEENAME = "roiflatfeename";
            public const string FLAGS = "flags";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _roiflatfeenum;
        public long roiflatfeenum
        {
            get
            {
                return _roiflatfeenum;
            }
            set
            {
                setFieldIfDifferent(ref _roiflatfeenum, value, ColumnNames.ROIFLATFEENUM);
            }
        }

        /// <summary>
        /// Starts at Default.ONBASE_DEFAULT_STRING rather than null, so a new object has a name
        /// value before any setter runs.
        /// </summary>
        private string _roiflatfeename = Default.ONBASE_DEFAULT_STRING;
        public string roiflatfeename
        {
            get
            {
                return _roiflatfeename;
            }
            set
            {
                setFieldIfDifferent(ref _roiflatfeename, value, ColumnNames.ROIFLATFEENAME);
            }
        }

        /// <summary>
        /// Stored as a long and mapped to an Integer column; this class does not interpret the bits
        /// it holds.
        /// </summary>
        private long _flags;
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }

        private static string _tableName;
        /// <summary>
        /// Cached on first read from the type name, which matches the table name passed to
        /// TableDefinition in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(roiflatfeetype).Name;
                }

                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {
                    // Mapped by ref against the backing fields, so loading a row sets them without
                    // passing through setFieldIfDifferent.
                    objectMapper.MapColumn(ref _roiflatfeenum, Columns.ROIFLATFEENUM);
                    objectMapper.MapColumn(ref _roiflatfeename, Columns.ROIFLATFEENAME);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }
        /// <summary>
        /// Zero means no key yet: a new object with roiflatfeenum 0 receives the generated key,
        /// while one already set to 15 keeps 15. The assignment goes through the property setter
        /// and so through setFieldIfDifferent.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (roiflatfeenum == 0)
            {
                roiflatfeenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ROIFlatFeeNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]{
                new ColumnDefinition
                    ("roiflatfeenum",DataType.Integer)
                {
                    // The only column marked primary and the only one with a nonzero MaxNumKey;
                    // SetMaxnumKey fills this field when it is zero.
                    Property = "_roiflatfeenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 326
                },
                new ColumnDefinition
                    ("roiflatfeename",DataType.Char,100)
                {
                    Property = "_roiflatfeename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition
                    ("flags",DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // The single index covers columns[0], the primary key, and is marked unique, so no two
            // rows may share a roiflatfeenum.
            var indexes = new IndexDefinition[]{
                new IndexDefinition
                ("roiflatfeetype1",
                new ColumnDefinition[] { columns[0] }, DbSpace.Indexes)
                {
                    IsUnique = true
                }
            };
            return new TableDefinition
                    ("roiflatfeetype", columns, indexes, DbSpace.Tables, typeof(roiflatfeetype), "dranerel");
        }
    }
}
