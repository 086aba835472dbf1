/*
 * Maps one row of the racroioutputgroup table onto the Meldanix.Data layer; the row holds a
 * racoutputgroupnum, racrecordid, roirecipientnum, racrecipientname and status. The schema comes
 * from initTableDef, which runs once into a static definition that GetTableDefinition returns and
 * the nested Columns fields are built against. racoutputgroupnum is the primary key and has a
 * unique index. SetMaxnumKey draws a value for it from KeyGenerator only when it is still zero.
 * The same racoutputgroupnum column also appears in racroioutput rows, and a second index here
 * covers roirecipientnum with status.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class racroioutputgroup : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Built against the outer _tableDef. Touching that field runs the outer static
            /// initializer before these values are read, so declaring Columns first is harmless as
            /// long as initTableDef does not use Columns.
            /// </summary>
            public static readonly IntegerColumn RACOUTPUTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("racoutputgroupnum", _tableDef);

            public static readonly CharColumn RACRECORDID = DatabaseColumn.Create<CharColumn>("racrecordid", _tableDef);

            public static readonly IntegerColumn ROIRECIPIENTNUM = DatabaseColumn.Create<IntegerColumn>("roirecipientnum", _tableDef);

            public static readonly CharColumn RACRECIPIENTNAME = DatabaseColumn.Create<CharColumn>("racrecipientname", _tableDef);

            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RACOUTPUTGROUPNUM, RACRECORDID, ROIRECIPIENTNUM, RACRECIPIENTNAME, STATUS });
        }

        /// <summary>
        /// String copies of the column names from Columns and initTableDef; a rename must change
        /// all three.
        /// </summary>
        public static class ColumnNames
        {
            public const string RACOUTPUTGROUPNUM = "racoutputgroupnum";

            public const string RACRECORDID = "racrecordid";

            public const string ROIRECIPIENTNUM = "roirecipientnum";

            public const string RACRECIPIENTNAME = "racrecipientname";

            public const string STATUS = "status";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _racoutputgroupnum;
        /// <summary>
        /// Both string fields start at the shared default string from Default, not null.
        /// </summary>
        private string _racrecordid = Default.ONBASE_DEFAULT_STRING;
        private long _roirecipientnum;
        private string _racrecipientname = Default.ONBASE_DEFAULT_STRING;
        private long _status;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long racoutputgroupnum
        {
            get { return _racoutputgroupnum; }
            set { setFieldIfDifferent(ref _racoutputgroupnum, value, "racoutputgroupnum"); }
        }

        public string racrecordid
        {
            get { return _racrecordid; }
            set { setFieldIfDifferent(ref _racrecordid, value, "racrecordid"); }
        }

        public long roirecipientnum
        {
            get { return _roirecipientnum; }
            set { setFieldIfDifferent(ref _roirecipientnum, value, "roirecipientnum"); }
        }

        public string racrecipientname
        {
            get { return _racrecipientname; }
            set { setFieldIfDifferent(ref _racrecipientname, value, "racrecipientname"); }
        }

        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent(ref _status, value, "status"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(racroioutputgroup).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Passing fields by reference lets the mapper load values directly, skipping
            // setFieldIfDifferent.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _racoutputgroupnum, Columns.RACOUTPUTGROUPNUM);
                objectMapper.MapColumn(ref _racrecordid, Columns.RACRECORDID);
                objectMapper.MapColumn(ref _roirecipientnum, Columns.ROIRECIPIENTNUM);
                objectMapper.MapColumn(ref _racrecipientname, Columns.RACRECIPIENTNAME);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the starting value of a new object, so it stands for "no key yet". For
            // example, a fresh group with racoutputgroupnum 0 draws a key, while a loaded group
            // with 42 keeps it and returns here.
            if (this.racoutputgroupnum != 0) return;
            // Set through the property, so the generated key is recorded by setFieldIfDifferent.
            // dataSourceName is passed to the generator unchanged.
            this.racoutputgroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RACOutputGroupNum);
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
            // racoutputgroupnum must stay at position 0 and roirecipientnum and status at
            // positions 2 and 4, because the index array below picks columns by position.
            // racrecordid has length 50 and racrecipientname has length 100.
            ColumnDefinition[] _columnDefs = new ColumnDefinition[]
            {
                new ColumnDefinition("racoutputgroupnum", DataType.Integer) { Property = "_racoutputgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 531, },
                new ColumnDefinition("racrecordid", DataType.White, 50) { Property = "_racrecordid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                new ColumnDefinition("roirecipientnum", DataType.Integer) { Property = "_roirecipientnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                new ColumnDefinition("racrecipientname", DataType.White, 100) { Property = "_racrecipientname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
            };
            IndexDefinition[] _indexDefs = new IndexDefinition[]
            {
                new IndexDefinition("racroioutputgroup1", new ColumnDefinition[] { _columnDefs[0], }, DbSpace.idx) { IsUnique = true, },
                new IndexDefinition("racroioutputgroup2", new ColumnDefinition[] { _columnDefs[2], _columnDefs[4], }, DbSpace.idx),
            };
            // The table and its indexes use DbSpace.idx, as ofkeywordmapping does, while the two
            // tables here without a primary column use DbSpace.data.
            return new TableDefinition("racroioutputgroup", _columnDefs, _indexDefs, DbSpace.idx, typeof(racroioutputgroup), "dranerel");
        }
    }
}
