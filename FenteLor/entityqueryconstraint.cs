/*
 * Maps one row of the entityqueryconstraint table onto a DataObject. Thirteen private fields back
 * the public properties, whose setters hand the field by reference and its name to
 * setFieldIfDifferent. initTableDef runs once during type initialization, and its result is shared
 * through GetTableDefinition, the nested Columns class and the map action that InitializeColumns
 * registers. SetMaxnumKey draws the entityquerycstnum key from KeyGenerator only while that key is
 * still 0, and ColumnNames repeats the column names as constants.
 */
using Meldanix.Data;
namespace FenteLor
{
	/// <summary>
	/// The entityqueryconstraint table contains restrictors of the entityquery
	/// </summary>
	[System.Serializable]
	public sealed class entityqueryconstraint : DataObject
    {
        /// <summary>
        /// Numeric fields start at 0 and string fields at the shared default string constant. The 0
        /// in entityquerycstnum is what SetMaxnumKey reads as a missing key.
        /// </summary>
        private long	_entityquerycstnum	= (long)0;
		private string	_etfieldaddress	= (string)FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long	_entityquerynum	= (long)0;
		private long	_etoperator	= (long)0;
		private long	_etconnector	= (long)0;
		private long	_etleftparen	= (long)0;
		private long	_etrightparen	= (long)0;
		private long	_seqnum	= (long)0;
		private string	_etvalue	= (string)FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long	_flags	= (long)0;
		private long	_etminschemaver	= (long)0;
		private long	_etmaxschemaver	= (long)0;
		private long	_etpatchverdelta	= (long)0;

		/// <summary>
		/// Cache for TableName; it stays null until the first read.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Shared by all instances and built during type initialization. Columns reads this field,
		/// and that read first runs this class's static initializer, so Columns never sees it
		/// unset.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Hands back the one cached definition instead of building a new one per call.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>
		/// Getters return the backing field directly, and setters pass the field by reference with
		/// its nameof name, so a property rename carries into the name argument.
		/// </summary>
		public long entityquerycstnum
		{
			get { return _entityquerycstnum; }
			set { setFieldIfDifferent(ref _entityquerycstnum, value, nameof(entityquerycstnum)); }
		}
		public long entityquerynum
		{
			get { return _entityquerynum; }
			set { setFieldIfDifferent(ref _entityquerynum, value, nameof(entityquerynum)); }
		}
		public string etfieldaddress
		{
			get { return _etfieldaddress; }
			set { setFieldIfDifferent(ref _etfieldaddress, value, nameof(etfieldaddress)); }
		}
		public long etoperator
		{
			get { return _etoperator; }
			set { setFieldIfDifferent(ref _etoperator, value, nameof(etoperator)); }
		}
		public long etconnector
		{
			get { return _etconnector; }
			set { setFieldIfDifferent(ref _etconnector, value, nameof(etconnector)); }
		}
		/// <summary>
		/// The parenthesis counts are stored as plain integers; this class only stores them and
		/// does not check them against each other or against etconnector.
		/// </summary>
		public long etleftparen
		{
			get { return _etleftparen; }
			set { setFieldIfDifferent(ref _etleftparen, value, nameof(etleftparen)); }
		}
		public long etrightparen
		{
			get { return _etrightparen; }
			set { setFieldIfDifferent(ref _etrightparen, value, nameof(etrightparen)); }
		}
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, nameof(seqnum)); }
		}
		public string etvalue
		{
			get { return _etvalue; }
			set { setFieldIfDifferent(ref _etvalue, value, nameof(etvalue)); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
		}
		public long etminschemaver
		{
			get { return _etminschemaver; }
			set { setFieldIfDifferent(ref _etminschemaver, value, nameof(etminschemaver)); }
		}
		public long etmaxschemaver
		{
			get { return _etmaxschemaver; }
			set { setFieldIfDifferent(ref _etmaxschemaver, value, nameof(etmaxschemaver)); }
		}
		public long etpatchverdelta
		{
			get { return _etpatchverdelta; }
			set { setFieldIfDifferent(ref _etpatchverdelta, value, nameof(etpatchverdelta)); }
		}

		/// <summary>
		/// Uses the CLR type name, giving "entityqueryconstraint", the same text as the literal in
		/// initTableDef, although the two are not linked.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(entityqueryconstraint).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// The map action pairs each field, by reference, with its typed column. The calls follow
		/// the column definition order and Columns.All, not the field declaration order
		/// (etfieldaddress is declared second but mapped third), so all three lists stay aligned
		/// only if a new column is added at the same position in each.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _entityquerycstnum, Columns.ENTITYQUERYCSTNUM);
				objectMapper.MapColumn(ref _entityquerynum, Columns.ENTITYQUERYNUM);
				objectMapper.MapColumn(ref _etfieldaddress, Columns.ETFIELDADDRESS);
				objectMapper.MapColumn(ref _etoperator, Columns.ETOPERATOR);
				objectMapper.MapColumn(ref _etconnector, Columns.ETCONNECTOR);
				objectMapper.MapColumn(ref _etleftparen, Columns.ETLEFTPAREN);
				objectMapper.MapColumn(ref _etrightparen, Columns.ETRIGHTPAREN);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _etvalue, Columns.ETVALUE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _etminschemaver, Columns.ETMINSCHEMAVER);
				objectMapper.MapColumn(ref _etmaxschemaver, Columns.ETMAXSCHEMAVER);
				objectMapper.MapColumn(ref _etpatchverdelta, Columns.ETPATCHVERDELTA);
			});
		}

		/// <summary>
		/// Generates a key only when entityquerycstnum is still 0, using
		/// LegacyKeys.EntityQueryCstNum. A key set by a caller or by an earlier call is left alone,
		/// so repeated calls on one object request a single key as long as the first key returned
		/// was nonzero.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (entityquerycstnum == 0L)
			{
				entityquerycstnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EntityQueryCstNum);
			}
		}

		/// <summary>
		/// Returns the constant false for every instance of this table.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Runs from the _tableDef initializer and reads no other static field of this class, so it
		/// can build the definition before anything else in the class is ready.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// entityquerycstnum is the only primary column and the only one with a nonzero
			// MaxNumKey (551). Property strings name the private fields, so a field rename needs a
			// matching edit here. etfieldaddress and etvalue are both declared as Char columns of
			// length 255.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("entityquerycstnum", Meldanix.Data.DataType.Integer) { Property = "_entityquerycstnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 551 },
				new Meldanix.Data.ColumnDefinition("entityquerynum", Meldanix.Data.DataType.Integer) { Property = "_entityquerynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etfieldaddress", Meldanix.Data.DataType.Char, 255L) { Property = "_etfieldaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etoperator", Meldanix.Data.DataType.Integer) { Property = "_etoperator", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etconnector", Meldanix.Data.DataType.Integer) { Property = "_etconnector", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etleftparen", Meldanix.Data.DataType.Integer) { Property = "_etleftparen", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etrightparen", Meldanix.Data.DataType.Integer) { Property = "_etrightparen", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etvalue", Meldanix.Data.DataType.Char, 255L) { Property = "_etvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etminschemaver", Meldanix.Data.DataType.Integer) { Property = "_etminschemaver", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etmaxschemaver", Meldanix.Data.DataType.Integer) { Property = "_etmaxschemaver", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etpatchverdelta", Meldanix.Data.DataType.Integer) { Property = "_etpatchverdelta", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// columns[0] is taken by position, so the unique index follows whichever definition
			// sits first in the array.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("entityqueryconstraint1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Default) { IsUnique = true },
			};

			// Uses a literal table name and the same "dranerel" argument as the entityquerycolumn
			// definition, independent of TableName.
			return new Meldanix.Data.TableDefinition("entityqueryconstraint", columns, indexes, Meldanix.Data.DbSpace.Default, typeof(entityqueryconstraint), "dranerel");
		}

		#region Columns static class
		/// <summary>
		/// Each column is created from _tableDef by a name that must match a definition in
		/// initTableDef. All is initialized after the columns it lists because static readonly
		/// fields initialize in textual order and an earlier position would capture nulls.
		/// </summary>
		public static class Columns
				{
			public static readonly Meldanix.Data.IntegerColumn ENTITYQUERYCSTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("entityquerycstnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ENTITYQUERYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("entityquerynum", _tableDef);
			public static readonly Meldanix.Data.CharColumn ETFIELDADDRESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("etfieldaddress", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETOPERATOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etoperator", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETCONNECTOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etconnector", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETLEFTPAREN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etleftparen", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETRIGHTPAREN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etrightparen", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
			public static readonly Meldanix.Data.CharColumn ETVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("etvalue", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETMINSCHEMAVER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etminschemaver", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETMAXSCHEMAVER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etmaxschemaver", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETPATCHVERDELTA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etpatchverdelta", _tableDef);
		
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ENTITYQUERYCSTNUM, 
			ENTITYQUERYNUM, 
			ETFIELDADDRESS, 
			ETOPERATOR, 
			ETCONNECTOR, 
			ETLEFTPAREN, 
			ETRIGHTPAREN, 
			SEQNUM, 
			ETVALUE, 
			FLAGS, 
			ETMINSCHEMAVER, 
			ETMAXSCHEMAVER, 
			ETPATCHVERDELTA });
		}
		#endregion

		#region ColumnNames static class
		/// <summary>
		/// Compile-time copies of the column names. Callers embed these values when compiled, and
		/// each constant must stay equal to the name used in initTableDef and Columns.
		/// </summary>
		public static class ColumnNames
		{
            public const string ENTITYQUERYCSTNUM = "entityquerycstnum";
            public const string ENTITYQUERYNUM = "entityquerynum";
            public const string ETFIELDADDRESS = "etfieldaddress";
            public const string ETOPERATOR = "etoperator";
            public const string ETCONNECTOR = "etconnector";
            public const string ETLEFTPAREN = "etleftparen";
            public const string ETRIGHTPAREN = "etrightparen";
            public const string SEQNUM = "seqnum";
            public const string ETVALUE = "etvalue";
            public const string FLAGS = "flags";
            public const string ETMINSCHEMAVER = "etminschemaver";
            public const string ETMAXSCHEMAVER = "etmaxschemaver";
            public const string ETPATCHVERDELTA = "etpatchverdelta";
		}
		#endregion
	}
}
