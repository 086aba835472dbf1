/*
 * Maps one row of the fcmreminder table onto a serializable DataObject with six fields, keyed by
 * the long fcremindernum. initTableDef builds a static table definition with the columns, their
 * types and two indexes. The nested Columns class wraps each column against that definition, and
 * InitializeColumns binds the private fields to those wrappers by reference. Every property setter
 * routes changes through setFieldIfDifferent, and SetMaxnumKey fills the key from the legacy key
 * generator only while it is still zero.
 */
namespace FenteLor
{
	[System.Serializable()]
	public sealed class fcmreminder : Meldanix.Data.DataObject
	{
		public fcmreminder()	{}
		#region Columns
		private long _fcremindernum;
		private long _entitytypenum;
		private long _etitemid;
		private long _stagenum;
		/// <summary>
		/// The only string field starts from the shared default string rather than null, and is
		/// stored in a 20-character Char column.
		/// </summary>
		private string _fcremindertime = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _fcremindertype;
		#region Primary Keys
		public long fcremindernum
		{ 
			get { return _fcremindernum; }
			// Each setter passes the backing field by reference, the new value and the property
			// name to the base class; nameof keeps that name in step with a renamed property.
			set { setFieldIfDifferent<long>(ref _fcremindernum, value, nameof(fcremindernum)); }
		}
		#endregion
		
		public long entitytypenum
		{ 
			get { return _entitytypenum; }
			set { setFieldIfDifferent<long>(ref _entitytypenum, value, nameof(entitytypenum)); }
		}
		
		public long etitemid
		{ 
			get { return _etitemid; }
			set { setFieldIfDifferent<long>(ref _etitemid, value, nameof(etitemid)); }
		}
		
		public long stagenum
		{ 
			get { return _stagenum; }
			set { setFieldIfDifferent<long>(ref _stagenum, value, nameof(stagenum)); }
		}
		
		public string fcremindertime
		{ 
			get { return _fcremindertime; }
			set { setFieldIfDifferent<string>(ref _fcremindertime, value, nameof(fcremindertime)); }
		}
		
		public long fcremindertype
		{ 
			get { return _fcremindertype; }
			set { setFieldIfDifferent<long>(ref _fcremindertype, value, nameof(fcremindertype)); }
		}
		
		#endregion
		
		private static string _tableName;
		
		public static string TableName
		{
			get
			{
				// Caches the class name on first read. It equals the table name literal passed to
				// TableDefinition in initTableDef, so the two must change together.
				if (_tableName is object)
				{
					return _tableName;
				}
				
				return _tableName = nameof(fcmreminder);
			}
		}
		
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		[System.NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
		public static class Columns
		{
			/// <summary>
			/// Reading any of these fields first runs the outer class's static initializer, so
			/// _tableDef is already set when the wrappers are created.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn FCREMINDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FCREMINDERNUM, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ENTITYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ENTITYTYPENUM, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ETITEMID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ETITEMID, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn STAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.STAGENUM, _tableDef);
			public static readonly Meldanix.Data.CharColumn FCREMINDERTIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.FCREMINDERTIME, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FCREMINDERTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FCREMINDERTYPE, _tableDef);
			/// <summary>
			/// Static initializers run in textual order, so All must stay below the six fields it
			/// lists or it would collect nulls. Its order matches the column definitions.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { FCREMINDERNUM, ENTITYTYPENUM, ETITEMID, STAGENUM, FCREMINDERTIME, FCREMINDERTYPE });
		}
		
		public static class ColumnNames
		{
			/// <summary>
			/// Column names are the property names via nameof, so renaming a property also renames
			/// its database column.
			/// </summary>
			public const string FCREMINDERNUM = nameof(fcremindernum);
			public const string ENTITYTYPENUM = nameof(entitytypenum);
			public const string ETITEMID = nameof(etitemid);
			public const string STAGENUM = nameof(stagenum);
			public const string FCREMINDERTIME = nameof(fcremindertime);
			public const string FCREMINDERTYPE = nameof(fcremindertype);
		}
		
		#region Initialization
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The lambda captures this instance and binds each private field by reference to its
			// column, in the same order as the definitions.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _fcremindernum, Columns.FCREMINDERNUM);
				objectMapper.MapColumn(ref _entitytypenum, Columns.ENTITYTYPENUM);
				objectMapper.MapColumn(ref _etitemid, Columns.ETITEMID);
				objectMapper.MapColumn(ref _stagenum, Columns.STAGENUM);
				objectMapper.MapColumn(ref _fcremindertime, Columns.FCREMINDERTIME);
				objectMapper.MapColumn(ref _fcremindertype, Columns.FCREMINDERTYPE);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key yet. A new object gets the next legacy key for the given data
			// source, while an object that already has a key keeps it, so repeated calls assign
			// only once.
			if (fcremindernum == 0)
			{
				fcremindernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCReminderNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration => false;
		
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			#region ColumnDefinitions
			// The length must match the six definitions filled in below; a slot left unfilled
			// would stay null.
			Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[6];
			
			columnDefs[0] = new Meldanix.Data.ColumnDefinition(ColumnNames.FCREMINDERNUM, Meldanix.Data.DataType.Long);
			// Property holds the backing field name as a plain string rather than nameof, so
			// renaming a field does not update it.
			columnDefs[0].Property = "_fcremindernum";
			columnDefs[0].IsPrimary = true;
			columnDefs[0].IsIdentity = false;
			// Only the primary key column gets a nonzero MaxNumKey; every other column sets 0.
			columnDefs[0].MaxNumKey = 1287;
			
			columnDefs[1] = new Meldanix.Data.ColumnDefinition(ColumnNames.ENTITYTYPENUM, Meldanix.Data.DataType.Long);
			columnDefs[1].Property = "_entitytypenum";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;
			
			columnDefs[2] = new Meldanix.Data.ColumnDefinition(ColumnNames.ETITEMID, Meldanix.Data.DataType.Long);
			columnDefs[2].Property = "_etitemid";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;
			
			columnDefs[3] = new Meldanix.Data.ColumnDefinition(ColumnNames.STAGENUM, Meldanix.Data.DataType.Long);
			columnDefs[3].Property = "_stagenum";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;
			
			columnDefs[4] = new Meldanix.Data.ColumnDefinition(ColumnNames.FCREMINDERTIME, Meldanix.Data.DataType.Char, 20);
			columnDefs[4].Property = "_fcremindertime";
			columnDefs[4].IsPrimary = false;
			columnDefs[4].IsIdentity = false;
			columnDefs[4].MaxNumKey = 0;
			
			columnDefs[5] = new Meldanix.Data.ColumnDefinition(ColumnNames.FCREMINDERTYPE, Meldanix.Data.DataType.Long);
			columnDefs[5].Property = "_fcremindertype";
			columnDefs[5].IsPrimary = false;
			columnDefs[5].IsIdentity = false;
			columnDefs[5].MaxNumKey = 0;
			
			#endregion ColumnDefinitions
			
			#region IndexDefinitions
			Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[2];
			
			// fcmreminder1 is marked unique and covers only the primary key. fcmreminder2 covers
			// entitytypenum then etitemid and does not set IsUnique.
			indexDefs[0] = new Meldanix.Data.IndexDefinition("fcmreminder1", new Meldanix.Data.ColumnDefinition[] {
				columnDefs[0]
			}, Meldanix.Data.DbSpace.Data);
			indexDefs[0].IsUnique = true;
			
			indexDefs[1] = new Meldanix.Data.IndexDefinition("fcmreminder2", new Meldanix.Data.ColumnDefinition[] {
				columnDefs[1], 
				columnDefs[2]
			}, Meldanix.Data.DbSpace.Data);
			
			#endregion IndexDefinitions
			
			// The table name literal must match TableName, and the column array order must match
			// Columns.All.
			return new Meldanix.Data.TableDefinition("fcmreminder", columnDefs, indexDefs, Meldanix.Data.DbSpace.Data, typeof(FenteLor.fcmreminder), "dranerel");
		}
		#endregion
	}
}
