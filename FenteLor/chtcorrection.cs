/*
 * Maps one row of the chtcorrection table, twelve long columns and two DateTime columns keyed by
 * chtcorrectionnum, onto a serializable data object. initTableDef builds the schema once and
 * shares it through _tableDef with GetTableDefinition and the nested Columns class, and
 * InitializeColumns binds those column objects by reference to the backing fields. Property
 * setters pass writes to setFieldIfDifferent with the column name, and SetMaxnumKey assigns the
 * primary key from KeyGenerator only while it is 0. Column order is the same in the mapping
 * action, columnDefinitions, Columns.All and ColumnNames, and the index definitions select columns
 * by position in that order.
 */
#region using statements

using System;


using Meldanix.Data;

#endregion using statements

namespace FenteLor
{
	// Summary description for chtcorrection.
	[Serializable]
	public sealed class chtcorrection : Meldanix.Data.DataObject
	{

		/// <summary>
		/// This single definition is shared by all instances and is assigned during static
		/// initialization, before any instance or Columns field can read it.
		/// </summary>
		[NonSerialized] // Because this is static, we do not want it serialized. 
		private static TableDefinition _tableDef = initTableDef();

		#region class constructor 

		/// <summary>
		/// Returns the shared static definition, so every instance reports the same fourteen
		/// columns and three indexes.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		#endregion


		#region field declarations 

		/// <summary>
		/// A value of 0 means no key has been assigned yet, and SetMaxnumKey relies on that.
		/// </summary>
		private long _chtcorrectionnum;
		private long _chtnum;
		private long _itemnum;
		private long _itemtypenum;
		private long _usercreated;
		private long _userassigned;
		private long _status;
		private long _requesttype;
		private long _flags;
		private long _primaryphysnum;
		private long _secondaryphysnum;
		private long _newitemtypenum;
		/// <summary>
		/// Filled lazily by the TableName getter on its first call.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// New objects start with both dates set to FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME
		/// rather than default(DateTime), so a date that no caller sets still holds that value.
		/// </summary>
		private DateTime _datecreated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _datecompleted = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		#endregion


		#region properties 

		// Primary Key PROPERTY
		public long chtcorrectionnum 
		{ 
			get { return _chtcorrectionnum; }
			// This name string matches the column name in initTableDef, Columns and ColumnNames.
			// They are separate literals, so a rename has to change each of them.
			set { setFieldIfDifferent(ref _chtcorrectionnum, value, "chtcorrectionnum"); }
		}

		// Not Null PROPERTY
		public long chtnum 
		{ 
			get { return _chtnum; }
			set { setFieldIfDifferent(ref _chtnum, value, "chtnum"); }
		}

		// Not Null PROPERTY
		public long itemnum 
		{ 
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}

		// Not Null PROPERTY
		public long itemtypenum 
		{ 
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}

		// Not Null PROPERTY
		public DateTime datecreated 
		{ 
			get { return _datecreated; }
			// The DateTime setter makes the same setFieldIfDifferent call as the long properties,
			// passing the DateTime field by reference.
			set { setFieldIfDifferent(ref _datecreated, value, "datecreated"); }
		}

		// Not Null PROPERTY
		public long usercreated 
		{ 
			get { return _usercreated; }
			set { setFieldIfDifferent(ref _usercreated, value, "usercreated"); }
		}

		// Not Null PROPERTY
		public DateTime datecompleted 
		{ 
			get { return _datecompleted; }
			set { setFieldIfDifferent(ref _datecompleted, value, "datecompleted"); }
		}

		// Not Null PROPERTY
		public long userassigned 
		{ 
			get { return _userassigned; }
			set { setFieldIfDifferent(ref _userassigned, value, "userassigned"); }
		}

		// Not Null PROPERTY
		public long status 
		{ 
			get { return _status; }
			set { setFieldIfDifferent(ref _status, value, "status"); }
		}

		// Not Null PROPERTY
		public long requesttype 
		{ 
			get { return _requesttype; }
			set { setFieldIfDifferent(ref _requesttype, value, "requesttype"); }
		}

		// Not Null PROPERTY
		public long flags 
		{ 
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		// Not Null PROPERTY
		public long primaryphysnum 
		{ 
			get { return _primaryphysnum; }
			set { setFieldIfDifferent(ref _primaryphysnum, value, "primaryphysnum"); }
		}

		// Not Null PROPERTY
		public long secondaryphysnum 
		{ 
			get { return _secondaryphysnum; }
			set { setFieldIfDifferent(ref _secondaryphysnum, value, "secondaryphysnum"); }
		}

		// Not Null PROPERTY
		public long newitemtypenum 
		{ 
			get { return _newitemtypenum; }
			set { setFieldIfDifferent(ref _newitemtypenum, value, "newitemtypenum"); }
		}
		// property for TableName constant on chtcorrection.

		/// <summary>
		/// Maps to the SQL table named 'chtcorrection'
		/// </summary>
		public static string TableName
		{
			get
			{
				// On the first call this stores typeof(chtcorrection).Name, which equals the
				// "chtcorrection" passed to initTableDef. Concurrent first calls may each assign,
				// but they write the same string.
				if (_tableName == null)
				{
					// This table name has no special characters that would need to be escaped.
					_tableName = typeof(chtcorrection).Name;
				}
				return _tableName;
			}
		}

		#endregion properties


		#region enterAndLeaveMethods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// There are fourteen MapColumn calls, one per column, in columnDefinitions order. A
			// field left out here is not bound to its column, and the two DateTime fields bind to
			// DateTimeColumn entries rather than IntegerColumn ones.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _chtcorrectionnum, Columns.CHTCORRECTIONNUM);
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
				objectMapper.MapColumn(ref _usercreated, Columns.USERCREATED);
				objectMapper.MapColumn(ref _datecompleted, Columns.DATECOMPLETED);
				objectMapper.MapColumn(ref _userassigned, Columns.USERASSIGNED);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _requesttype, Columns.REQUESTTYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _primaryphysnum, Columns.PRIMARYPHYSNUM);
				objectMapper.MapColumn(ref _secondaryphysnum, Columns.SECONDARYPHYSNUM);
				objectMapper.MapColumn(ref _newitemtypenum, Columns.NEWITEMTYPENUM);
			});
		}


		#region NotNullColumns

		#endregion NotNullColumns
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a key of 0 is replaced. A caller that sets chtcorrectionnum to a nonzero value
			// beforehand keeps that value, and later calls keep the key generated by the first
			// call.
			if (chtcorrectionnum == 0)
			{
                chtcorrectionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChtCorrectionNum);
			}

		}


		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// This is fixed at false for every instance of this class.
				return false;
			}
		}

		#endregion enterAndLeaveMethods
		
		#region initTableDef

		internal static TableDefinition initTableDef()
		{
			// The index definitions below select columns by position, counting chtcorrectionnum as
			// 0: [0] is chtcorrectionnum, [1] is chtnum and [8] is status. Inserting a column
			// before status moves [8] onto a different column. Only the key has a nonzero
			// MaxNumKey, and datecreated and datecompleted are the only DataType.DateTime columns.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[]
			{
				new ColumnDefinition("chtcorrectionnum", DataType.Long) { Property = "_chtcorrectionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 586},
				new ColumnDefinition("chtnum", DataType.Long) { Property = "_chtnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("itemnum", DataType.Long) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("itemtypenum", DataType.Long) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("datecreated", DataType.DateTime) { Property = "_datecreated", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("usercreated", DataType.Long) { Property = "_usercreated", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("datecompleted", DataType.DateTime) { Property = "_datecompleted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("userassigned", DataType.Long) { Property = "_userassigned", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("status", DataType.Long) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("requesttype", DataType.Long) { Property = "_requesttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("flags", DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("primaryphysnum", DataType.Long) { Property = "_primaryphysnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("secondaryphysnum", DataType.Long) { Property = "_secondaryphysnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("newitemtypenum", DataType.Long) { Property = "_newitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};

			// index definitions
			IndexDefinition[] indexDefinitions = new IndexDefinition[]
			{
				new IndexDefinition("chtcorrection1", new[] { columnDefinitions[0] }, DbSpace.Default) { IsUnique = true }, // chtcorrectionnum
				new IndexDefinition("chtcorrection2", new[] { columnDefinitions[1] }, DbSpace.Default), // chtnum
				new IndexDefinition("chtcorrection3", new[] { columnDefinitions[8] }, DbSpace.Default) // status
			};

			// Unlike the two rule tables, this table and its indexes go in DbSpace.Default, not
			// DbSpace.SchemaData.
			// Only chtcorrection1 is declared unique. Lookups by chtnum or status may match many
			// rows.
			return new TableDefinition("chtcorrection", columnDefinitions, indexDefinitions,
				DbSpace.Default, typeof (chtcorrection), "dranerel");
		}

		#endregion

		#region Columns Class
		/// <summary>
		/// These fields read _tableDef, and reading a static field of the outer class runs its
		/// static initialization first, so the definition is already built when they are set.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn CHTCORRECTIONNUM = DatabaseColumn.Create<IntegerColumn>("chtcorrectionnum", _tableDef);
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			/// <summary>
			/// The two date columns use DateTimeColumn, which matches their DataType.DateTime
			/// definitions and the DateTime fields that InitializeColumns binds to them.
			/// </summary>
			public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
			public static readonly IntegerColumn USERCREATED = DatabaseColumn.Create<IntegerColumn>("usercreated", _tableDef);
			public static readonly DateTimeColumn DATECOMPLETED = DatabaseColumn.Create<DateTimeColumn>("datecompleted", _tableDef);
			public static readonly IntegerColumn USERASSIGNED = DatabaseColumn.Create<IntegerColumn>("userassigned", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly IntegerColumn REQUESTTYPE = DatabaseColumn.Create<IntegerColumn>("requesttype", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn PRIMARYPHYSNUM = DatabaseColumn.Create<IntegerColumn>("primaryphysnum", _tableDef);
			public static readonly IntegerColumn SECONDARYPHYSNUM = DatabaseColumn.Create<IntegerColumn>("secondaryphysnum", _tableDef);
			public static readonly IntegerColumn NEWITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("newitemtypenum", _tableDef);
			/// <summary>
			/// All lists the fourteen columns in columnDefinitions order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CHTCORRECTIONNUM, CHTNUM, ITEMNUM, ITEMTYPENUM, DATECREATED, USERCREATED, DATECOMPLETED, USERASSIGNED, STATUS, REQUESTTYPE, FLAGS, PRIMARYPHYSNUM, SECONDARYPHYSNUM, NEWITEMTYPENUM });
		}
		#endregion ColumnsClass

		#region ColumnNames Class
		public static class ColumnNames
		{
			/// <summary>
			/// These are const strings, which are copied into calling code at compile time, so a
			/// change here only reaches code that is recompiled.
			/// </summary>
			public const string CHTCORRECTIONNUM = "chtcorrectionnum";
			public const string CHTNUM = "chtnum";
			public const string ITEMNUM = "itemnum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string DATECREATED = "datecreated";
			public const string USERCREATED = "usercreated";
			public const string DATECOMPLETED = "datecompleted";
			public const string USERASSIGNED = "userassigned";
			public const string STATUS = "status";
			public const string REQUESTTYPE = "requesttype";
			public const string FLAGS = "flags";
			public const string PRIMARYPHYSNUM = "primaryphysnum";
			public const string SECONDARYPHYSNUM = "secondaryphysnum";
			public const string NEWITEMTYPENUM = "newitemtypenum";
		}
		#endregion ColumnNamesClass
	}
}
