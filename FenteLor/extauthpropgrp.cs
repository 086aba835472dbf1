/*
 * Defines a serializable data object for rows of the extauthpropgrp table, following the same
 * pattern as extauthproperty. Private fields sit behind properties whose setters call
 * setFieldIfDifferent with the column name. A static definition from initTableDef feeds both the
 * Columns handles and the field mapping in InitializeColumns. SetMaxnumKey assigns the primary key
 * extauthpropgrpnum from the key generator only while it is zero. The externalauthnum column
 * shares its name with the primary key of externalauth and is indexed here.
 */
namespace FenteLor
{
    [System.Serializable]
    public sealed class extauthpropgrp : Meldanix.Data.DataObject
    {
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        /// <summary>
        /// Every instance returns the same static definition object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key; it stays 0 until SetMaxnumKey fills it.
        /// </summary>
        private long _extauthpropgrpnum;
        public long extauthpropgrpnum
        {
            get { return _extauthpropgrpnum; }
            // The name string passed here matches ColumnNames.EXTAUTHPROPGRPNUM and must change
            // with it.
            set { setFieldIfDifferent(ref _extauthpropgrpnum, value, "extauthpropgrpnum"); }
        }

        /// <summary>
        /// Starts from the shared default string constant rather than the C# default.
        /// </summary>
        private string _propgroupname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string propgroupname
        {
            get { return _propgroupname; }
            set { setFieldIfDifferent(ref _propgroupname, value, "propgroupname"); }
        }

        private string _propgroupdesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string propgroupdesc
        {
            get { return _propgroupdesc; }
            set { setFieldIfDifferent(ref _propgroupdesc, value, "propgroupdesc"); }
        }

        private long _externalauthnum;
        public long externalauthnum
        {
            get { return _externalauthnum; }
            set { setFieldIfDifferent(ref _externalauthnum, value, "externalauthnum"); }
        }

        /// <summary>
        /// Stored as an INTEGER column; this code attaches no meaning to its values.
        /// </summary>
        private long _authgrouptype;
        public long authgrouptype
        {
            get { return _authgrouptype; }
            set { setFieldIfDifferent(ref _authgrouptype, value, "authgrouptype"); }
        }

        private long _seqnum;
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        #region Constructors

        public extauthpropgrp()
            : base()
        {
        }

        #endregion

        #region GetTableDefinition
        public static string TableName
        {
            get
            {
                // Lazily filled from the type name, which matches the table name passed to
                // TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(extauthpropgrp).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Binds each private field by reference to its typed column handle, letting the mapper
        /// read and write the fields directly.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
{
                // The six mappings follow the column order of initTableDef; a new column needs a
                // field, a ColumnDefinition, a handle, a constant and a line here.
                objectMapper.MapColumn(ref _extauthpropgrpnum, Columns.EXTAUTHPROPGRPNUM);
                objectMapper.MapColumn(ref _propgroupname, Columns.PROPGROUPNAME);
                objectMapper.MapColumn(ref _propgroupdesc, Columns.PROPGROUPDESC);
                objectMapper.MapColumn(ref _externalauthnum, Columns.EXTERNALAUTHNUM);
                objectMapper.MapColumn(ref _authgrouptype, Columns.AUTHGROUPTYPE);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
}
            });
        }
        #endregion

        #region Keys And Maxnum Keys
        /// <summary>
        /// Keeps any nonzero key. Only when extauthpropgrpnum is 0 does it ask KeyGenerator for a
        /// new value under LegacyKeys.ExtAuthPropGrpNum for the given data source.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (extauthpropgrpnum == 0)
            {
                extauthpropgrpnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExtAuthPropGrpNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


        /// <summary>
        /// Builds the schema with one ColumnDefinition per field, naming its backing field in
        /// Property, plus two indexes in the DRANEREL space.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition	extauthpropgrpnumColumn =	new Meldanix.Data.ColumnDefinition("extauthpropgrpnum", Meldanix.Data.DataType.INTEGER);
			extauthpropgrpnumColumn.Property = "_extauthpropgrpnum";
			// The only primary column, and the only one with a nonzero MaxNumKey.
			extauthpropgrpnumColumn.IsPrimary = true;
			extauthpropgrpnumColumn.IsIdentity = false;
			extauthpropgrpnumColumn.MaxNumKey = 337;
			Meldanix.Data.ColumnDefinition	propgroupnameColumn =	new Meldanix.Data.ColumnDefinition("propgroupname", Meldanix.Data.DataType.CHAR, 50);
			propgroupnameColumn.Property = "_propgroupname";
			propgroupnameColumn.IsPrimary = false;
			propgroupnameColumn.IsIdentity = false;
			propgroupnameColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	propgroupdescColumn =	new Meldanix.Data.ColumnDefinition("propgroupdesc", Meldanix.Data.DataType.CHAR, 255);
			propgroupdescColumn.Property = "_propgroupdesc";
			propgroupdescColumn.IsPrimary = false;
			propgroupdescColumn.IsIdentity = false;
			propgroupdescColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	externalauthnumColumn =	new Meldanix.Data.ColumnDefinition("externalauthnum", Meldanix.Data.DataType.INTEGER);
			externalauthnumColumn.Property = "_externalauthnum";
			externalauthnumColumn.IsPrimary = false;
			externalauthnumColumn.IsIdentity = false;
			externalauthnumColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	authgrouptypeColumn =	new Meldanix.Data.ColumnDefinition("authgrouptype", Meldanix.Data.DataType.INTEGER);
			authgrouptypeColumn.Property = "_authgrouptype";
			authgrouptypeColumn.IsPrimary = false;
			authgrouptypeColumn.IsIdentity = false;
			authgrouptypeColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	seqnumColumn =	new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.INTEGER);
			seqnumColumn.Property = "_seqnum";
			seqnumColumn.IsPrimary = false;
			seqnumColumn.IsIdentity = false;
			seqnumColumn.MaxNumKey = 0;

			// extauthpropgrp1 covers the primary key and is flagged unique. extauthpropgrp2 covers
			// externalauthnum and does not set IsUnique, so the flag is left as the library sets
			// it.
			Meldanix.Data.IndexDefinition[]	indexes =	new Meldanix.Data.IndexDefinition[2];
			indexes[0] = new Meldanix.Data.IndexDefinition("extauthpropgrp1", new Meldanix.Data.ColumnDefinition[] {extauthpropgrpnumColumn},Meldanix.Data.DbSpace.DRANEREL);
			indexes[0].IsUnique = true;
			indexes[1] = new Meldanix.Data.IndexDefinition("extauthpropgrp2", new Meldanix.Data.ColumnDefinition[] {externalauthnumColumn},Meldanix.Data.DbSpace.DRANEREL);
            // Table column order; InitializeColumns and Columns.All list the same columns in the
            // same order.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
			    extauthpropgrpnumColumn
			    ,propgroupnameColumn
			    ,propgroupdescColumn
			    ,externalauthnumColumn
			    ,authgrouptypeColumn
			    ,seqnumColumn
			};
			return new Meldanix.Data.TableDefinition("extauthpropgrp", columns, indexes, Meldanix.Data.DbSpace.DRANEREL, typeof(extauthpropgrp), "dranerel");
        }
        #endregion

        #region Columns
        /// <summary>
        /// Handles are created from _tableDef; first access runs the outer static initializer, so
        /// the definition exists before these are built.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn	EXTAUTHPROPGRPNUM	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extauthpropgrpnum",_tableDef);
            public static readonly Meldanix.Data.CharColumn	PROPGROUPNAME	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propgroupname",_tableDef);
            public static readonly Meldanix.Data.CharColumn	PROPGROUPDESC	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propgroupdesc",_tableDef);
            public static readonly Meldanix.Data.IntegerColumn	EXTERNALAUTHNUM	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("externalauthnum",_tableDef);
            public static readonly Meldanix.Data.IntegerColumn	AUTHGROUPTYPE	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("authgrouptype",_tableDef);
            public static readonly Meldanix.Data.IntegerColumn	SEQNUM	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum",_tableDef);
            /// <summary>
            /// Gathers all six handles in table order into one AllColumns value.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { EXTAUTHPROPGRPNUM
            , PROPGROUPNAME
            , PROPGROUPDESC
            , EXTERNALAUTHNUM
            , AUTHGROUPTYPE
            , SEQNUM
            });
        }
        #endregion Columns


        /// <summary>
        /// Compile-time column names, each equal to the name used in initTableDef and Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXTAUTHPROPGRPNUM = "extauthpropgrpnum";
            public const string PROPGROUPNAME = "propgroupname";
            public const string PROPGROUPDESC = "propgroupdesc";
            public const string EXTERNALAUTHNUM = "externalauthnum";
            public const string AUTHGROUPTYPE = "authgrouptype";
            public const string SEQNUM = "seqnum";
        }
    }

}
