/*
 * Maps one row of the racroioutput table onto the Meldanix.Data layer; the row holds a
 * roirequestnum, roirecipientnum, status, racrecipientname and racoutputgroupnum. initTableDef
 * builds the schema once into a static definition, which GetTableDefinition and the nested Columns
 * fields share, and InitializeColumns binds the private fields to those columns. No column is
 * marked primary, so SetMaxnumKey does nothing. Instead, roirequestnum carries a unique index, and
 * a second index covers racoutputgroupnum with status. The racoutputgroupnum column has the same
 * name as the primary key of racroioutputgroup.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class racroioutput : DataObject
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _roirequestnum;
        private long _roirecipientnum;
        private long _status;
        /// <summary>
        /// Starts at the shared default string from Default rather than null.
        /// </summary>
        private string _racrecipientname = Default.ONBASE_DEFAULT_STRING;
        private long _racoutputgroupnum;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long roirequestnum
        {
            get { return _roirequestnum; }
            set { setFieldIfDifferent(ref _roirequestnum, value, "roirequestnum"); }
        }

        public long roirecipientnum
        {
            get { return _roirecipientnum; }
            set { setFieldIfDifferent(ref _roirecipientnum, value, "roirecipientnum"); }
        }

        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent(ref _status, value, "status"); }
        }

        public string racrecipientname
        {
            get { return _racrecipientname; }
            set { setFieldIfDifferent(ref _racrecipientname, value, "racrecipientname"); }
        }

        public long racoutputgroupnum
        {
            get { return _racoutputgroupnum; }
            set { setFieldIfDifferent(ref _racoutputgroupnum, value, "racoutputgroupnum"); }
        }

        public static string TableName
        {
            get
            {
                // Cached on first read. Concurrent first reads can each assign it, but they all
                // store the same type name, "racroioutput".
                if (_tableName == null)
                {
                    _tableName = typeof(racroioutput).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Fields are passed by reference, so the mapper fills them directly without going
                // through setFieldIfDifferent.
                objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
                objectMapper.MapColumn(ref _roirecipientnum, Columns.ROIRECIPIENTNUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _racrecipientname, Columns.RACRECIPIENTNAME);
                objectMapper.MapColumn(ref _racoutputgroupnum, Columns.RACOUTPUTGROUPNUM);
            });
        }

        /// <summary>
        /// Empty because no column is flagged primary, so there is no key to generate; a row gets
        /// its identifying values only through its properties.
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

        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here runs the outer static initializer first, so initTableDef must
            /// never reference Columns, or these fields would be built with a null definition.
            /// </summary>
            public static readonly IntegerColumn ROIREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("roirequestnum", _tableDef);

            public static readonly IntegerColumn ROIRECIPIENTNUM = DatabaseColumn.Create<IntegerColumn>("roirecipientnum", _tableDef);

            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

            public static readonly CharColumn RACRECIPIENTNAME = DatabaseColumn.Create<CharColumn>("racrecipientname", _tableDef);

            public static readonly IntegerColumn RACOUTPUTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("racoutputgroupnum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ROIREQUESTNUM, ROIRECIPIENTNUM, STATUS, RACRECIPIENTNAME, RACOUTPUTGROUPNUM });
        }

        public static class ColumnNames
        {
            public const string ROIREQUESTNUM = "roirequestnum";

            public const string ROIRECIPIENTNUM = "roirecipientnum";

            public const string STATUS = "status";

            public const string RACRECIPIENTNAME = "racrecipientname";

            public const string RACOUTPUTGROUPNUM = "racoutputgroupnum";
        }

        internal static TableDefinition initTableDef()
        {
            // Positions in this array are used by the index definitions below. racrecipientname is
            // declared with length 100, and status is position 2.
            ColumnDefinition[] _columnDefs = new ColumnDefinition[]
            {
                new ColumnDefinition("roirequestnum", DataType.Integer) { Property = "_roirequestnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                new ColumnDefinition("roirecipientnum", DataType.Integer) { Property = "_roirecipientnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                new ColumnDefinition("racrecipientname", DataType.White, 100) { Property = "_racrecipientname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                new ColumnDefinition("racoutputgroupnum", DataType.Integer) { Property = "_racoutputgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
            };
            IndexDefinition[] _indexDefs = new IndexDefinition[]
            {
                new IndexDefinition("racroioutput1", new ColumnDefinition[] { _columnDefs[0], }, DbSpace.data) { IsUnique = true, },
                new IndexDefinition("racroioutput2", new ColumnDefinition[] { _columnDefs[4], _columnDefs[2], }, DbSpace.data),
            };
            return new TableDefinition("racroioutput", _columnDefs, _indexDefs, DbSpace.data, typeof(racroioutput), "dranerel");
        }
    }
}
