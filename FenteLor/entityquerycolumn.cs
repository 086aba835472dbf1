/*
 * Maps one row of the entityquerycolumn table onto a DataObject. Fifteen private fields hold the
 * column values, and each public property reads a field or hands it by reference, with its name,
 * to setFieldIfDifferent. The static initTableDef builds the table definition once, during type
 * initialization, and GetTableDefinition returns that shared instance. The nested Columns class
 * builds typed column objects from the same definition, and InitializeColumns binds each field to
 * one of them. SetMaxnumKey fills the entityquerycolnum primary key from KeyGenerator only while
 * it is still 0, and ColumnNames repeats the column names as compile-time constants.
 */
using Meldanix.Data;
namespace FenteLor
{
	/// <summary>
	/// The entityquerycolumn table contains columns of the entityquery
	/// </summary>
	[System.Serializable]
	public sealed class entityquerycolumn : DataObject
    {
        /// <summary>
        /// Every numeric field starts at 0 and every string field at the shared default string
        /// constant. A freshly constructed object therefore has entityquerycolnum 0, which is the
        /// value SetMaxnumKey treats as having no key yet.
        /// </summary>
        private long	_entityquerycolnum	= (long)0;
		private string	_etfieldaddress	= (string)FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long	_entityquerynum	= (long)0;
		private long	_seqnum	= (long)0;
		private string	_etcolumnheader	= (string)FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long	_etjustification	= (long)0;
		private long	_etdatasetxlate	= (long)0;
		private long	_etdisplayfiltertype	= (long)0;
		private long	_etdisplayfilterindex	= (long)0;
		private long	_flags	= (long)0;
		private long	_etwidth	= (long)0;
		private string	_etresultcolumnalias	= (string)FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long	_etminschemaver	= (long)0;
		private long	_etmaxschemaver	= (long)0;
		private long	_etpatchverdelta	= (long)0;

		/// <summary>
		/// Filled on the first read of TableName and reused after that; null means the name has not
		/// been computed yet.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Static, so one definition is shared by all instances. The initializer runs initTableDef
		/// during type initialization, before the nested Columns class can read this field, because
		/// any access to it from Columns first runs this class's static initializer.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns the cached definition without rebuilding it, so every instance reports the same
		/// object.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>
		/// Each property follows one pattern. The getter returns the backing field directly. The
		/// setter passes the field by reference together with the property's name, taken through
		/// nameof so that a rename keeps the two in step.
		/// </summary>
		public long entityquerycolnum
		{
			get { return _entityquerycolnum; }
			set { setFieldIfDifferent(ref _entityquerycolnum, value, nameof(entityquerycolnum)); }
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
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, nameof(seqnum)); }
		}
		public string etcolumnheader
		{
			get { return _etcolumnheader; }
			set { setFieldIfDifferent(ref _etcolumnheader, value, nameof(etcolumnheader)); }
		}
		public long etjustification
		{
			get { return _etjustification; }
			set { setFieldIfDifferent(ref _etjustification, value, nameof(etjustification)); }
		}
		public long etdatasetxlate
		{
			get { return _etdatasetxlate; }
			set { setFieldIfDifferent(ref _etdatasetxlate, value, nameof(etdatasetxlate)); }
		}
		public long etdisplayfiltertype
		{
			get { return _etdisplayfiltertype; }
			set { setFieldIfDifferent(ref _etdisplayfiltertype, value, nameof(etdisplayfiltertype)); }
		}
		public long etdisplayfilterindex
		{
			get { return _etdisplayfilterindex; }
			set { setFieldIfDifferent(ref _etdisplayfilterindex, value, nameof(etdisplayfilterindex)); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
		}
		public long etwidth
		{
			get { return _etwidth; }
			set { setFieldIfDifferent(ref _etwidth, value, nameof(etwidth)); }
		}
		public string etresultcolumnalias
		{
			get { return _etresultcolumnalias; }
			set { setFieldIfDifferent(ref _etresultcolumnalias, value, nameof(etresultcolumnalias)); }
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
		/// Computed from the CLR type name, which gives "entityquerycolumn" and so matches the
		/// literal passed to TableDefinition in initTableDef. Renaming the class would change this
		/// value but not that literal.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(entityquerycolumn).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Registers a single map action instead of copying values now; each MapColumn call pairs a
		/// field, by reference, with its typed column from Columns. The calls follow the order of
		/// the column definitions and of Columns.All, not the order of the field declarations
		/// (etfieldaddress is declared second but mapped third), so these three lists stay aligned
		/// only if a new column is added at the same position in each.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _entityquerycolnum, Columns.ENTITYQUERYCOLNUM);
				objectMapper.MapColumn(ref _entityquerynum, Columns.ENTITYQUERYNUM);
				objectMapper.MapColumn(ref _etfieldaddress, Columns.ETFIELDADDRESS);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _etcolumnheader, Columns.ETCOLUMNHEADER);
				objectMapper.MapColumn(ref _etjustification, Columns.ETJUSTIFICATION);
				objectMapper.MapColumn(ref _etdatasetxlate, Columns.ETDATASETXLATE);
				objectMapper.MapColumn(ref _etdisplayfiltertype, Columns.ETDISPLAYFILTERTYPE);
				objectMapper.MapColumn(ref _etdisplayfilterindex, Columns.ETDISPLAYFILTERINDEX);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _etwidth, Columns.ETWIDTH);
				objectMapper.MapColumn(ref _etresultcolumnalias, Columns.ETRESULTCOLUMNALIAS);
				objectMapper.MapColumn(ref _etminschemaver, Columns.ETMINSCHEMAVER);
				objectMapper.MapColumn(ref _etmaxschemaver, Columns.ETMAXSCHEMAVER);
				objectMapper.MapColumn(ref _etpatchverdelta, Columns.ETPATCHVERDELTA);
			});
		}

		/// <summary>
		/// Assigns a key only when entityquerycolnum is 0. A new object still holding the field
		/// initializer's 0 gets a key from KeyGenerator under LegacyKeys.EntityQueryColNum, while
		/// an object whose key was already set, by a caller or by an earlier call here, keeps it.
		/// For example, calling this twice on a new row requests one key, provided the generator
		/// returned a nonzero value the first time.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (entityquerycolnum == 0L)
			{
				entityquerycolnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EntityQueryColNum);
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
		/// Builds the column list, one unique index and the table definition in a single pass. It
		/// runs from the _tableDef initializer and reads no other static field of this class, so it
		/// does not depend on the order in which statics are initialized.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Only the first column is marked primary, and it alone carries a nonzero MaxNumKey
			// (550); every other column uses 0. Each Property string names the private backing
			// field rather than the public property, so renaming a field means changing its string
			// here too. The Char columns declare lengths of 255 for etfieldaddress and 61 for
			// etcolumnheader and etresultcolumnalias.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("entityquerycolnum", Meldanix.Data.DataType.Integer) { Property = "_entityquerycolnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 550 },
				new Meldanix.Data.ColumnDefinition("entityquerynum", Meldanix.Data.DataType.Integer) { Property = "_entityquerynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etfieldaddress", Meldanix.Data.DataType.Char, 255L) { Property = "_etfieldaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etcolumnheader", Meldanix.Data.DataType.Char, 61L) { Property = "_etcolumnheader", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etjustification", Meldanix.Data.DataType.Integer) { Property = "_etjustification", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etdatasetxlate", Meldanix.Data.DataType.Integer) { Property = "_etdatasetxlate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etdisplayfiltertype", Meldanix.Data.DataType.Integer) { Property = "_etdisplayfiltertype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etdisplayfilterindex", Meldanix.Data.DataType.Integer) { Property = "_etdisplayfilterindex", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etwidth", Meldanix.Data.DataType.Integer) { Property = "_etwidth", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etresultcolumnalias", Meldanix.Data.DataType.Char, 61L) { Property = "_etresultcolumnalias", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etminschemaver", Meldanix.Data.DataType.Integer) { Property = "_etminschemaver", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etmaxschemaver", Meldanix.Data.DataType.Integer) { Property = "_etmaxschemaver", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new Meldanix.Data.ColumnDefinition("etpatchverdelta", Meldanix.Data.DataType.Integer) { Property = "_etpatchverdelta", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// The unique index takes columns[0] by position, so moving another definition to the
			// front of the array would index that column instead of entityquerycolnum.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("entityquerycolumn1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Default) { IsUnique = true },
			};

			// "dranerel" is passed through as it stands. The table name here is a literal and is
			// separate from TableName.
			return new Meldanix.Data.TableDefinition("entityquerycolumn", columns, indexes, Meldanix.Data.DbSpace.Default, typeof(entityquerycolumn), "dranerel");
		}

		#region Columns static class
		/// <summary>
		/// Typed column objects created from _tableDef by name; each name passed to Create matches
		/// a ColumnDefinition name in initTableDef. Static readonly initializers run in textual
		/// order, so All, which lists the other fields, has to stay after them or it would capture
		/// null entries.
		/// </summary>
		public static class Columns
				{
			public static readonly Meldanix.Data.IntegerColumn ENTITYQUERYCOLNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("entityquerycolnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ENTITYQUERYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("entityquerynum", _tableDef);
			public static readonly Meldanix.Data.CharColumn ETFIELDADDRESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("etfieldaddress", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
			public static readonly Meldanix.Data.CharColumn ETCOLUMNHEADER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("etcolumnheader", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETJUSTIFICATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etjustification", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETDATASETXLATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etdatasetxlate", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETDISPLAYFILTERTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etdisplayfiltertype", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETDISPLAYFILTERINDEX = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etdisplayfilterindex", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETWIDTH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etwidth", _tableDef);
			public static readonly Meldanix.Data.CharColumn ETRESULTCOLUMNALIAS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("etresultcolumnalias", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETMINSCHEMAVER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etminschemaver", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETMAXSCHEMAVER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etmaxschemaver", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETPATCHVERDELTA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("etpatchverdelta", _tableDef);
		
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ENTITYQUERYCOLNUM, 
			ENTITYQUERYNUM, 
			ETFIELDADDRESS, 
			SEQNUM, 
			ETCOLUMNHEADER, 
			ETJUSTIFICATION, 
			ETDATASETXLATE, 
			ETDISPLAYFILTERTYPE, 
			ETDISPLAYFILTERINDEX, 
			FLAGS, 
			ETWIDTH, 
			ETRESULTCOLUMNALIAS, 
			ETMINSCHEMAVER, 
			ETMAXSCHEMAVER, 
			ETPATCHVERDELTA });
		}
		#endregion

		#region ColumnNames static class
		/// <summary>
		/// The same column names as string constants, usable where a constant expression is
		/// required. Because they are const, their values are copied into compiled callers, so
		/// changing one here needs those callers rebuilt, and each has to stay equal to the name
		/// used in initTableDef and Columns.
		/// </summary>
		public static class ColumnNames
		{
            public const string ENTITYQUERYCOLNUM = "entityquerycolnum";
            public const string ENTITYQUERYNUM = "entityquerynum";
            public const string ETFIELDADDRESS = "etfieldaddress";
            public const string SEQNUM = "seqnum";
            public const string ETCOLUMNHEADER = "etcolumnheader";
            public const string ETJUSTIFICATION = "etjustification";
            public const string ETDATASETXLATE = "etdatasetxlate";
            public const string ETDISPLAYFILTERTYPE = "etdisplayfiltertype";
            public const string ETDISPLAYFILTERINDEX = "etdisplayfilterindex";
            public const string FLAGS = "flags";
            public const string ETWIDTH = "etwidth";
            public const string ETRESULTCOLUMNALIAS = "etresultcolumnalias";
            public const string ETMINSCHEMAVER = "etminschemaver";
            public const string ETMAXSCHEMAVER = "etmaxschemaver";
            public const string ETPATCHVERDELTA = "etpatchverdelta";
		}
		#endregion
	}
}
