/*
 * Defines a serializable data object for rows of the externalauth table, using the same pattern as
 * the other two. Private fields sit behind properties whose setters call setFieldIfDifferent with
 * the column name. initTableDef builds the schema once during type initialization; the Columns
 * handles are created from it, and InitializeColumns binds each field to its handle. SetMaxnumKey
 * fills the primary key externalauthnum only while it is zero. That key shares its column name
 * with the externalauthnum columns that extauthpropgrp and extauthproperty carry and that
 * extauthpropgrp indexes.
 */
namespace FenteLor
{
    [System.Serializable]
    public sealed class externalauth : Meldanix.Data.DataObject
    {
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        /// <summary>
        /// All instances share and return this one static definition.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key; it stays 0 until SetMaxnumKey assigns a generated value.
        /// </summary>
        private long _externalauthnum;
        public long externalauthnum
        {
            get { return _externalauthnum; }
            // The column name passed here matches ColumnNames.EXTERNALAUTHNUM; both must be
            // renamed together.
            set { setFieldIfDifferent(ref _externalauthnum, value, "externalauthnum"); }
        }

        /// <summary>
        /// String fields start from the shared default constant instead of the C# default for
        /// strings.
        /// </summary>
        private string _externalauthname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string externalauthname
        {
            get { return _externalauthname; }
            set { setFieldIfDifferent(ref _externalauthname, value, "externalauthname"); }
        }

        /// <summary>
        /// flags and capabilitiesflags are both plain INTEGER columns; this code gives no meaning
        /// to individual bits.
        /// </summary>
        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private string _authdllname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string authdllname
        {
            get { return _authdllname; }
            set { setFieldIfDifferent(ref _authdllname, value, "authdllname"); }
        }

        /// <summary>
        /// Declared as CHAR 50, the same width as authdllversion; authdllname and externalauthname
        /// are CHAR 255.
        /// </summary>
        private string _authclsid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string authclsid
        {
            get { return _authclsid; }
            set { setFieldIfDifferent(ref _authclsid, value, "authclsid"); }
        }

        private string _authdllversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string authdllversion
        {
            get { return _authdllversion; }
            set { setFieldIfDifferent(ref _authdllversion, value, "authdllversion"); }
        }

        private long _capabilitiesflags;
        public long capabilitiesflags
        {
            get { return _capabilitiesflags; }
            set { setFieldIfDifferent(ref _capabilitiesflags, value, "capabilitiesflags"); }
        }

        #region Constructors

        public externalauth()
            : base()
        {
        }

        #endregion

        #region GetTableDefinition
        public static string TableName
        {
            get
            {
                // Computed on first read from the type name, which is the same text as the table
                // name given to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(externalauth).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action that passes each private field by reference with its typed column
        /// handle, so the mapper acts on the fields rather than the properties.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
{
                // These seven mappings follow the column order of initTableDef; adding a column
                // also needs a field, a ColumnDefinition, a handle and a constant.
                objectMapper.MapColumn(ref _externalauthnum, Columns.EXTERNALAUTHNUM);
                objectMapper.MapColumn(ref _externalauthname, Columns.EXTERNALAUTHNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _authdllname, Columns.AUTHDLLNAME);
                objectMapper.MapColumn(ref _authclsid, Columns.AUTHCLSID);
                objectMapper.MapColumn(ref _authdllversion, Columns.AUTHDLLVERSION);
                objectMapper.MapColumn(ref _capabilitiesflags, Columns.CAPABILITIESFLAGS);
}
            });
        }
        #endregion

        #region Keys And Maxnum Keys
        /// <summary>
        /// Generates a key only while externalauthnum is 0, using LegacyKeys.ExternalAuthNum for
        /// the given data source. A nonzero key, whether set by a caller or by an earlier call, is
        /// left unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (externalauthnum == 0)
            {
                externalauthnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExternalAuthNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


        /// <summary>
        /// Builds the schema: one ColumnDefinition per field with Property naming its backing
        /// field, one index and the ordered column list, all in the DRANEREL space.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition	externalauthnumColumn =	new Meldanix.Data.ColumnDefinition("externalauthnum", Meldanix.Data.DataType.INTEGER);
			externalauthnumColumn.Property = "_externalauthnum";
			// The sole primary column, and the only one given a nonzero MaxNumKey.
			externalauthnumColumn.IsPrimary = true;
			externalauthnumColumn.IsIdentity = false;
			externalauthnumColumn.MaxNumKey = 336;
			Meldanix.Data.ColumnDefinition	externalauthnameColumn =	new Meldanix.Data.ColumnDefinition("externalauthname", Meldanix.Data.DataType.CHAR, 255);
			externalauthnameColumn.Property = "_externalauthname";
			externalauthnameColumn.IsPrimary = false;
			externalauthnameColumn.IsIdentity = false;
			externalauthnameColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	flagsColumn =	new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
			flagsColumn.Property = "_flags";
			flagsColumn.IsPrimary = false;
			flagsColumn.IsIdentity = false;
			flagsColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	authdllnameColumn =	new Meldanix.Data.ColumnDefinition("authdllname", Meldanix.Data.DataType.CHAR, 255);
			authdllnameColumn.Property = "_authdllname";
			authdllnameColumn.IsPrimary = false;
			authdllnameColumn.IsIdentity = false;
			authdllnameColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	authclsidColumn =	new Meldanix.Data.ColumnDefinition("authclsid", Meldanix.Data.DataType.CHAR, 50);
			authclsidColumn.Property = "_authclsid";
			authclsidColumn.IsPrimary = false;
			authclsidColumn.IsIdentity = false;
			authclsidColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	authdllversionColumn =	new Meldanix.Data.ColumnDefinition("authdllversion", Meldanix.Data.DataType.CHAR, 50);
			authdllversionColumn.Property = "_authdllversion";
			authdllversionColumn.IsPrimary = false;
			authdllversionColumn.IsIdentity = false;
			authdllversionColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	capabilitiesflagsColumn =	new Meldanix.Data.ColumnDefinition("capabilitiesflags", Meldanix.Data.DataType.INTEGER);
			capabilitiesflagsColumn.Property = "_capabilitiesflags";
			capabilitiesflagsColumn.IsPrimary = false;
			capabilitiesflagsColumn.IsIdentity = false;
			capabilitiesflagsColumn.MaxNumKey = 0;

			// The single index covers the primary key and is flagged unique; no other column is
			// indexed here.
			Meldanix.Data.IndexDefinition[]	indexes =	new Meldanix.Data.IndexDefinition[1];
			indexes[0] = new Meldanix.Data.IndexDefinition("externalauth1", new Meldanix.Data.ColumnDefinition[] {externalauthnumColumn},Meldanix.Data.DbSpace.DRANEREL);
			indexes[0].IsUnique = true;
            // Table column order; InitializeColumns and Columns.All use the same order.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
			    externalauthnumColumn
			    ,externalauthnameColumn
			    ,flagsColumn
			    ,authdllnameColumn
			    ,authclsidColumn
			    ,authdllversionColumn
			    ,capabilitiesflagsColumn
			};
			return new Meldanix.Data.TableDefinition("externalauth", columns, indexes, Meldanix.Data.DbSpace.DRANEREL, typeof(externalauth), "dranerel");
        }
        #endregion

        #region Columns
        /// <summary>
        /// Typed handles built from _tableDef; first access runs the outer static initializer, so
        /// the definition is in place before these are created.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn	EXTERNALAUTHNUM	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("externalauthnum",_tableDef);
            public static readonly Meldanix.Data.CharColumn	EXTERNALAUTHNAME	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("externalauthname",_tableDef);
            public static readonly Meldanix.Data.IntegerColumn	FLAGS	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags",_tableDef);
            public static readonly Meldanix.Data.CharColumn	AUTHDLLNAME	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("authdllname",_tableDef);
            public static readonly Meldanix.Data.CharColumn	AUTHCLSID	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("authclsid",_tableDef);
            public static readonly Meldanix.Data.CharColumn	AUTHDLLVERSION	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("authdllversion",_tableDef);
            public static readonly Meldanix.Data.IntegerColumn	CAPABILITIESFLAGS	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("capabilitiesflags",_tableDef);
            /// <summary>
            /// Gathers all seven handles, in table order, into one AllColumns value.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { EXTERNALAUTHNUM
            , EXTERNALAUTHNAME
            , FLAGS
            , AUTHDLLNAME
            , AUTHCLSID
            , AUTHDLLVERSION
            , CAPABILITIESFLAGS
            });
        }
        #endregion Columns


        /// <summary>
        /// Compile-time column names; each must equal the name string in initTableDef and Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXTERNALAUTHNUM = "externalauthnum";
            public const string EXTERNALAUTHNAME = "externalauthname";
            public const string FLAGS = "flags";
            public const string AUTHDLLNAME = "authdllname";
            public const string AUTHCLSID = "authclsid";
            public const string AUTHDLLVERSION = "authdllversion";
            public const string CAPABILITIESFLAGS = "capabilitiesflags";
        }
    }

}
