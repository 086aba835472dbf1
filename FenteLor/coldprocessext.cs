/*
 * Describes one row of the coldprocessext table with three fields: the parsefilenum key,
 * processingflag and defmatchfilename. As in cloudserver, properties write through
 * setFieldIfDifferent with their column name, and InitializeColumns maps the backing fields by
 * reference. A single static TableDefinition from initTableDef is shared by all instances and the
 * Columns handles. Unlike cloudserver, no key is generated here, because SetMaxnumKey is empty.
 */
#pragma warning disable 1591 // Missing XML Comment
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {

    [Serializable]
    public sealed class coldprocessext : DataObject {

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        /// <summary>
        /// Primary key; nothing in this type assigns it, so it stays zero unless a caller sets it
        /// or the mapper fills it.
        /// </summary>
        private long _parsefilenum;
        private long _processingflag;
        /// <summary>
        /// Starts at the shared default string rather than null.
        /// </summary>
        private string _defmatchfilename = Default.ONBASE_DEFAULT_STRING;

        private static string _tableName;

        /// <summary> Encapsulates the schema definition for the coldprocessext table </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Handles are built against coldprocessext._tableDef, so their names must match the column
        /// definitions in initTableDef.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", coldprocessext._tableDef);
            public static readonly IntegerColumn PROCESSINGFLAG = DatabaseColumn.Create<IntegerColumn>("processingflag", coldprocessext._tableDef);
            public static readonly CharColumn DEFMATCHFILENAME = DatabaseColumn.Create<CharColumn>("defmatchfilename", coldprocessext._tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PARSEFILENUM, PROCESSINGFLAG, DEFMATCHFILENAME });
        }

        /// <summary>
        /// The setters pass these constants, so keep them in step with Columns and initTableDef.
        /// </summary>
        public static class ColumnNames {
            public const string PARSEFILENUM = "parsefilenum";
            public const string PROCESSINGFLAG = "processingflag";
            public const string DEFMATCHFILENAME = "defmatchfilename";
        }

        public coldprocessext() {
        }

        /// <summary>
        /// Like the other properties, writes go through setFieldIfDifferent with the matching
        /// column name instead of a direct assignment.
        /// </summary>
        public long parsefilenum {
            get { return _parsefilenum; }
            set { setFieldIfDifferent(ref _parsefilenum, value, ColumnNames.PARSEFILENUM); }
        }

        public long processingflag {
            get { return _processingflag; }
            set { setFieldIfDifferent(ref _processingflag, value, ColumnNames.PROCESSINGFLAG); }
        }

        public string defmatchfilename {
            get { return _defmatchfilename; }
            set { setFieldIfDifferent(ref _defmatchfilename, value, ColumnNames.DEFMATCHFILENAME); }
        }

        /// <summary> Gets the name of the coldprocessext table </summary>
        /// <returns> Table name </returns>
        /// <remarks>
        /// <para> Provide access to the name of the coldprocessext table </para>
        /// </remarks>
        public static string TableName {
            get {
                // Lazily set to the type name, "coldprocessext", on first read and reused
                // afterwards.
                if (_tableName == null) {
                    _tableName = typeof(coldprocessext).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Fields are bound by ref, so mapped values bypass the property setters; the three lines
        /// follow the same column order as Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
                objectMapper.MapColumn(ref _processingflag, Columns.PROCESSINGFLAG);
                objectMapper.MapColumn(ref _defmatchfilename, Columns.DEFMATCHFILENAME);
            });
        }

        /// <summary>
        /// Empty, so parsefilenum is never generated here; its column definition likewise has
        /// MaxNumKey 0, where cloudservernum's has 1024.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration { get { return false;} }

        /// <summary>
        /// Builds the three column definitions once when the type initializes. defmatchfilename is
        /// a fixed-length string of width 255, and each Property string names its backing field, so
        /// a field rename must be reflected here.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columnDefs = new ColumnDefinition[3];
            columnDefs[0] = new ColumnDefinition("parsefilenum", DataType.Key) {
                Property = "_parsefilenum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columnDefs[1] = new ColumnDefinition("processingflag", DataType.Key) {
                Property = "_processingflag",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            columnDefs[2] = new ColumnDefinition("defmatchfilename", DataType.StringFixedLength, 255) {
                Property = "_defmatchfilename",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            IndexDefinition[] indexDefs = new IndexDefinition[1];
            // The index on parsefilenum sets no IsUnique in an initializer, unlike cloudserver1,
            // so it keeps whatever IndexDefinition defaults to.
            indexDefs[0] = new IndexDefinition("coldprocessext1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Indexspace);
            // Uses the same storage space as the index and names this type as the mapped class.
            return new TableDefinition("coldprocessext", columnDefs, indexDefs, DbSpace.Indexspace, typeof (coldprocessext), "dranerel");
        }
    }
}
#pragma warning restore 1591 // Missing XML Comment
