/*
 * Maps the fappsettings table onto a DataObject. Each row pairs a fieldappid and a settingname
 * with a datatype number and three option columns, one integer, one date and one text.
 * initTableDef builds the definition once during static initialization. Columns wraps each name
 * with that definition, and InitializeColumns links each private field to its column by reference.
 * The two string fields and the DateTime field start from the shared values in Common.Default
 * rather than the language defaults. There is no generated key. The only index is composite, on
 * fieldappid and settingname.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;

namespace FenteLor
{
	[Serializable()]
	public sealed class fappsettings : DataObject 
	{

		#region Public Static Members
		public static class Columns
		{
			/// <summary>
			/// Each column object takes its name from ColumnNames and its table from _tableDef.
			/// Reading _tableDef forces the outer class to initialize first.
			/// </summary>
			public static readonly IntegerColumn FIELDAPPID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FIELDAPPID, _tableDef);
			/// <summary>
			/// Settingname and charoption use CharColumn and dateoption uses DateTimeColumn, while
			/// the other columns use IntegerColumn. The type of each column here has to agree with
			/// its DataType in initTableDef.
			/// </summary>
			public static readonly CharColumn SETTINGNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.SETTINGNAME, _tableDef);
			public static readonly IntegerColumn DATATYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DATATYPE, _tableDef);
			public static readonly IntegerColumn INTOPTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INTOPTION, _tableDef);
			public static readonly DateTimeColumn DATEOPTION = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEOPTION, _tableDef);
			public static readonly CharColumn CHAROPTION = DatabaseColumn.Create<CharColumn>(ColumnNames.CHAROPTION, _tableDef);
			/// <summary>
			/// Six columns, in the same order as the definition array and the MapColumn calls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FIELDAPPID,
			SETTINGNAME,
			DATATYPE,
			INTOPTION,
			DATEOPTION,
			CHAROPTION });
		}

		public static class ColumnNames
		{
			public const string FIELDAPPID = "fieldappid";
			public const string SETTINGNAME = "settingname";
			public const string DATATYPE = "datatype";
			public const string INTOPTION = "intoption";
			public const string DATEOPTION = "dateoption";
			public const string CHAROPTION = "charoption";

		}
		#endregion

		#region Private Static Members
		/// <summary>
		/// Built once per type and shared by every instance through GetTableDefinition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName = null;
		#endregion

		#region Private Members
		private long _fieldappid;
		/// <summary>
		/// A new instance starts with the Common.Default values for these three fields, not null or
		/// DateTime.MinValue. Code that checks whether a value is unset should compare against
		/// those defaults.
		/// </summary>
		private string _settingname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _datatype;
		private long _intoption;
		private DateTime _dateoption = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _charoption = Common.Default.ONBASE_DEFAULT_STRING;
		#endregion

		#region Protected Instance Methods
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion

		#region Public Properties

		public long fieldappid
		{
			get { return _fieldappid; }
			set { setFieldIfDifferent(ref _fieldappid, value, "fieldappid"); }
		}

		public string settingname
		{
			get { return _settingname; }
			// String changes, like the long and DateTime ones, go through setFieldIfDifferent,
			// tagged with the column name.
			set { setFieldIfDifferent(ref _settingname, value, "settingname"); }
		}

		public long datatype
		{
			get { return _datatype; }
			set { setFieldIfDifferent(ref _datatype, value, "datatype"); }
		}

		public long intoption
		{
			get { return _intoption; }
			set { setFieldIfDifferent(ref _intoption, value, "intoption"); }
		}

		public DateTime dateoption
		{
			get { return _dateoption; }
			set { setFieldIfDifferent(ref _dateoption, value, "dateoption"); }
		}

		public string charoption
		{
			get { return _charoption; }
			set { setFieldIfDifferent(ref _charoption, value, "charoption"); }
		}

		public static string TableName
		{
			get
			{
				// Filled on first read with the class name, which equals the "fappsettings" table
				// name used in initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof(fappsettings).Name;
				}
				return _tableName;
			}
		}
		#endregion
		#region Constructors
		public fappsettings()
		{
		}
		#endregion
		#region ProtectedVirtualMembers

		/// <summary>
		/// The map action is registered here and runs later. Its ref arguments cover all six
		/// private fields, including the string and DateTime ones.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _fieldappid, Columns.FIELDAPPID);
				objectMapper.MapColumn(ref _settingname, Columns.SETTINGNAME);
				objectMapper.MapColumn(ref _datatype, Columns.DATATYPE);
				objectMapper.MapColumn(ref _intoption, Columns.INTOPTION);
				objectMapper.MapColumn(ref _dateoption, Columns.DATEOPTION);
				objectMapper.MapColumn(ref _charoption, Columns.CHAROPTION);
			});
		}

		/// <summary>
		/// Empty because every column has a MaxNumKey of 0, so there is no key to assign.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion
		#region Internal Static Members
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("fieldappid", DataType.Integer)
				{
					Property = "_fieldappid"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("settingname", DataType.Char, 50)
				{
					Property = "_settingname"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("datatype", DataType.Integer)
				{
					Property = "_datatype"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("intoption", DataType.Integer)
				{
					Property = "_intoption"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("dateoption", DataType.DateTime)
				{
					Property = "_dateoption"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
				,new ColumnDefinition("charoption", DataType.Char, 200)
				{
					Property = "_charoption"
					,IsPrimary = false
					,IsIdentity = false
					,MaxNumKey = 0
				}
			};

			// One composite index over columns[0] and columns[1], fieldappid then settingname, in
			// that order. Both entries are array positions, so reordering the column array changes
			// the index.
			IndexDefinition[] indices = new IndexDefinition[]
			{
				new IndexDefinition("fappsettings1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.TwoKSys)
			};
			return new TableDefinition("fappsettings", columns, indices, DbSpace.TwoKSys, typeof(fappsettings), "dranerel");
		}

		#endregion

	}
}
