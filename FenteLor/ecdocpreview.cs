/*
 * Maps rows of the ecdocpreview table onto a Meldanix DataObject. Each row holds an
 * ecdocpreviewnum key, an ecrestrictionnum, a name, a description and six further integer columns.
 * initTableDef builds the table definition once during type initialization. GetTableDefinition
 * returns it, and the Columns descriptors are created from it; InitializeColumns binds every
 * private field to its descriptor. SetMaxnumKey fills in the key from KeyGenerator only while it
 * is still 0. The unique index covers the key, and a second index covers ecrestrictionnum without
 * IsUnique.
 */
using System;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class ecdocpreview : Meldanix.Data.DataObject
    {
        #region private member variables

        /// <summary>
        /// 0 means no key yet; SetMaxnumKey generates a key only while this is 0.
        /// </summary>
        private long _ecdocpreviewnum;
        private long _ecrestrictionnum;
        /// <summary>
        /// Both string fields start at Default.ONBASE_DEFAULT_STRING rather than null, so a new
        /// object carries that value into ecname and ecdesc unless they are set.
        /// </summary>
        private string _ecname = Default.ONBASE_DEFAULT_STRING;
        private string _ecdesc = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Stored as given; nothing in this class checks their ranges or how the four edge values
        /// relate to each other.
        /// </summary>
        private long _zoneleft;
        private long _zonetop;
        private long _zoneright;
        private long _zonebottom;
        private long _zonecolor;
        private long _eczoneaction;

        private static string _tableName;
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        public static class Columns
        {
            /// <summary>
            /// Created against the shared _tableDef; ECNAME and ECDESC are CharColumn to match
            /// their Char definitions, and the rest are IntegerColumn.
            /// </summary>
            public static readonly IntegerColumn ECDOCPREVIEWNUM = DatabaseColumn.Create<IntegerColumn>("ecdocpreviewnum",_tableDef);
            public static readonly IntegerColumn ECRESTRICTIONNUM = DatabaseColumn.Create<IntegerColumn>("ecrestrictionnum",_tableDef);
            public static readonly CharColumn ECNAME = DatabaseColumn.Create<CharColumn>("ecname",_tableDef);
            public static readonly CharColumn ECDESC = DatabaseColumn.Create<CharColumn>("ecdesc",_tableDef);
            public static readonly IntegerColumn ZONELEFT = DatabaseColumn.Create<IntegerColumn>("zoneleft",_tableDef);
            public static readonly IntegerColumn ZONETOP = DatabaseColumn.Create<IntegerColumn>("zonetop",_tableDef);
            public static readonly IntegerColumn ZONERIGHT = DatabaseColumn.Create<IntegerColumn>("zoneright",_tableDef);
            public static readonly IntegerColumn ZONEBOTTOM = DatabaseColumn.Create<IntegerColumn>("zonebottom",_tableDef);
            public static readonly IntegerColumn ZONECOLOR = DatabaseColumn.Create<IntegerColumn>("zonecolor",_tableDef);
            public static readonly IntegerColumn ECZONEACTION = DatabaseColumn.Create<IntegerColumn>("eczoneaction",_tableDef);
            /// <summary>
            /// All lists the columns in the same order as columnDefs in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECDOCPREVIEWNUM, ECRESTRICTIONNUM, ECNAME, ECDESC, ZONELEFT, ZONETOP, ZONERIGHT, ZONEBOTTOM, ZONECOLOR, ECZONEACTION });
        }

        public static class ColumnNames
        {
            public const string ECDOCPREVIEWNUM = "ecdocpreviewnum";
            public const string ECRESTRICTIONNUM = "ecrestrictionnum";
            public const string ECNAME = "ecname";
            public const string ECDESC = "ecdesc";
            public const string ZONELEFT = "zoneleft";
            public const string ZONETOP = "zonetop";
            public const string ZONERIGHT = "zoneright";
            public const string ZONEBOTTOM = "zonebottom";
            public const string ZONECOLOR = "zonecolor";
            public const string ECZONEACTION = "eczoneaction";
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region public properties
        public long ecdocpreviewnum { get { return _ecdocpreviewnum; } set { setFieldIfDifferent<long>(ref _ecdocpreviewnum, value, "ecdocpreviewnum"); } }

        public long ecrestrictionnum { get { return _ecrestrictionnum; } set { setFieldIfDifferent<long>(ref _ecrestrictionnum, value, "ecrestrictionnum"); } }

        /// <summary>
        /// setFieldIfDifferent is called with the column name, which must match ColumnNames.ECNAME;
        /// nothing here checks length against the width of 50 given in initTableDef.
        /// </summary>
        public string ecname { get { return _ecname; } set { setFieldIfDifferent<string>(ref _ecname, value, "ecname"); } }

        public string ecdesc { get { return _ecdesc; } set { setFieldIfDifferent<string>(ref _ecdesc, value, "ecdesc"); } }

        public long zoneleft { get { return _zoneleft; } set { setFieldIfDifferent<long>(ref _zoneleft, value, "zoneleft"); } }

        public long zonetop { get { return _zonetop; } set { setFieldIfDifferent<long>(ref _zonetop, value, "zonetop"); } }

        public long zoneright { get { return _zoneright; } set { setFieldIfDifferent<long>(ref _zoneright, value, "zoneright"); } }

        public long zonebottom { get { return _zonebottom; } set { setFieldIfDifferent<long>(ref _zonebottom, value, "zonebottom"); } }

        public long zonecolor { get { return _zonecolor; } set { setFieldIfDifferent<long>(ref _zonecolor, value, "zonecolor"); } }

        public long eczoneaction { get { return _eczoneaction; } set { setFieldIfDifferent<long>(ref _eczoneaction, value, "eczoneaction"); } }

        /// <summary>
        /// Gets name of the database table to which this class maps.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // Set lazily from the class name, which is also the table name passed to
                    // TableDefinition.
                    _tableName = typeof(ecdocpreview).Name;
                }
                return _tableName;
            }
        }

        #endregion

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each private field is bound by ref to its descriptor. Adding a column means adding a
            // field, a Columns entry and its place in All, a ColumnNames constant, a line here and
            // a ColumnDefinition.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _ecdocpreviewnum, Columns.ECDOCPREVIEWNUM );
                objectMapper.MapColumn(ref _ecrestrictionnum, Columns.ECRESTRICTIONNUM );
                objectMapper.MapColumn(ref _ecname, Columns.ECNAME );
                objectMapper.MapColumn(ref _ecdesc, Columns.ECDESC );
                objectMapper.MapColumn(ref _zoneleft, Columns.ZONELEFT );
                objectMapper.MapColumn(ref _zonetop, Columns.ZONETOP );
                objectMapper.MapColumn(ref _zoneright, Columns.ZONERIGHT );
                objectMapper.MapColumn(ref _zonebottom, Columns.ZONEBOTTOM );
                objectMapper.MapColumn(ref _zonecolor, Columns.ZONECOLOR );
                objectMapper.MapColumn(ref _eczoneaction, Columns.ECZONEACTION );
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only an unset key is replaced. A new object with ecdocpreviewnum 0 gets a key from
            // GenerateLegacyKey, while one already holding, say, 17 keeps it. A second call
            // changes nothing as long as the generated key is not 0.
            if(this.ecdocpreviewnum == 0)
            {
                // Assigned through the property, so the change goes through setFieldIfDifferent
                // like any other edit.
                this.ecdocpreviewnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.ECDocPreviewNum );
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #region initTableDef

        /// <summary>
        /// populates the table definition (static)
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The indexes below refer to columnDefs[0] and columnDefs[1], so ecdocpreviewnum and
            // ecrestrictionnum must stay first and second.
            ColumnDefinition[] columnDefs = new ColumnDefinition[]
        {
            // column: ecdocpreviewnum
            new ColumnDefinition("ecdocpreviewnum", DataType.Integer)
            {
                // The only primary column and the only one given a MaxNumKey; ecdocpreview1 below
                // also declares it unique.
                Property = "_ecdocpreviewnum",
                IsPrimary = true,
                MaxNumKey = 650
            },
            // column: ecrestrictionnum
            new ColumnDefinition("ecrestrictionnum", DataType.Integer)
            {
                Property = "_ecrestrictionnum"
            },
            // column: ecname
            new ColumnDefinition("ecname", DataType.Char,  50)
            {
                Property = "_ecname"
            },
            // column: ecdesc
            new ColumnDefinition("ecdesc", DataType.Char,  250)
            {
                Property = "_ecdesc"
            },
            // column: zoneleft
            new ColumnDefinition("zoneleft", DataType.Integer)
            {
                Property = "_zoneleft"
            },
            // column: zonetop
            new ColumnDefinition("zonetop", DataType.Integer)
            {
                Property = "_zonetop"
            },
            // column: zoneright
            new ColumnDefinition("zoneright", DataType.Integer)
            {
                Property = "_zoneright"
            },
            // column: zonebottom
            new ColumnDefinition("zonebottom", DataType.Integer)
            {
                Property = "_zonebottom"
            },
            // column: zonecolor
            new ColumnDefinition("zonecolor", DataType.Integer)
            {
                Property = "_zonecolor"
            },
            // column: eczoneaction
            new ColumnDefinition("eczoneaction", DataType.Integer)
            {
                Property = "_eczoneaction"
            }
        };
            // ecdocpreview1 declares ecdocpreviewnum unique. ecdocpreview2 covers ecrestrictionnum
            // without IsUnique, so nothing in this definition stops rows from sharing that value.
            IndexDefinition[] indexDefs = new IndexDefinition[]
            {
                new IndexDefinition("ecdocpreview1",new ColumnDefinition[]{columnDefs[0]},DbSpace.Data){
					IsUnique = true			
				},
                new IndexDefinition("ecdocpreview2",new ColumnDefinition[]{columnDefs[1]},DbSpace.Data)
            };
            // The table and both indexes use DbSpace.Data, the same space as the three link
            // tables.
            return new TableDefinition("ecdocpreview", columnDefs, indexDefs, DbSpace.Data, typeof(FenteLor.ecdocpreview), "dranerel");
        }

        #endregion
    }
}
