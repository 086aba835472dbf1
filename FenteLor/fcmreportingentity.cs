/*
 * Maps one row of the fcmreportingentity table onto a serializable DataObject with seven fields,
 * keyed by the long fcentitynum. initTableDef builds a static table definition with the columns
 * and two indexes, placing the table and both indexes in DbSpace.Index. The nested Columns class
 * wraps each column against that definition, and InitializeColumns binds the private fields to
 * those wrappers. Every property setter reports changes through setFieldIfDifferent, and
 * SetMaxnumKey draws a legacy key only for an object whose key is still zero.
 */
namespace FenteLor
{
	[System.Serializable()]
	public sealed class fcmreportingentity : Meldanix.Data.DataObject
	{
		public fcmreportingentity()	{}
		#region Columns
		private long _fcentitynum;
		/// <summary>
		/// The description starts from the shared default string rather than null, and is stored in
		/// a 100-character Char column.
		/// </summary>
		private string _fcdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _active;
		private long _fcfiscalendofyear;
		private long _flags;
		private long _seqnum;
		private long _fcperiodsortorder;
		#region Primary Keys
		public long fcentitynum
		{ 
			get { return _fcentitynum; }
			// The setter passes the field by reference, the new value and the nameof-derived
			// property name to the base class. The other six properties follow the same pattern.
			set { setFieldIfDifferent<long>(ref _fcentitynum, value, nameof(fcentitynum)); }
		}
		#endregion
		
		public string fcdescription
		{ 
			get { return _fcdescription; }
			set { setFieldIfDifferent<string>(ref _fcdescription, value, nameof(fcdescription)); }
		}
		
		public long active
		{ 
			get { return _active; }
			set { setFieldIfDifferent<long>(ref _active, value, nameof(active)); }
		}
		
		public long fcfiscalendofyear
		{ 
			get { return _fcfiscalendofyear; }
			set { setFieldIfDifferent<long>(ref _fcfiscalendofyear, value, nameof(fcfiscalendofyear)); }
		}
		
		public long flags
		{ 
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, nameof(flags)); }
		}
		
		public long seqnum
		{ 
			get { return _seqnum; }
			set { setFieldIfDifferent<long>(ref _seqnum, value, nameof(seqnum)); }
		}
		
		public long fcperiodsortorder
		{ 
			get { return _fcperiodsortorder; }
			set { setFieldIfDifferent<long>(ref _fcperiodsortorder, value, nameof(fcperiodsortorder)); }
		}
		
		#endregion
		
		private static string _tableName;
		
		public static string TableName
		{
			get
			{
				// Assigns the class name on first read and returns that cached string afterwards.
				// It must stay equal to the table name literal in initTableDef.
				if (_tableName is object)
				{
					return _tableName;
				}
				
				return _tableName = nameof(fcmreportingentity);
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
			/// Touching Columns triggers the outer class's static initializer first, so each
			/// wrapper is created against a definition that already exists.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn FCENTITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FCENTITYNUM, _tableDef);
			public static readonly Meldanix.Data.CharColumn FCDESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.FCDESCRIPTION, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ACTIVE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ACTIVE, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FCFISCALENDOFYEAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FCFISCALENDOFYEAR, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FCPERIODSORTORDER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FCPERIODSORTORDER, _tableDef);
			/// <summary>
			/// Must stay below the seven fields it lists, since static initializers run top to
			/// bottom and earlier placement would capture nulls.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { FCENTITYNUM, FCDESCRIPTION, ACTIVE, FCFISCALENDOFYEAR, FLAGS, SEQNUM, FCPERIODSORTORDER });
		}
		
		public static class ColumnNames
		{
			/// <summary>
			/// Each constant is the matching property name via nameof, so a property rename changes
			/// the column name that initTableDef and Columns use.
			/// </summary>
			public const string FCENTITYNUM = nameof(fcentitynum);
			public const string FCDESCRIPTION = nameof(fcdescription);
			public const string ACTIVE = nameof(active);
			public const string FCFISCALENDOFYEAR = nameof(fcfiscalendofyear);
			public const string FLAGS = nameof(flags);
			public const string SEQNUM = nameof(seqnum);
			public const string FCPERIODSORTORDER = nameof(fcperiodsortorder);
		}
		
		#region Initialization
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// One MapColumn call per column, each binding a private field by reference so mapping
			// writes straight into this instance.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _fcentitynum, Columns.FCENTITYNUM);
				objectMapper.MapColumn(ref _fcdescription, Columns.FCDESCRIPTION);
				objectMapper.MapColumn(ref _active, Columns.ACTIVE);
				objectMapper.MapColumn(ref _fcfiscalendofyear, Columns.FCFISCALENDOFYEAR);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _fcperiodsortorder, Columns.FCPERIODSORTORDER);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A zero key is treated as unassigned and replaced by the next legacy key for the data
			// source. A nonzero key, whether loaded or set earlier, is left as is.
			if (fcentitynum == 0)
			{
				fcentitynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCEntityNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration => false;
		
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			#region ColumnDefinitions
			// Seven slots, one per column; adding a column means enlarging this array, filling its
			// slot and adding it to Columns.All.
			Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[7];
			
			columnDefs[0] = new Meldanix.Data.ColumnDefinition(ColumnNames.FCENTITYNUM, Meldanix.Data.DataType.Long);
			// The field name is a string literal, not nameof, so it must be edited by hand if the
			// backing field is renamed.
			columnDefs[0].Property = "_fcentitynum";
			columnDefs[0].IsPrimary = true;
			columnDefs[0].IsIdentity = false;
			// Only the primary key carries a nonzero MaxNumKey; the other six columns set 0.
			columnDefs[0].MaxNumKey = 571;
			
			columnDefs[1] = new Meldanix.Data.ColumnDefinition(ColumnNames.FCDESCRIPTION, Meldanix.Data.DataType.Char, 100);
			columnDefs[1].Property = "_fcdescription";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;
			
			columnDefs[2] = new Meldanix.Data.ColumnDefinition(ColumnNames.ACTIVE, Meldanix.Data.DataType.Long);
			columnDefs[2].Property = "_active";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;
			
			columnDefs[3] = new Meldanix.Data.ColumnDefinition(ColumnNames.FCFISCALENDOFYEAR, Meldanix.Data.DataType.Long);
			columnDefs[3].Property = "_fcfiscalendofyear";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;
			
			columnDefs[4] = new Meldanix.Data.ColumnDefinition(ColumnNames.FLAGS, Meldanix.Data.DataType.Long);
			columnDefs[4].Property = "_flags";
			columnDefs[4].IsPrimary = false;
			columnDefs[4].IsIdentity = false;
			columnDefs[4].MaxNumKey = 0;
			
			columnDefs[5] = new Meldanix.Data.ColumnDefinition(ColumnNames.SEQNUM, Meldanix.Data.DataType.Long);
			columnDefs[5].Property = "_seqnum";
			columnDefs[5].IsPrimary = false;
			columnDefs[5].IsIdentity = false;
			columnDefs[5].MaxNumKey = 0;
			
			columnDefs[6] = new Meldanix.Data.ColumnDefinition(ColumnNames.FCPERIODSORTORDER, Meldanix.Data.DataType.Long);
			columnDefs[6].Property = "_fcperiodsortorder";
			columnDefs[6].IsPrimary = false;
			columnDefs[6].IsIdentity = false;
			columnDefs[6].MaxNumKey = 0;
			
			#endregion ColumnDefinitions
			
			#region IndexDefinitions
			Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[2];
			
			// The first index is unique over the key alone. Both indexes and the table itself are
			// placed in DbSpace.Index.
			indexDefs[0] = new Meldanix.Data.IndexDefinition("fcmreportingentity1", new Meldanix.Data.ColumnDefinition[] {
				columnDefs[0]
			}, Meldanix.Data.DbSpace.Index);
			indexDefs[0].IsUnique = true;
			
			// Starts with the same key column followed by fcdescription, and does not set
			// IsUnique.
			indexDefs[1] = new Meldanix.Data.IndexDefinition("fcmreportingentity2", new Meldanix.Data.ColumnDefinition[] {
				columnDefs[0], 
				columnDefs[1]
			}, Meldanix.Data.DbSpace.Index);
			
			#endregion IndexDefinitions
			
			// The literal table name has to stay equal to TableName, which is derived from the
			// class name.
			return new Meldanix.Data.TableDefinition("fcmreportingentity", columnDefs, indexDefs, Meldanix.Data.DbSpace.Index, typeof(FenteLor.fcmreportingentity), "dranerel");
		}
		#endregion
	}
}
