/*
 * Defines a serializable data object for rows of the extauthproperty table, built on the base
 * DataObject. Each column lives in a private field behind a property whose setter calls
 * setFieldIfDifferent with the column name. The static table definition is built once by
 * initTableDef during type initialization. The nested Columns handles are then created against
 * that definition, so InitializeColumns can bind every field by reference to its column.
 * SetMaxnumKey fills the primary key exauthpropnum from the key generator only while it is zero.
 * Rows also carry extauthpropgrpnum and externalauthnum, the same column names that serve as
 * primary keys in extauthpropgrp and externalauth.
 */
namespace FenteLor
{
    [System.Serializable]
    public sealed class extauthproperty : Meldanix.Data.DataObject
    {
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Null until the first read of TableName fills it.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Hands the base class the one shared static definition, so all instances report the same
        /// table.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _extauthpropgrpnum;
        public long extauthpropgrpnum
        {
            get { return _extauthpropgrpnum; }
            // Setters pass the backing field by reference with a name string that is the same text
            // as the matching ColumnNames constant; renaming one without the other leaves them out
            // of step.
            set { setFieldIfDifferent(ref _extauthpropgrpnum, value, "extauthpropgrpnum"); }
        }

        /// <summary>
        /// String fields start from the shared default constant instead of the C# default for
        /// strings.
        /// </summary>
        private string _propname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string propname
        {
            get { return _propname; }
            set { setFieldIfDifferent(ref _propname, value, "propname"); }
        }

        /// <summary>
        /// Declared as CHAR 255 in initTableDef, while propname is CHAR 50.
        /// </summary>
        private string _propvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string propvalue
        {
            get { return _propvalue; }
            set { setFieldIfDifferent(ref _propvalue, value, "propvalue"); }
        }

        private long _propflags;
        public long propflags
        {
            get { return _propflags; }
            set { setFieldIfDifferent(ref _propflags, value, "propflags"); }
        }

        private string _propdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string propdescription
        {
            get { return _propdescription; }
            set { setFieldIfDifferent(ref _propdescription, value, "propdescription"); }
        }

        /// <summary>
        /// Mapped to a VARCHAR column of length 64000, the only variable-length text column in this
        /// table.
        /// </summary>
        private string _propvalueformat = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string propvalueformat
        {
            get { return _propvalueformat; }
            set { setFieldIfDifferent(ref _propvalueformat, value, "propvalueformat"); }
        }

        /// <summary>
        /// Primary key of the table; it stays 0 until SetMaxnumKey assigns a generated value.
        /// </summary>
        private long _exauthpropnum;
        public long exauthpropnum
        {
            get { return _exauthpropnum; }
            set { setFieldIfDifferent(ref _exauthpropnum, value, "exauthpropnum"); }
        }

        private long _parentpropnum;
        public long parentpropnum
        {
            get { return _parentpropnum; }
            set { setFieldIfDifferent(ref _parentpropnum, value, "parentpropnum"); }
        }

        private long _externalauthnum;
        public long externalauthnum
        {
            get { return _externalauthnum; }
            set { setFieldIfDifferent(ref _externalauthnum, value, "externalauthnum"); }
        }

        private long _seqnum;
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        #region Constructors

        public extauthproperty()
            : base()
        {
        }

        #endregion

        #region GetTableDefinition
        public static string TableName
        {
            get
            {
                // Computed lazily from the type name, which yields the same text as the table name
                // passed to TableDefinition in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(extauthproperty).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action that hands the mapper each private field by reference with its
        /// typed column handle. The mapper therefore works on the fields themselves rather than on
        /// the properties.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
{
                // The ten mappings follow the column order of initTableDef. Adding a column means
                // adding a field, a ColumnDefinition, a Columns handle, a ColumnNames constant and
                // a line here.
                objectMapper.MapColumn(ref _extauthpropgrpnum, Columns.EXTAUTHPROPGRPNUM);
                objectMapper.MapColumn(ref _propname, Columns.PROPNAME);
                objectMapper.MapColumn(ref _propvalue, Columns.PROPVALUE);
                objectMapper.MapColumn(ref _propflags, Columns.PROPFLAGS);
                objectMapper.MapColumn(ref _propdescription, Columns.PROPDESCRIPTION);
                objectMapper.MapColumn(ref _propvalueformat, Columns.PROPVALUEFORMAT);
                objectMapper.MapColumn(ref _exauthpropnum, Columns.EXAUTHPROPNUM);
                objectMapper.MapColumn(ref _parentpropnum, Columns.PARENTPROPNUM);
                objectMapper.MapColumn(ref _externalauthnum, Columns.EXTERNALAUTHNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
}
            });
        }
        #endregion

        #region Keys And Maxnum Keys
        /// <summary>
        /// Generates a key only when exauthpropnum is still 0, so a key set by the caller or by an
        /// earlier call is kept. A fresh object gets a key from KeyGenerator under
        /// LegacyKeys.ExAuthPropNum for the named data source; a second call then leaves that key
        /// unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (exauthpropnum == 0)
            {
                exauthpropnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExAuthPropNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


        /// <summary>
        /// Builds the schema: one ColumnDefinition per field, two indexes and the ordered column
        /// list, all in the DRANEREL space. Each Property string names the private backing field,
        /// so renaming a field means changing its string here too.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // INTEGER columns back the long fields, and CHAR or VARCHAR columns back the string
            // fields with the lengths given.
            Meldanix.Data.ColumnDefinition	extauthpropgrpnumColumn =	new Meldanix.Data.ColumnDefinition("extauthpropgrpnum", Meldanix.Data.DataType.INTEGER);
			extauthpropgrpnumColumn.Property = "_extauthpropgrpnum";
			extauthpropgrpnumColumn.IsPrimary = false;
			extauthpropgrpnumColumn.IsIdentity = false;
			extauthpropgrpnumColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	propnameColumn =	new Meldanix.Data.ColumnDefinition("propname", Meldanix.Data.DataType.CHAR, 50);
			propnameColumn.Property = "_propname";
			propnameColumn.IsPrimary = false;
			propnameColumn.IsIdentity = false;
			propnameColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	propvalueColumn =	new Meldanix.Data.ColumnDefinition("propvalue", Meldanix.Data.DataType.CHAR, 255);
			propvalueColumn.Property = "_propvalue";
			propvalueColumn.IsPrimary = false;
			propvalueColumn.IsIdentity = false;
			propvalueColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	propflagsColumn =	new Meldanix.Data.ColumnDefinition("propflags", Meldanix.Data.DataType.INTEGER);
			propflagsColumn.Property = "_propflags";
			propflagsColumn.IsPrimary = false;
			propflagsColumn.IsIdentity = false;
			propflagsColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	propdescriptionColumn =	new Meldanix.Data.ColumnDefinition("propdescription", Meldanix.Data.DataType.CHAR, 255);
			propdescriptionColumn.Property = "_propdescription";
			propdescriptionColumn.IsPrimary = false;
			propdescriptionColumn.IsIdentity = false;
			propdescriptionColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	propvalueformatColumn =	new Meldanix.Data.ColumnDefinition("propvalueformat", Meldanix.Data.DataType.VARCHAR, 64000);
			propvalueformatColumn.Property = "_propvalueformat";
			propvalueformatColumn.IsPrimary = false;
			propvalueformatColumn.IsIdentity = false;
			propvalueformatColumn.MaxNumKey = 0;
			// The only column marked primary, and the only one with a nonzero MaxNumKey; the
			// others all carry 0.
			Meldanix.Data.ColumnDefinition	exauthpropnumColumn =	new Meldanix.Data.ColumnDefinition("exauthpropnum", Meldanix.Data.DataType.INTEGER);
			exauthpropnumColumn.Property = "_exauthpropnum";
			exauthpropnumColumn.IsPrimary = true;
			exauthpropnumColumn.IsIdentity = false;
			exauthpropnumColumn.MaxNumKey = 350;
			Meldanix.Data.ColumnDefinition	parentpropnumColumn =	new Meldanix.Data.ColumnDefinition("parentpropnum", Meldanix.Data.DataType.INTEGER);
			parentpropnumColumn.Property = "_parentpropnum";
			parentpropnumColumn.IsPrimary = false;
			parentpropnumColumn.IsIdentity = false;
			parentpropnumColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	externalauthnumColumn =	new Meldanix.Data.ColumnDefinition("externalauthnum", Meldanix.Data.DataType.INTEGER);
			externalauthnumColumn.Property = "_externalauthnum";
			externalauthnumColumn.IsPrimary = false;
			externalauthnumColumn.IsIdentity = false;
			externalauthnumColumn.MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition	seqnumColumn =	new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.INTEGER);
			seqnumColumn.Property = "_seqnum";
			seqnumColumn.IsPrimary = false;
			seqnumColumn.IsIdentity = false;
			seqnumColumn.MaxNumKey = 0;

			// extauthproperty1 covers extauthpropgrpnum and extauthproperty2 covers the primary
			// key; neither sets IsUnique here.
			Meldanix.Data.IndexDefinition[]	indexes =	new Meldanix.Data.IndexDefinition[2];
			indexes[0] = new Meldanix.Data.IndexDefinition("extauthproperty1", new Meldanix.Data.ColumnDefinition[] {extauthpropgrpnumColumn},Meldanix.Data.DbSpace.DRANEREL);
			indexes[1] = new Meldanix.Data.IndexDefinition("extauthproperty2", new Meldanix.Data.ColumnDefinition[] {exauthpropnumColumn},Meldanix.Data.DbSpace.DRANEREL);
            // This order is the table's column order; InitializeColumns and Columns.All list the
            // same columns in the same order.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
			    extauthpropgrpnumColumn
			    ,propnameColumn
			    ,propvalueColumn
			    ,propflagsColumn
			    ,propdescriptionColumn
			    ,propvalueformatColumn
			    ,exauthpropnumColumn
			    ,parentpropnumColumn
			    ,externalauthnumColumn
			    ,seqnumColumn
			};
			return new Meldanix.Data.TableDefinition("extauthproperty", columns, indexes, Meldanix.Data.DbSpace.DRANEREL, typeof(extauthproperty), "dranerel");
        }
        #endregion

        #region Columns
        /// <summary>
        /// Typed column handles built from _tableDef. Reading any handle first forces the outer
        /// type's static initializer, so _tableDef is already set when these initializers run.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn	EXTAUTHPROPGRPNUM	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extauthpropgrpnum",_tableDef);
            public static readonly Meldanix.Data.CharColumn	PROPNAME	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propname",_tableDef);
            public static readonly Meldanix.Data.CharColumn	PROPVALUE	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propvalue",_tableDef);
            public static readonly Meldanix.Data.IntegerColumn	PROPFLAGS	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("propflags",_tableDef);
            public static readonly Meldanix.Data.CharColumn	PROPDESCRIPTION	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propdescription",_tableDef);
            public static readonly Meldanix.Data.VarcharColumn	PROPVALUEFORMAT	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("propvalueformat",_tableDef);
            public static readonly Meldanix.Data.IntegerColumn	EXAUTHPROPNUM	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("exauthpropnum",_tableDef);
            public static readonly Meldanix.Data.IntegerColumn	PARENTPROPNUM	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parentpropnum",_tableDef);
            public static readonly Meldanix.Data.IntegerColumn	EXTERNALAUTHNUM	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("externalauthnum",_tableDef);
            public static readonly Meldanix.Data.IntegerColumn	SEQNUM	= Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum",_tableDef);
            /// <summary>
            /// Collects the ten handles, in table order, into a single AllColumns value.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { EXTAUTHPROPGRPNUM
            , PROPNAME
            , PROPVALUE
            , PROPFLAGS
            , PROPDESCRIPTION
            , PROPVALUEFORMAT
            , EXAUTHPROPNUM
            , PARENTPROPNUM
            , EXTERNALAUTHNUM
            , SEQNUM
            });
        }
        #endregion Columns


        /// <summary>
        /// Compile-time name constants for the columns; each must equal the name string used in
        /// initTableDef and Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXTAUTHPROPGRPNUM = "extauthpropgrpnum";
            public const string PROPNAME = "propname";
            public const string PROPVALUE = "propvalue";
            public const string PROPFLAGS = "propflags";
            public const string PROPDESCRIPTION = "propdescription";
            public const string PROPVALUEFORMAT = "propvalueformat";
            public const string EXAUTHPROPNUM = "exauthpropnum";
            public const string PARENTPROPNUM = "parentpropnum";
            public const string EXTERNALAUTHNUM = "externalauthnum";
            public const string SEQNUM = "seqnum";
        }
    }

}
