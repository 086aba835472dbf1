/*
 * Maps one row of the wkstationgrp table to a serializable DataObject: a workstation group with a
 * name, a description, flags, a cache number and three executable-update settings. initTableDef
 * describes all eight columns once, at type initialization. That shared definition backs
 * GetTableDefinition, the typed Columns handles and the Columns.All list. Public setters pass
 * changes through setFieldIfDifferent with the column name, while InitializeColumns binds the
 * backing fields by ref so the mapper reaches them directly. SetMaxnumKey assigns a generated
 * wkstationgrpnum only when the key is still zero and leaves any existing key in place.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Workstation Group Import Export Table Entity
	/// </summary>
	[Serializable]
	public sealed class wkstationgrp : DataObject
	{
		/// <summary>
		/// Returns the TableDefinition object that describes the database table into which this class is mapped.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the shared static definition, not a per-instance copy.
			return _tableDef;
		}
		#region Data Fields
		long _wkstationgrpnum;
		public long wkstationgrpnum
		{
			get
			{
				return _wkstationgrpnum;
			}
			set
			{
				// The column-name literal here also appears in ColumnNames, in Columns and in
				// initTableDef; these copies are kept in step by hand.
				setFieldIfDifferent(ref _wkstationgrpnum, value, "wkstationgrpnum");
			}
		}
		/// <summary>
		/// Both text fields start at Common.Default.ONBASE_DEFAULT_STRING; the long fields start at
		/// 0.
		/// </summary>
		string _wkstationgrpname = Common.Default.ONBASE_DEFAULT_STRING;
		public string wkstationgrpname
		{
			get
			{
				return _wkstationgrpname;
			}
			set
			{
				setFieldIfDifferent(ref _wkstationgrpname, value, "wkstationgrpname");
			}
		}
		string _wkstationgrpdesc = Common.Default.ONBASE_DEFAULT_STRING;
		public string wkstationgrpdesc
		{
			get
			{
				return _wkstationgrpdesc;
			}
			set
			{
				setFieldIfDifferent(ref _wkstationgrpdesc, value, "wkstationgrpdesc");
			}
		}
		long _wkstationflags;
		public long wkstationflags
		{
			get
			{
				return _wkstationflags;
			}
			set
			{
				setFieldIfDifferent(ref _wkstationflags, value, "wkstationflags");
			}
		}
		/// <summary>
		/// cachenum is a plain integer column. No index or link to another table is declared for it
		/// in this definition.
		/// </summary>
		long _cachenum;
		public long cachenum
		{
			get
			{
				return _cachenum;
			}
			set
			{
				setFieldIfDifferent(ref _cachenum, value, "cachenum");
			}
		}
		/// <summary>
		/// exeupdate, exeupdatepath and exeupdateflags are separate columns; nothing in this class
		/// checks that they agree with each other.
		/// </summary>
		long _exeupdate;
		public long exeupdate
		{
			get
			{
				return _exeupdate;
			}
			set
			{
				setFieldIfDifferent(ref _exeupdate, value, "exeupdate");
			}
		}
		string _exeupdatepath = Common.Default.ONBASE_DEFAULT_STRING;
		public string exeupdatepath
		{
			get
			{
				return _exeupdatepath;
			}
			set
			{
				setFieldIfDifferent(ref _exeupdatepath, value, "exeupdatepath");
			}
		}
		long _exeupdateflags;
		public long exeupdateflags
		{
			get
			{
				return _exeupdateflags;
			}
			set
			{
				setFieldIfDifferent(ref _exeupdateflags, value, "exeupdateflags");
			}
		}
		#endregion

		/// <summary>
		/// Static field initializers run in textual order, so _tableDef is ready before _tableName.
		/// The nested Columns class triggers this initializer before creating its handles.
		/// </summary>
		[NonSerialized]
		internal static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn WKSTATIONGRPNUM = DatabaseColumn.Create<IntegerColumn>("wkstationgrpnum", _tableDef);
			public static readonly CharColumn WKSTATIONGRPNAME = DatabaseColumn.Create<CharColumn>("wkstationgrpname", _tableDef);
			public static readonly CharColumn WKSTATIONGRPDESC = DatabaseColumn.Create<CharColumn>("wkstationgrpdesc", _tableDef);
			public static readonly IntegerColumn WKSTATIONFLAGS = DatabaseColumn.Create<IntegerColumn>("wkstationflags", _tableDef);
			public static readonly IntegerColumn CACHENUM = DatabaseColumn.Create<IntegerColumn>("cachenum", _tableDef);
			public static readonly IntegerColumn EXEUPDATE = DatabaseColumn.Create<IntegerColumn>("exeupdate", _tableDef);
			public static readonly CharColumn EXEUPDATEPATH = DatabaseColumn.Create<CharColumn>("exeupdatepath", _tableDef);
			public static readonly IntegerColumn EXEUPDATEFLAGS = DatabaseColumn.Create<IntegerColumn>("exeupdateflags", _tableDef);

			/// <summary>
			/// The order here matches columnDefArray in initTableDef, with eight entries in both.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WKSTATIONGRPNUM, WKSTATIONGRPNAME, WKSTATIONGRPDESC, WKSTATIONFLAGS, CACHENUM, EXEUPDATE, EXEUPDATEPATH, EXEUPDATEFLAGS });
		}

		public static class ColumnNames
		{
			public const string WKSTATIONGRPNUM = "wkstationgrpnum";
			public const string WKSTATIONGRPNAME = "wkstationgrpname";
			public const string WKSTATIONGRPDESC = "wkstationgrpdesc";
			public const string WKSTATIONFLAGS = "wkstationflags";
			public const string CACHENUM = "cachenum";
			public const string EXEUPDATE = "exeupdate";
			public const string EXEUPDATEPATH = "exeupdatepath";
			public const string EXEUPDATEFLAGS = "exeupdateflags";
		}

		static string _tableName = default(string);

		public static string TableName
		{
			get
			{
				// The null check makes the first read assign "wkstationgrp", the class name, which
				// is also the literal passed to TableDefinition.
				if ((_tableName) == null)
					_tableName = typeof(wkstationgrp).Name;

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each MapColumn pairs a backing field, passed by ref, with its typed handle from
			// Columns, so the mapper can read or write the field without going through the
			// property setter.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _wkstationgrpnum, Columns.WKSTATIONGRPNUM);
				objectMapper.MapColumn(ref _wkstationgrpname, Columns.WKSTATIONGRPNAME);
				objectMapper.MapColumn(ref _wkstationgrpdesc, Columns.WKSTATIONGRPDESC);
				objectMapper.MapColumn(ref _wkstationflags, Columns.WKSTATIONFLAGS);
				objectMapper.MapColumn(ref _cachenum, Columns.CACHENUM);
				objectMapper.MapColumn(ref _exeupdate, Columns.EXEUPDATE);
				objectMapper.MapColumn(ref _exeupdatepath, Columns.EXEUPDATEPATH);
				objectMapper.MapColumn(ref _exeupdateflags, Columns.EXEUPDATEFLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A new group with wkstationgrpnum 0 receives a key from KeyGenerator under
			// LegacyKeys.WkstationGrpNum. A group already numbered 7 keeps 7, and no generator
			// call is made.
			if (wkstationgrpnum == 0)
			{
				wkstationgrpnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WkstationGrpNum);
			}
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition wkstationgrpnumColumn = new ColumnDefinition("wkstationgrpnum", DataType.INTEGER);
			wkstationgrpnumColumn.Property = "_wkstationgrpnum";
			wkstationgrpnumColumn.IsPrimary = true;
			wkstationgrpnumColumn.IsIdentity = false;
			// Only the key column has a nonzero MaxNumKey; all seven other columns set 0.
			wkstationgrpnumColumn.MaxNumKey = 74;
			// Text widths are 50 for the name, 250 for the description and 255 for exeupdatepath.
			// The integer columns take no length argument.
			ColumnDefinition wkstationgrpnameColumn = new ColumnDefinition("wkstationgrpname", DataType.CHAR, 50L);
			wkstationgrpnameColumn.Property = "_wkstationgrpname";
			wkstationgrpnameColumn.IsPrimary = false;
			wkstationgrpnameColumn.IsIdentity = false;
			wkstationgrpnameColumn.MaxNumKey = 0;
			ColumnDefinition wkstationgrpdescColumn = new ColumnDefinition("wkstationgrpdesc", DataType.CHAR, 250L);
			wkstationgrpdescColumn.Property = "_wkstationgrpdesc";
			wkstationgrpdescColumn.IsPrimary = false;
			wkstationgrpdescColumn.IsIdentity = false;
			wkstationgrpdescColumn.MaxNumKey = 0;
			ColumnDefinition wkstationflagsColumn = new ColumnDefinition("wkstationflags", DataType.INTEGER);
			wkstationflagsColumn.Property = "_wkstationflags";
			wkstationflagsColumn.IsPrimary = false;
			wkstationflagsColumn.IsIdentity = false;
			wkstationflagsColumn.MaxNumKey = 0;
			ColumnDefinition cachenumColumn = new ColumnDefinition("cachenum", DataType.INTEGER);
			cachenumColumn.Property = "_cachenum";
			cachenumColumn.IsPrimary = false;
			cachenumColumn.IsIdentity = false;
			cachenumColumn.MaxNumKey = 0;
			ColumnDefinition exeupdateColumn = new ColumnDefinition("exeupdate", DataType.INTEGER);
			exeupdateColumn.Property = "_exeupdate";
			exeupdateColumn.IsPrimary = false;
			exeupdateColumn.IsIdentity = false;
			exeupdateColumn.MaxNumKey = 0;
			ColumnDefinition exeupdatepathColumn = new ColumnDefinition("exeupdatepath", DataType.CHAR, 255L);
			exeupdatepathColumn.Property = "_exeupdatepath";
			exeupdatepathColumn.IsPrimary = false;
			exeupdatepathColumn.IsIdentity = false;
			exeupdatepathColumn.MaxNumKey = 0;
			ColumnDefinition exeupdateflagsColumn = new ColumnDefinition("exeupdateflags", DataType.INTEGER);
			exeupdateflagsColumn.Property = "_exeupdateflags";
			exeupdateflagsColumn.IsPrimary = false;
			exeupdateflagsColumn.IsIdentity = false;
			exeupdateflagsColumn.MaxNumKey = 0;
			// Same order as Columns.All and as the mapping in InitializeColumns.
			ColumnDefinition[] columnDefArray = new ColumnDefinition[] {
				wkstationgrpnumColumn,
				wkstationgrpnameColumn,
				wkstationgrpdescColumn,
				wkstationflagsColumn,
				cachenumColumn,
				exeupdateColumn,
				exeupdatepathColumn,
				exeupdateflagsColumn};
			var indexDefinitions = new IndexDefinition[1];
			// One unique index on wkstationgrpnum alone, named after the table with the suffix 1.
			indexDefinitions[0] = new IndexDefinition("wkstationgrp1", new ColumnDefinition[] { wkstationgrpnumColumn }, DbSpace.None);
			indexDefinitions[0].IsUnique = true;
			// Passes the table name literal, the column and index arrays, and
			// typeof(wkstationgrp). The same final literal appears in every table definition in
			// this namespace shown here.
			return new TableDefinition("wkstationgrp", columnDefArray, indexDefinitions, DbSpace.None, typeof(wkstationgrp), "dranerel");
		}
	} // wkstationgrp
}
