/*
 * Maps one row of the rcmtwfinancetype table onto a serializable DataObject with four columns: an
 * integer primary key, a second integer column, a description string and an active value. One
 * static TableDefinition, built by initTableDef, describes the columns, the description's length
 * and two indexes. The Columns handles, GetTableDefinition and the mapping in InitializeColumns
 * all refer to that shared definition. Property setters pass each change to setFieldIfDifferent
 * with its column name. SetMaxnumKey fills the primary key from KeyGenerator, but only while the
 * key is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// The primary data object that represents a record in the 'rcmtwfinancetype' database table.
    /// REF:"Meldanix.Data.DataObject"
    /// </summary>
	[Serializable()]
	public sealed class rcmtwfinancetype : DataObject
	{
        #region Fields

        /// <summary>
        /// Primary key; its default of zero is the value SetMaxnumKey treats as not yet assigned.
        /// </summary>
        private long _rcmfinancetypenum;
        private long _rcmcvrshttmplnum;
        /// <summary>
        /// Starts at the shared default string rather than null, so a new record carries that value
        /// until it is set.
        /// </summary>
        private string _rcmfintypedesc = Common.Default.ONBASE_DEFAULT_STRING;
        private long _active;
        private static string _tableName;

        #endregion

        #region Static Table Definition Methods & Variables

        /// <summary>
        /// Built once by initTableDef during type initialization and shared by every instance and
        /// by the Columns handles.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each handle is created against _tableDef. This nested class reads _tableDef in its own
        /// initializers, so initTableDef relies on the ColumnNames constants rather than on these
        /// handles.
        /// </summary>
        public new static class Columns
        { 
            public static readonly IntegerColumn RCMFINANCETYPENUM             = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMFINANCETYPENUM, _tableDef);
            public static readonly IntegerColumn RCMCVRSHTTMPLNUM              = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMCVRSHTTMPLNUM, _tableDef);
            public static readonly CharColumn    RCMFINTYPEDESC                = DatabaseColumn.Create<CharColumn>   (ColumnNames.RCMFINTYPEDESC, _tableDef);
            public static readonly IntegerColumn ACTIVE                        = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACTIVE, _tableDef);
            /// <summary>
            /// All groups the four handles in the same order as the column definitions and the map
            /// action.
            /// </summary>
            public static readonly AllColumns    All                           = DatabaseColumn.Create(new DatabaseColumn[] { RCMFINANCETYPENUM, RCMCVRSHTTMPLNUM, RCMFINTYPEDESC, ACTIVE });
        }

        // To support IntelliSense, all column names are completely repeated in the ColumnNames class
        public static class ColumnNames
        {
            public const string RCMFINANCETYPENUM             = "rcmfinancetypenum";
            public const string RCMCVRSHTTMPLNUM              = "rcmcvrshttmplnum";
            public const string RCMFINTYPEDESC                = "rcmfintypedesc";
            public const string ACTIVE                        = "active";
        }
        #endregion

        #region Instance Methods
        // Instance Table Definition Access for abstract DataObject
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the same static definition, so any change made to it is seen
			// by all records of this type.
			return _tableDef;
		}

        #endregion

        #region Validated Set Methods

		public long rcmfinancetypenum
		{
			get { return _rcmfinancetypenum; }
			// Each setter passes the backing field by reference, the new value and the column name
			// to the inherited setFieldIfDifferent. A wrong column name here would attach the
			// change to another column.
			set { setFieldIfDifferent<long>(ref _rcmfinancetypenum, value, ColumnNames.RCMFINANCETYPENUM); }
		}

		public long rcmcvrshttmplnum
		{
			get { return _rcmcvrshttmplnum; }
			set { setFieldIfDifferent<long>(ref _rcmcvrshttmplnum, value, ColumnNames.RCMCVRSHTTMPLNUM); }
		}

		public string rcmfintypedesc
		{
			get { return _rcmfintypedesc; }
			set { setFieldIfDifferent<string>(ref _rcmfintypedesc, value, ColumnNames.RCMFINTYPEDESC); }
		}

		public long active
		{
			get { return _active; }
			set { setFieldIfDifferent<long>(ref _active, value, ColumnNames.ACTIVE); }
		}

		#endregion
        #region Get/InitializeColumns
        /// <summary>
        /// Gets the name of the table in the data source that this class is mapped to.
        /// <para>We recommend using the strongly typed class names in queries instead of hardcoded strings when possible.
        /// Renaming the class/variables in your code on a model change will immediately identify all code locations and compiler errors.</para>
        /// </summary>
        public static string TableName
        {
            get
            {
                // Cached on first read. The type name equals the table name given to
                // TableDefinition, so renaming the class changes this value.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmtwfinancetype).Name;
                }
                return _tableName;
            }
        }

        // Field/Prop initialized + wired up for mapping 
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives each backing field by reference, so it can read or write the
            // fields directly rather than through the property setters. The four calls follow the
            // column order of initTableDef.
            builder.SetMapAction((objectMapper) =>
            {
				objectMapper.MapColumn(ref _rcmfinancetypenum  , Columns.RCMFINANCETYPENUM);
				objectMapper.MapColumn(ref _rcmcvrshttmplnum   , Columns.RCMCVRSHTTMPLNUM);
				objectMapper.MapColumn(ref _rcmfintypedesc     , Columns.RCMFINTYPEDESC);
				objectMapper.MapColumn(ref _active             , Columns.ACTIVE);
            });
        }

        #endregion
        public override void SetMaxnumKey(string dataSourceName)
        {
			// Zero means no key has been assigned. A new record with rcmfinancetypenum 0 gets a
			// generated key, while a record already holding 42 keeps it, so a second call leaves
			// the key unchanged.
			if (rcmfinancetypenum == 0)
			{
			// The generated key is assigned through the property, so it goes through
			// setFieldIfDifferent like any other change.
			rcmfinancetypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementFinanceTypeNum);
			}
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        internal static TableDefinition initTableDef()
        {
            // Positions 0 to 3 are reused below by the index definitions, so reordering the
            // columns here changes which column each index covers.
            ColumnDefinition[] columns = new ColumnDefinition[4];
			columns[0] = new ColumnDefinition(ColumnNames.RCMFINANCETYPENUM                         , DataType.Integer);
			// Property names the backing field as a string, which the compiler does not check when
			// the field is renamed.
			columns[0].Property = "_rcmfinancetypenum";
			// Only the primary key column gets a non-zero MaxNumKey; the other three set it to 0.
			columns[0].IsPrimary      = true;
			columns[0].IsIdentity     = false;
			columns[0].MaxNumKey      = 980;
			columns[1] = new ColumnDefinition(ColumnNames.RCMCVRSHTTMPLNUM                         , DataType.Integer);
			columns[1].Property = "_rcmcvrshttmplnum";
			columns[1].IsPrimary      = false;
			columns[1].IsIdentity     = false;
			columns[1].MaxNumKey      = 0;
			// The description is declared as Char with a length of 255.
			columns[2] = new ColumnDefinition(ColumnNames.RCMFINTYPEDESC                           , DataType.Char, 255);
			columns[2].Property = "_rcmfintypedesc";
			columns[2].IsPrimary      = false;
			columns[2].IsIdentity     = false;
			columns[2].MaxNumKey      = 0;
			columns[3] = new ColumnDefinition(ColumnNames.ACTIVE                                   , DataType.Integer);
			columns[3].Property = "_active";
			columns[3].IsPrimary      = false;
			columns[3].IsIdentity     = false;
			columns[3].MaxNumKey      = 0;

            // The first index is unique on the primary key. The second covers rcmcvrshttmplnum and
            // leaves IsUnique at its default.
            IndexDefinition[] indexes = new IndexDefinition[2];
			indexes[0] = new IndexDefinition("rcmtwfinancetype1", new ColumnDefinition[] { columns[0] }, DbSpace.Default);
			indexes[0].IsUnique = true;
			indexes[1] = new IndexDefinition("rcmtwfinancetype2", new ColumnDefinition[] { columns[1] }, DbSpace.Default);

			return new TableDefinition( "rcmtwfinancetype", columns, indexes, DbSpace.Default, typeof(rcmtwfinancetype), "dranerel");
        }
    }
}
