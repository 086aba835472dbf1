/*
 * Represents one row of the roirequestitems table, seventeen columns, as a serializable
 * DataObject. initTableDef builds the definition once during static initialization, and each
 * Columns entry is created against it. Each public property reads its private field and writes
 * through setFieldIfDifferent with the column name, and InitializeColumns binds every field by ref
 * to its Columns entry. Besides Int64 values, the row carries a DateTime (dateadded) and two
 * strings (printitemname, excludedpages), which start from Common.Default constants. No column is
 * primary, and the one index covers roirequestnum alone.
 */
using System;
using Meldanix.Common;
using Meldanix.Data;


#pragma warning disable 162 // disable unreachable code warnings
namespace FenteLor
{
	[Serializable]
	public sealed class roirequestitems : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Each typed handle is created from _tableDef, and touching Columns first triggers the
		/// outer type's static initializer, so the definition exists by then. The column class must
		/// agree with the DataType in initTableDef: IntegerColumn for Integer, DateTimeColumn for
		/// DateTime, CharColumn for Char and VarcharColumn for Varchar.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn ROIREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("roirequestnum", _tableDef);
			public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public readonly static IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
			public readonly static IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
			public readonly static IntegerColumn CLERKUSERNUM = DatabaseColumn.Create<IntegerColumn>("clerkusernum", _tableDef);
			public readonly static DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>("dateadded", _tableDef);
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public readonly static IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			public readonly static IntegerColumn PRINTITEMNUM = DatabaseColumn.Create<IntegerColumn>("printitemnum", _tableDef);
			/// <summary>
			/// printitemname uses CharColumn to match its Char(255) definition, while excludedpages
			/// below uses VarcharColumn.
			/// </summary>
			public readonly static CharColumn PRINTITEMNAME = DatabaseColumn.Create<CharColumn>("printitemname", _tableDef);
			public readonly static IntegerColumn ROIQUANTITY = DatabaseColumn.Create<IntegerColumn>("roiquantity", _tableDef);
			public readonly static IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public readonly static IntegerColumn MANUALLYENTERED = DatabaseColumn.Create<IntegerColumn>("manuallyentered", _tableDef);
			public readonly static IntegerColumn PAGECOUNT = DatabaseColumn.Create<IntegerColumn>("pagecount", _tableDef);
			public readonly static VarcharColumn EXCLUDEDPAGES = DatabaseColumn.Create<VarcharColumn>("excludedpages", _tableDef);
			public readonly static IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
			public readonly static IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>("mrnum", _tableDef);
			/// <summary>
			/// All holds the seventeen columns in the same order as colDefs 0 to 16 and the map
			/// action.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ROIREQUESTNUM, ITEMNUM, DOCREVNUM, FILETYPENUM, CLERKUSERNUM, DATEADDED, FLAGS, CHTNUM, PRINTITEMNUM, PRINTITEMNAME, ROIQUANTITY, SEQNUM, MANUALLYENTERED, PAGECOUNT, EXCLUDEDPAGES, MPINUM, MRNUM});
		}
		
		/// <summary>
		/// Each constant repeats the literal used in Columns, the setters and initTableDef, so
		/// renaming a column means changing all four places.
		/// </summary>
		public static class ColumnNames
		{
			public const string ROIREQUESTNUM = "roirequestnum";
			public const string ITEMNUM = "itemnum";
			public const string DOCREVNUM = "docrevnum";
			public const string FILETYPENUM = "filetypenum";
			public const string CLERKUSERNUM = "clerkusernum";
			public const string DATEADDED = "dateadded";
			public const string FLAGS = "flags";
			public const string CHTNUM = "chtnum";
			public const string PRINTITEMNUM = "printitemnum";
			public const string PRINTITEMNAME = "printitemname";
			public const string ROIQUANTITY = "roiquantity";
			public const string SEQNUM = "seqnum";
			public const string MANUALLYENTERED = "manuallyentered";
			public const string PAGECOUNT = "pagecount";
			public const string EXCLUDEDPAGES = "excludedpages";
			public const string MPINUM = "mpinum";
			public const string MRNUM = "mrnum";
		}

		/// <summary>
		/// Returns the one static definition, so every instance reports the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		#region DataObject properties.
				
		public Int64 roirequestnum
		{
			get
			{
				return _roirequestnum;
			}
			set
			{
				// Each setter passes the property's own name as the column name; for example,
				// roirequestnum writes _roirequestnum under "roirequestnum".
				setFieldIfDifferent<Int64>(ref  _roirequestnum, value, "roirequestnum");
			}
		}
		
		public Int64 itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _itemnum, value, "itemnum");
			}
		}
		
		public Int64 docrevnum
		{
			get
			{
				return _docrevnum;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _docrevnum, value, "docrevnum");
			}
		}
		
		public Int64 filetypenum
		{
			get
			{
				return _filetypenum;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _filetypenum, value, "filetypenum");
			}
		}
		
		public Int64 clerkusernum
		{
			get
			{
				return _clerkusernum;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _clerkusernum, value, "clerkusernum");
			}
		}
		
		/// <summary>
		/// dateadded is the only DateTime field; until it is set or mapped, it holds the
		/// Common.Default date rather than DateTime.MinValue.
		/// </summary>
		public DateTime dateadded
		{
			get
			{
				return _dateadded;
			}
			set
			{
				setFieldIfDifferent<DateTime>(ref  _dateadded, value, "dateadded");
			}
		}
		
		/// <summary>
		/// flags is stored as a whole Int64; this class defines no named bits for it.
		/// </summary>
		public Int64 flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _flags, value, "flags");
			}
		}
		
		public Int64 chtnum
		{
			get
			{
				return _chtnum;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _chtnum, value, "chtnum");
			}
		}
		
		public Int64 printitemnum
		{
			get
			{
				return _printitemnum;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _printitemnum, value, "printitemnum");
			}
		}
		
		public String printitemname
		{
			get
			{
				return _printitemname;
			}
			set
			{
				// Like the Int64 setters, the string setters pass the value to setFieldIfDifferent
				// unchanged; the Char(255) size appears only in initTableDef.
				setFieldIfDifferent<String>(ref  _printitemname, value, "printitemname");
			}
		}
		
		public Int64 roiquantity
		{
			get
			{
				return _roiquantity;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _roiquantity, value, "roiquantity");
			}
		}
		
		public Int64 seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _seqnum, value, "seqnum");
			}
		}
		
		/// <summary>
		/// manuallyentered is an Int64 column, not a bool, and this class gives no meaning to
		/// particular values.
		/// </summary>
		public Int64 manuallyentered
		{
			get
			{
				return _manuallyentered;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _manuallyentered, value, "manuallyentered");
			}
		}
		
		/// <summary>
		/// pagecount is stored independently of excludedpages; nothing in this class relates the
		/// two.
		/// </summary>
		public Int64 pagecount
		{
			get
			{
				return _pagecount;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _pagecount, value, "pagecount");
			}
		}
		
		/// <summary>
		/// excludedpages is held as one string, declared Varchar with size 64000 in initTableDef;
		/// this class does not parse it.
		/// </summary>
		public String excludedpages
		{
			get
			{
				return _excludedpages;
			}
			set
			{
				setFieldIfDifferent<String>(ref  _excludedpages, value, "excludedpages");
			}
		}
		
		/// <summary>
		/// mpinum and mrnum are the last two columns: indexes 15 and 16 in initTableDef and last in
		/// Columns.All.
		/// </summary>
		public Int64 mpinum
		{
			get
			{
				return _mpinum;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _mpinum, value, "mpinum");
			}
		}
		
		public Int64 mrnum
		{
			get
			{
				return _mrnum;
			}
			set
			{
				setFieldIfDifferent<Int64>(ref  _mrnum, value, "mrnum");
			}
		}
		
		#endregion
		
		//        ##################  Generated Code - Do not modify - Do not place custom code below ################
		#region STATIC PRIVATE
		
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Built on first read from the CLR type name, which matches the "roirequestitems"
                // literal in initTableDef. Two threads reading at once may both compute it, and
                // both get the same string.
                if (_tableName == null)
                { 
                    _tableName = typeof(roirequestitems).Name;
                }
                return _tableName;
            }
        }

		#endregion

		#region Instance PRIVATE

		private Int64 _roirequestnum;
		private Int64 _itemnum;
		private Int64 _docrevnum;
		private Int64 _filetypenum;
		private Int64 _clerkusernum;
		/// <summary>
		/// The Int64 fields start at 0, but the DateTime and both String fields start from
		/// Common.Default constants instead of the language defaults (DateTime.MinValue and null).
		/// </summary>
		private DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;
		private Int64 _flags;
		private Int64 _chtnum;
		private Int64 _printitemnum;
		private String _printitemname = Common.Default.ONBASE_DEFAULT_STRING;
		private Int64 _roiquantity;
		private Int64 _seqnum;
		private Int64 _manuallyentered;
		private Int64 _pagecount;
		private String _excludedpages = Common.Default.ONBASE_DEFAULT_STRING;
		private Int64 _mpinum;
		private Int64 _mrnum;
		#endregion
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
		    // Registers the map action once; each MapColumn call receives the field by ref, so the
		    // mapper reads and writes this instance's own field. The order follows Columns.All.
		    builder.SetMapAction(((objectMapper) => {
						objectMapper.MapColumn(ref _roirequestnum, Columns.ROIREQUESTNUM);
						objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
						objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
						objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
						objectMapper.MapColumn(ref _clerkusernum, Columns.CLERKUSERNUM);
						objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
						objectMapper.MapColumn(ref _flags, Columns.FLAGS);
						objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
						objectMapper.MapColumn(ref _printitemnum, Columns.PRINTITEMNUM);
						objectMapper.MapColumn(ref _printitemname, Columns.PRINTITEMNAME);
						objectMapper.MapColumn(ref _roiquantity, Columns.ROIQUANTITY);
						objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
						objectMapper.MapColumn(ref _manuallyentered, Columns.MANUALLYENTERED);
						objectMapper.MapColumn(ref _pagecount, Columns.PAGECOUNT);
						objectMapper.MapColumn(ref _excludedpages, Columns.EXCLUDEDPAGES);
						objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
						objectMapper.MapColumn(ref _mrnum, Columns.MRNUM);

				}));
		}
				
				
		#region Max Key Support
		/// <summary>
		/// The override has an empty body, so calling it does nothing for this table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
				
		public override bool UseNonStandardKeyGeneration
		{
			get 
			{
				return false;
			}
		}
		#endregion
		internal static TableDefinition initTableDef()
		{
			// Seventeen definitions, one per field; each Property value spells the private backing
			// field's name exactly, including the leading underscore.
			ColumnDefinition[] colDefs = new ColumnDefinition[17];
			colDefs[0] = new ColumnDefinition("roirequestnum", DataType.Integer);
			colDefs[0].Property = "_roirequestnum";
			// roirequestnum, like every other column here, has IsPrimary false, so this definition
			// has no primary key.
			colDefs[0].IsPrimary = false;
			colDefs[0].IsIdentity = false;
			colDefs[0].MaxNumKey = 0;
			colDefs[1] = new ColumnDefinition("itemnum", DataType.Integer);
			colDefs[1].Property = "_itemnum";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			colDefs[2] = new ColumnDefinition("docrevnum", DataType.Integer);
			colDefs[2].Property = "_docrevnum";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
			colDefs[3] = new ColumnDefinition("filetypenum", DataType.Integer);
			colDefs[3].Property = "_filetypenum";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
			colDefs[4] = new ColumnDefinition("clerkusernum", DataType.Integer);
			colDefs[4].Property = "_clerkusernum";
			colDefs[4].IsPrimary = false;
			colDefs[4].IsIdentity = false;
			colDefs[4].MaxNumKey = 0;
			colDefs[5] = new ColumnDefinition("dateadded", DataType.DateTime);
			colDefs[5].Property = "_dateadded";
			colDefs[5].IsPrimary = false;
			colDefs[5].IsIdentity = false;
			colDefs[5].MaxNumKey = 0;
			colDefs[6] = new ColumnDefinition("flags", DataType.Integer);
			colDefs[6].Property = "_flags";
			colDefs[6].IsPrimary = false;
			colDefs[6].IsIdentity = false;
			colDefs[6].MaxNumKey = 0;
			colDefs[7] = new ColumnDefinition("chtnum", DataType.Integer);
			colDefs[7].Property = "_chtnum";
			colDefs[7].IsPrimary = false;
			colDefs[7].IsIdentity = false;
			colDefs[7].MaxNumKey = 0;
			colDefs[8] = new ColumnDefinition("printitemnum", DataType.Integer);
			colDefs[8].Property = "_printitemnum";
			colDefs[8].IsPrimary = false;
			colDefs[8].IsIdentity = false;
			colDefs[8].MaxNumKey = 0;
			// The size is the third constructor argument; only this column and excludedpages pass
			// one, and the Integer and DateTime columns take none.
			colDefs[9] = new ColumnDefinition("printitemname", DataType.Char, 255);
			colDefs[9].Property = "_printitemname";
			colDefs[9].IsPrimary = false;
			colDefs[9].IsIdentity = false;
			colDefs[9].MaxNumKey = 0;
			colDefs[10] = new ColumnDefinition("roiquantity", DataType.Integer);
			colDefs[10].Property = "_roiquantity";
			colDefs[10].IsPrimary = false;
			colDefs[10].IsIdentity = false;
			colDefs[10].MaxNumKey = 0;
			colDefs[11] = new ColumnDefinition("seqnum", DataType.Integer);
			colDefs[11].Property = "_seqnum";
			colDefs[11].IsPrimary = false;
			colDefs[11].IsIdentity = false;
			colDefs[11].MaxNumKey = 0;
			colDefs[12] = new ColumnDefinition("manuallyentered", DataType.Integer);
			colDefs[12].Property = "_manuallyentered";
			colDefs[12].IsPrimary = false;
			colDefs[12].IsIdentity = false;
			colDefs[12].MaxNumKey = 0;
			colDefs[13] = new ColumnDefinition("pagecount", DataType.Integer);
			colDefs[13].Property = "_pagecount";
			colDefs[13].IsPrimary = false;
			colDefs[13].IsIdentity = false;
			colDefs[13].MaxNumKey = 0;
			colDefs[14] = new ColumnDefinition("excludedpages", DataType.Varchar, 64000);
			colDefs[14].Property = "_excludedpages";
			colDefs[14].IsPrimary = false;
			colDefs[14].IsIdentity = false;
			colDefs[14].MaxNumKey = 0;
			colDefs[15] = new ColumnDefinition("mpinum", DataType.Integer);
			colDefs[15].Property = "_mpinum";
			colDefs[15].IsPrimary = false;
			colDefs[15].IsIdentity = false;
			colDefs[15].MaxNumKey = 0;
			colDefs[16] = new ColumnDefinition("mrnum", DataType.Integer);
			colDefs[16].Property = "_mrnum";
			colDefs[16].IsPrimary = false;
			colDefs[16].IsIdentity = false;
			colDefs[16].MaxNumKey = 0;
			IndexDefinition[] indexDefs = new IndexDefinition[1];
			// The single index, roirequestitems1, covers only colDefs[0], roirequestnum, so
			// lookups on itemnum or other columns have no index defined here.
			indexDefs[0] = new IndexDefinition("roirequestitems1",new ColumnDefinition[]{colDefs[0]},DbSpace.Data);
			return new TableDefinition ("roirequestitems",colDefs,indexDefs,DbSpace.Data,typeof(roirequestitems),"dranerel");
		}

		/// <summary>
		/// Calls only the base constructor; the field defaults come from the initializers above.
		/// </summary>
		public roirequestitems() : base()
		{
			
		}
	}
}
#pragma warning restore
