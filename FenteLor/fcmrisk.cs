/*
 * Maps one row of the fcmrisk table onto a serializable DataObject with five fields, keyed by the
 * long fcmrisknum. initTableDef builds a static table definition with the column types and a
 * single unique index on the key. The nested Columns wrappers are created against that definition,
 * and InitializeColumns binds the private fields to them. Setters report changes through
 * setFieldIfDifferent, and SetMaxnumKey assigns a legacy key only while the key is zero.
 */
namespace FenteLor
{
	[System.Serializable()]
	public sealed class fcmrisk : Meldanix.Data.DataObject
	{
		public fcmrisk()	{}
		#region Columns
		private long _fcmrisknum;
		/// <summary>
		/// The title starts from the shared default string rather than null, and its column is Char
		/// of width 255.
		/// </summary>
		private string _fctitle = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _fcdescriptionid;
		private long _fcassertions;
		private long _flags;
		#region Primary Keys
		public long fcmrisknum
		{ 
			get { return _fcmrisknum; }
			// Like every setter here, it hands the field by reference, the new value and the
			// nameof property name to the base class.
			set { setFieldIfDifferent<long>(ref _fcmrisknum, value, nameof(fcmrisknum)); }
		}
		#endregion
		
		public string fctitle
		{ 
			get { return _fctitle; }
			set { setFieldIfDifferent<string>(ref _fctitle, value, nameof(fctitle)); }
		}
		
		public long fcdescriptionid
		{ 
			get { return _fcdescriptionid; }
			set { setFieldIfDifferent<long>(ref _fcdescriptionid, value, nameof(fcdescriptionid)); }
		}
		
		public long fcassertions
		{ 
			get { return _fcassertions; }
			set { setFieldIfDifferent<long>(ref _fcassertions, value, nameof(fcassertions)); }
		}
		
		public long flags
		{ 
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, nameof(flags)); }
		}
		
		#endregion
		
		private static string _tableName;
		
		public static string TableName
		{
			get
			{
				// Caches the class name; it must match the table name literal passed to
				// TableDefinition below.
				if (_tableName is object)
				{
					return _tableName;
				}
				
				return _tableName = nameof(fcmrisk);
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
			/// Reading a column first forces the outer type's static initialization, so _tableDef
			/// is ready.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn FCMRISKNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FCMRISKNUM, _tableDef);
			public static readonly Meldanix.Data.CharColumn FCTITLE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.FCTITLE, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FCDESCRIPTIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FCDESCRIPTIONID, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FCASSERTIONS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FCASSERTIONS, _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// Static fields initialize in textual order, so All must follow the five columns it
			/// gathers.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { FCMRISKNUM, FCTITLE, FCDESCRIPTIONID, FCASSERTIONS, FLAGS });
		}
		
		public static class ColumnNames
		{
			/// <summary>
			/// Column names come from property names via nameof, so renaming a property renames its
			/// column.
			/// </summary>
			public const string FCMRISKNUM = nameof(fcmrisknum);
			public const string FCTITLE = nameof(fctitle);
			public const string FCDESCRIPTIONID = nameof(fcdescriptionid);
			public const string FCASSERTIONS = nameof(fcassertions);
			public const string FLAGS = nameof(flags);
		}
		
		#region Initialization
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Binds each private field by reference to its column in the definition order.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _fcmrisknum, Columns.FCMRISKNUM);
				objectMapper.MapColumn(ref _fctitle, Columns.FCTITLE);
				objectMapper.MapColumn(ref _fcdescriptionid, Columns.FCDESCRIPTIONID);
				objectMapper.MapColumn(ref _fcassertions, Columns.FCASSERTIONS);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced by the next legacy key, so keyed or loaded objects keep
			// theirs.
			if (fcmrisknum == 0)
			{
				fcmrisknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCMRiskNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration => false;
		
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			#region ColumnDefinitions
			// The array size must match the five definitions below.
			Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[5];
			
			columnDefs[0] = new Meldanix.Data.ColumnDefinition(ColumnNames.FCMRISKNUM, Meldanix.Data.DataType.Long);
			// This is a literal field name that does not follow field renames.
			columnDefs[0].Property = "_fcmrisknum";
			columnDefs[0].IsPrimary = true;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 1159;
			
			columnDefs[1] = new Meldanix.Data.ColumnDefinition(ColumnNames.FCTITLE, Meldanix.Data.DataType.Char, 255);
			columnDefs[1].Property = "_fctitle";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;
			
			columnDefs[2] = new Meldanix.Data.ColumnDefinition(ColumnNames.FCDESCRIPTIONID, Meldanix.Data.DataType.Long);
			columnDefs[2].Property = "_fcdescriptionid";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;
			
			columnDefs[3] = new Meldanix.Data.ColumnDefinition(ColumnNames.FCASSERTIONS, Meldanix.Data.DataType.Long);
			columnDefs[3].Property = "_fcassertions";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;
			
			columnDefs[4] = new Meldanix.Data.ColumnDefinition(ColumnNames.FLAGS, Meldanix.Data.DataType.Long);
			columnDefs[4].Property = "_flags";
			columnDefs[4].IsPrimary = false;
			columnDefs[4].IsIdentity = false;
			columnDefs[4].MaxNumKey = 0;
			
			#endregion ColumnDefinitions
			
			#region IndexDefinitions
			// The array holds one index, marked unique over the primary key.
			Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[1];
			
			indexDefs[0] = new Meldanix.Data.IndexDefinition("fcmrisk1", new Meldanix.Data.ColumnDefinition[] {
				columnDefs[0]
			}, Meldanix.Data.DbSpace.Data);
			indexDefs[0].IsUnique = true;
			
			#endregion IndexDefinitions
			
			// The table name literal must equal TableName.
			return new Meldanix.Data.TableDefinition("fcmrisk", columnDefs, indexDefs, Meldanix.Data.DbSpace.Data, typeof(FenteLor.fcmrisk), "dranerel");
		}
		#endregion
	}
}
