/*
 * Maps rows of the sbdocimportcontext table onto an object with one long field for each of its
 * four integer columns, none of which is a primary key. The static definition built by
 * initTableDef is where everything starts: Columns reads it to create typed column handles,
 * GetTableDefinition hands it to the base class, and InitializeColumns binds each backing field to
 * its handle. Property setters pass the column name along with the field, so those strings,
 * ColumnNames and the definitions must change together.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class sbdocimportcontext : DataObject
    {
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        override protected internal TableDefinition GetTableDefinition() { return _tableDef; }

        public static class Columns
        {
            /// <summary>
            /// Each handle is looked up by name in _tableDef, so the string must equal a column
            /// name given in initTableDef.
            /// </summary>
            public static readonly IntegerColumn SBMONITORNUM = DatabaseColumn.Create<IntegerColumn>("sbmonitornum", _tableDef);
            public static readonly IntegerColumn DOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("doctypenum", _tableDef);
            public static readonly IntegerColumn SCANQUEUENUM = DatabaseColumn.Create<IntegerColumn>("scanqueuenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the four handles in the same order as the definition array in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(SBMONITORNUM, DOCTYPENUM, SCANQUEUENUM, FLAGS);
        }

        public static class ColumnNames
        {
            public const string SBMONITORNUM = "sbmonitornum";
            public const string DOCTYPENUM = "doctypenum";
            public const string SCANQUEUENUM = "scanqueuenum";
            public const string FLAGS = "flags";
        }

        public long sbmonitornum
        {
            get { return _sbmonitornum; }
            // The third argument is the same string as ColumnNames.SBMONITORNUM and the
            // definition's column name, so keep all three in step on a rename.
            set { setFieldIfDifferent(ref _sbmonitornum, value, "sbmonitornum"); }
        }
        private long _sbmonitornum;

        public long doctypenum
        {
            get { return _doctypenum; }
            set { setFieldIfDifferent(ref _doctypenum, value, "doctypenum"); }
        }
        private long _doctypenum;

        public long scanqueuenum
        {
            get { return _scanqueuenum; }
            set { setFieldIfDifferent(ref _scanqueuenum, value, "scanqueuenum"); }
        }
        private long _scanqueuenum;

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        private long _flags;

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Cached on first use; typeof(...).Name yields "sbdocimportcontext", the same
                // string passed to the TableDefinition below.
                if (_tableName == null)
                {
                    _tableName = typeof(sbdocimportcontext).Name;
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The action passes each backing field by ref with its column handle, so the mapper
            // works on the fields directly rather than through the property setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _sbmonitornum, Columns.SBMONITORNUM);
                objectMapper.MapColumn(ref _doctypenum, Columns.DOCTYPENUM);
                objectMapper.MapColumn(ref _scanqueuenum, Columns.SCANQUEUENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>
        /// Left empty because no column is primary (every IsPrimary below is false), so there is no
        /// key number to generate. The other two tables instead fill a zero key from KeyGenerator.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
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
            ColumnDefinition[] columns = new ColumnDefinition[4];
            // Property names the private backing field, matching the ref targets in
            // InitializeColumns.
            columns[0] = new ColumnDefinition("sbmonitornum", DataType.Integer) { Property = "_sbmonitornum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[1] = new ColumnDefinition("doctypenum", DataType.Integer) { Property = "_doctypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[2] = new ColumnDefinition("scanqueuenum", DataType.Integer) { Property = "_scanqueuenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[3] = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            IndexDefinition[] indexes = new IndexDefinition[1];
            // The only index covers sbmonitornum alone and sets no IsUnique, unlike the key
            // indexes of the other two tables.
            indexes[0] = new IndexDefinition("sbdocimportcontext1", new ColumnDefinition[] { columns[0] }, DbSpace.Config);

            return new TableDefinition("sbdocimportcontext", columns, indexes, DbSpace.Config, typeof(sbdocimportcontext), "dranerel");
        }
 
        public sbdocimportcontext()
        {
        }
    }
}
