/*
 * Maps the vnatransfersyntax table onto an object with one field per column: a generated integer
 * key, a 64-character dicomtransfersyntaxuid string and an integer flags value. initTableDef
 * builds the static definition that Columns and GetTableDefinition share, and InitializeColumns
 * binds the backing fields to the column handles. SetMaxnumKey assigns the key from KeyGenerator
 * only while it is zero. Setters pass the column name along with the field, so those strings,
 * ColumnNames and the definitions must change together.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class vnatransfersyntax : DataObject
    {
        /// <summary>
        /// Must be assigned before Columns is first used. This holds because reading it from
        /// Columns triggers this type's static initialization first.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        override protected internal TableDefinition GetTableDefinition() { return _tableDef; }

        public static class Columns
        {
            public static readonly IntegerColumn VNAXFERSYNTAXNUM = DatabaseColumn.Create<IntegerColumn>("vnaxfersyntaxnum", _tableDef);
            /// <summary>
            /// Char handle for the 64-length text column; the name string must match the entry in
            /// initTableDef.
            /// </summary>
            public static readonly CharColumn DICOMTRANSFERSYNTAXUID = DatabaseColumn.Create<CharColumn>("dicomtransfersyntaxuid", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(VNAXFERSYNTAXNUM, DICOMTRANSFERSYNTAXUID, FLAGS);
        }

        public static class ColumnNames
        {
            public const string VNAXFERSYNTAXNUM = "vnaxfersyntaxnum";
            public const string DICOMTRANSFERSYNTAXUID = "dicomtransfersyntaxuid";
            public const string FLAGS = "flags";
        }

        public long vnaxfersyntaxnum
        {
            get { return _vnaxfersyntaxnum; }
            set { setFieldIfDifferent(ref _vnaxfersyntaxnum, value, "vnaxfersyntaxnum"); }
        }
        private long _vnaxfersyntaxnum;

        public string dicomtransfersyntaxuid
        {
            get { return _dicomtransfersyntaxuid; }
            set { setFieldIfDifferent(ref _dicomtransfersyntaxuid, value, "dicomtransfersyntaxuid"); }
        }
        /// <summary>
        /// Starts at the shared default string from Default, so it holds that value until the
        /// setter runs.
        /// </summary>
        private string _dicomtransfersyntaxuid = Default.ONBASE_DEFAULT_STRING;

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        /// <summary>
        /// flags is a plain long; nothing in this class reads or sets its individual bits.
        /// </summary>
        private long _flags;

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(vnatransfersyntax).Name;
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _vnaxfersyntaxnum, Columns.VNAXFERSYNTAXNUM);
                objectMapper.MapColumn(ref _dicomtransfersyntaxuid, Columns.DICOMTRANSFERSYNTAXUID);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key, the value a new object starts with, is replaced, so a loaded or
            // preset key is never overwritten. Example: 0 becomes a generated number, while 7
            // stays 7.
            if (vnaxfersyntaxnum == 0)
            {
                // Uses the transfer-syntax LegacyKeys entry, separate from the one vnatagtmpltext
                // uses, together with the caller's data source name.
                vnaxfersyntaxnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VendorNeutralArchiveTransferSyntaxNum);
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
            ColumnDefinition[] columns = new ColumnDefinition[3];
            // The key column; Property names the field that InitializeColumns maps, and IsPrimary
            // marks it as the column SetMaxnumKey fills.
            columns[0] = new ColumnDefinition("vnaxfersyntaxnum", DataType.Integer) { Property = "_vnaxfersyntaxnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1263 };
            columns[1] = new ColumnDefinition("dicomtransfersyntaxuid", DataType.Char, 64L) { Property = "_dicomtransfersyntaxuid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[2] = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            IndexDefinition[] indexes = new IndexDefinition[1];
            // Unique on the key and placed in DbSpace.Config, matching the space given to the
            // table itself below.
            indexes[0] = new IndexDefinition("vnatransfersyntax1", new ColumnDefinition[] { columns[0] }, DbSpace.Config) { IsUnique = true };

            // The table name string equals typeof(vnatransfersyntax).Name, which is what TableName
            // returns.
            return new TableDefinition("vnatransfersyntax", columns, indexes, DbSpace.Config, typeof(vnatransfersyntax), "dranerel");
        }
 
        public vnatransfersyntax()
        {
        }
    }
}
