/*
 * Maps one row of the rmtemplateresource table onto a DataObject. The row has an integer key
 * templateresnum, a resource body stored as Varchar, a file name of up to 100 characters, two
 * integer columns and a last-modified timestamp. initTableDef builds the static TableDefinition
 * once, including a second unique index over the file name and template type. The Columns class
 * makes typed column objects from that definition, and InitializeColumns registers a lambda that
 * binds each private field by reference. Setters send changes through setFieldIfDifferent with the
 * column name.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <remarks>
	/// generated class for the rmtemplateresource table
	/// </remarks>
	[Serializable]
	public sealed class rmtemplateresource : DataObject
	{

		#region Variable Declarations

		private long _templateresnum;
        /// <summary>
        /// The two strings start at the shared default string constant and lastmodified starts at
        /// the shared default DateTime constant, so a new object begins from these constants
        /// instead of null.
        /// </summary>
        private string _resourcedata = Default.ONBASE_DEFAULT_STRING;
        private string _resourcefilename = Default.ONBASE_DEFAULT_STRING;
		private long _templatetype;
		private long _flags;
        /// <summary>
        /// lastmodified changes only through its setter or the mapper; nothing in this class stamps
        /// the current time.
        /// </summary>
        private DateTime _lastmodified = Default.ONBASE_DEFAULT_DATETIME;

		#endregion

		#region Class Lifecouse

		public rmtemplateresource() {}

		#endregion

		#region DataObject Requirements

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		#endregion

		#region Public Parameters

		public long templateresnum
		{
			get {return _templateresnum;}
			set {setFieldIfDifferent<long>(ref _templateresnum, value, "templateresnum");}
		}
		public string resourcedata
		{
			get {return _resourcedata;}
			set {setFieldIfDifferent<string>(ref _resourcedata, value, "resourcedata");}
		}
		public string resourcefilename
		{
			get {return _resourcefilename;}
			set {setFieldIfDifferent<string>(ref _resourcefilename, value, "resourcefilename");}
		}
		public long templatetype
		{
			get {return _templatetype;}
			set {setFieldIfDifferent<long>(ref _templatetype, value, "templatetype");}
		}
		public long flags
		{
			get {return _flags;}
			set {setFieldIfDifferent<long>(ref _flags, value, "flags");}
		}
		public DateTime lastmodified
		{
			get {return _lastmodified;}
			// The generic argument DateTime matches the DataType.DateTime column definition in
			// initTableDef.
			set {setFieldIfDifferent<DateTime>(ref _lastmodified, value, "lastmodified");}
		}
		#endregion

		#region Public Static Parameters

		static string _tableName;
		
		/// <summary>
		/// Taken from the type name on first read; it equals the table name passed to
		/// TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof(rmtemplateresource).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Public Columns Class

		/// <summary>
		/// The _tableDef reference runs the outer class's static initializer first, so initTableDef
		/// has built the schema before these columns exist.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn TEMPLATERESNUM = DatabaseColumn.Create<IntegerColumn>("templateresnum", _tableDef);
			/// <summary>
			/// RESOURCEDATA is the only VarcharColumn in these classes, matching its
			/// DataType.Varchar definition in initTableDef.
			/// </summary>
			public readonly static VarcharColumn RESOURCEDATA = DatabaseColumn.Create<VarcharColumn>("resourcedata", _tableDef);
			public readonly static CharColumn RESOURCEFILENAME = DatabaseColumn.Create<CharColumn>("resourcefilename", _tableDef);
			public readonly static IntegerColumn TEMPLATETYPE = DatabaseColumn.Create<IntegerColumn>("templatetype", _tableDef);
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public readonly static DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {TEMPLATERESNUM, RESOURCEDATA, RESOURCEFILENAME, TEMPLATETYPE, FLAGS, LASTMODIFIED});
		}

		public static class ColumnNames
		{
			public const string TEMPLATERESNUM = "templateresnum";
			public const string RESOURCEDATA = "resourcedata";
			public const string RESOURCEFILENAME = "resourcefilename";
			public const string TEMPLATETYPE = "templatetype";
			public const string FLAGS = "flags";
			public const string LASTMODIFIED = "lastmodified";
		}

		#endregion

		#region Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The builder keeps this lambda. Each MapColumn receives a reference to a private
			// field, so loaded values go straight into the fields without passing through the
			// setters.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
					objectMapper.MapColumn(ref _templateresnum, Columns.TEMPLATERESNUM);
					objectMapper.MapColumn(ref _resourcedata, Columns.RESOURCEDATA);
					objectMapper.MapColumn(ref _resourcefilename, Columns.RESOURCEFILENAME);
					objectMapper.MapColumn(ref _templatetype, Columns.TEMPLATETYPE);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
			});
		 }

		/// <summary>
		/// Empty. No column is a maxnum key, so templateresnum keeps whatever value the caller
		/// sets.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		 }

		#endregion

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public override bool UseNonStandardKeyGeneration
		{
			get { return true ; }
		}
		/// <summary>
		/// Builds six column definitions whose Property strings name the backing fields.
		/// templateresnum is the only primary key.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colList = new ColumnDefinition[6];
			colList[0] = new ColumnDefinition("templateresnum", DataType.Integer);
			colList[0].Property = "_templateresnum";
			colList[0].IsPrimary = true;
			colList[0].IsIdentity = false;
			colList[0].MaxNumKey = 0; // not a maxnum key
			// The length 2147483647 is Int32.MaxValue, the largest value this int length argument
			// can hold.
			colList[1] = new ColumnDefinition("resourcedata", DataType.Varchar, 2147483647);
			colList[1].Property = "_resourcedata";
			colList[1].IsPrimary = false;
			colList[1].IsIdentity = false;
			colList[1].MaxNumKey = 0; // not a maxnum key
			colList[2] = new ColumnDefinition("resourcefilename", DataType.Char, 100);
			colList[2].Property = "_resourcefilename";
			colList[2].IsPrimary = false;
			colList[2].IsIdentity = false;
			colList[2].MaxNumKey = 0; // not a maxnum key
			colList[3] = new ColumnDefinition("templatetype", DataType.Integer);
			colList[3].Property = "_templatetype";
			colList[3].IsPrimary = false;
			colList[3].IsIdentity = false;
			colList[3].MaxNumKey = 0; // not a maxnum key
			colList[4] = new ColumnDefinition("flags", DataType.Integer);
			colList[4].Property = "_flags";
			colList[4].IsPrimary = false;
			colList[4].IsIdentity = false;
			colList[4].MaxNumKey = 0; // not a maxnum key
			colList[5] = new ColumnDefinition("lastmodified", DataType.DateTime);
			colList[5].Property = "_lastmodified";
			colList[5].IsPrimary = false;
			colList[5].IsIdentity = false;
			colList[5].MaxNumKey = 0; // not a maxnum key
			IndexDefinition[] indexDef = new IndexDefinition[2];
			// Index rmtemplateresource1 declares the key column unique.
			indexDef[0] = new IndexDefinition("rmtemplateresource1", new ColumnDefinition[1] {colList[0]}, DbSpace.Index1);
			indexDef[0].IsUnique = true;
			// Index rmtemplateresource2 declares the pair of resourcefilename and templatetype
			// unique. For example, rows ("a.xml", 1) and ("a.xml", 2) may both exist, but a second
			// ("a.xml", 1) conflicts with the index.
			indexDef[1] = new IndexDefinition("rmtemplateresource2", new ColumnDefinition[2] {colList[2], colList[3]}, DbSpace.Index1);
			indexDef[1].IsUnique = true;
			return new TableDefinition("rmtemplateresource", colList, indexDef, DbSpace.Index1, typeof(rmtemplateresource), "dranerel");
		}
	}
}
