/*
 * Maps authresult rows onto instances through a table definition built once when the type
 * initializes, which the Columns fields read and GetTableDefinition returns. Each property setter
 * routes through setFieldIfDifferent, and InitializeColumns binds every private field to its
 * column by reference. No key is generated here, so callers supply both obblobnum and seqnum.
 * Nothing in this class splits or joins blob data; each instance is one stored piece.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Maps the authresult table, which holds one data blob split across rows. Each row holds one
    /// piece, identified by the blob number and a sequence number.
    /// </summary>
    [Serializable()]
    public sealed class authresult : DataObject
    {
        /// <summary>
        /// Built from initTableDef during static initialization; the nested Columns fields pass
        /// this definition to DatabaseColumn.Create.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Filled on the first read of TableName and reused afterwards.
        /// </summary>
        private static string _tableName;

        public static class Columns
        {

            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);

            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            /// <summary>
            /// A VarcharColumn, matching the Varchar column of 64000 declared in initTableDef.
            /// </summary>
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);

            /// <summary>
            /// Lists the three columns in the same order as the columns array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA });
        }

        public static class ColumnNames
        {

            /// <summary>
            /// These strings must match the names passed to DatabaseColumn.Create and
            /// ColumnDefinition, or lookups by name will not find the column.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";

            public const string SEQNUM = "seqnum";

            public const string OBBLOBDATA = "obblobdata";
        }

        /// <summary>
        /// Shared by every piece of the same blob.
        /// </summary>
        private long _obblobnum;

        /// <summary>
        /// Tells apart the pieces that share one obblobnum.
        /// </summary>
        private long _seqnum;

        /// <summary>
        /// obblobdata starts at the default string, so a new row written without data stores that
        /// value rather than null.
        /// </summary>
        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Every instance returns the same static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long obblobnum
        {
            get
            {
                return _obblobnum;
            }
            set
            {
                setFieldIfDifferent(ref _obblobnum, value, "obblobnum");
            }
        }

        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }

        public string obblobdata
        {
            get
            {
                return _obblobdata;
            }
            set
            {
                // No length check happens here; the column holds at most 64000.
                setFieldIfDifferent(ref _obblobdata, value, "obblobdata");
            }
        }

        public static string TableName
        {
            get
            {
                if ((object)_tableName == null)
                {
                    // For this class the result is "authresult", which matches the table name
                    // given to TableDefinition.
                    _tableName = typeof(authresult).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // obblobnum and seqnum together identify a row. Both must be set before saving, or
                // two rows may collide on the unique index.
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                // Mapped last, matching its position as the third column.
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }

        /// <summary>
        /// Left empty because every column has MaxNumKey 0, so there is no legacy counter to draw
        /// from.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // False keeps this table on the standard key path.
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("obblobnum", DataType.Number)
                {
                    // Names the private field by string, so renaming a field means updating this
                    // value too.
                    Property = "_obblobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("seqnum", DataType.Number)
                {
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("obblobdata", DataType.Varchar, 64000L)
                {
                    Property = "_obblobdata",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // authresult1 is the only unique index among these tables. Inserting a repeated
            // obblobnum and seqnum pair is rejected by the database.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("authresult1", new ColumnDefinition[]
                {
                    columns[0],
                    columns[1]
                }, DbSpace.DataStandard)
                {
                    IsUnique = true
                }
            };
            // Both the table and its index go in the standard data space.
            return new TableDefinition("authresult", columns, indexes, DbSpace.DataStandard, typeof(authresult), "dranerel");
        }
    }
}
