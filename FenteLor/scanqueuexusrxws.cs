/*
 * Holds one row of the scanqueuexusrxws table: four integer columns and one 50-character machineid
 * column. It follows the same pattern as the neighbouring tables: a static TableDefinition from
 * initTableDef, column handles built on it, setters routed through the base class and a map action
 * that binds fields to columns. Unlike those tables, both this table and its index are placed in
 * DbSpace.System rather than DbSpace.Data. The key spans usernum, scanqueueid and registernum.
 */
using System.IO;
using System;
using System.Xml.Serialization;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Meldanix.ADCU;

namespace FenteLor
{
	[Serializable()]
	public sealed class scanqueuexusrxws : DataObject
	{
		#region Table Schema Information
		#region Table Definition Variables
		private long _usernum;
		/// <summary>
		/// Starts at the shared default string constant from Common.Default rather than null, so a
		/// new instance holds that value in machineid until it is set.
		/// </summary>
		private string _machineid = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Key column
		/// </summary>
		private long _scanqueueid;
		/// <summary>
		/// Key column
		/// </summary>
		private long _registernum;
		/// <summary>
		/// sortorder is an ordinary non-key column; nothing in this class orders rows by it.
		/// </summary>
		private long _sortorder;
		#endregion

		/// <summary>
		/// Returns the table definition to use with this data object instance
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		#region Table Schema
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly CharColumn MACHINEID = DatabaseColumn.Create<CharColumn>("machineid", _tableDef);
			public static readonly IntegerColumn SCANQUEUEID = DatabaseColumn.Create<IntegerColumn>("scanqueueid", _tableDef);
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly IntegerColumn SORTORDER = DatabaseColumn.Create<IntegerColumn>("sortorder", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ USERNUM,MACHINEID,SCANQUEUEID,REGISTERNUM,SORTORDER });
		}
		
		public static class ColumnNames
		{
			public const string USERNUM = "usernum";
			public const string MACHINEID = "machineid";
			public const string SCANQUEUEID = "scanqueueid";
			public const string REGISTERNUM = "registernum";
			public const string SORTORDER = "sortorder";
		}
		#endregion
		
		#region Actual Table Data
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent<long>(ref _usernum, value, nameof(usernum)); }
		}
		
		public string machineid
		{
			get { return _machineid; }
			// The only string property, passed to setFieldIfDifferent with a string type argument.
			// The 50-character size comes from the column definition in initTableDef, not from
			// this setter.
			set { setFieldIfDifferent<string>(ref _machineid, value, nameof(machineid)); }
		}
		
		public long scanqueueid
		{
			get { return _scanqueueid; }
			set { setFieldIfDifferent<long>(ref _scanqueueid, value, nameof(scanqueueid)); }
		}
		
		public long registernum
		{
			get { return _registernum; }
			set { setFieldIfDifferent<long>(ref _registernum, value, nameof(registernum)); }
		}
		
		public long sortorder
		{
			get { return _sortorder; }
			set { setFieldIfDifferent<long>(ref _sortorder, value, nameof(sortorder)); }
		}
		#endregion
		#endregion

		#region Table Attributes
		private static string _tableName = null;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Yields "scanqueuexusrxws", matching the table name literal in initTableDef.
					_tableName = typeof(scanqueuexusrxws).Name;
				}
				return _tableName;
			}
		}
		#endregion

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _machineid, Columns.MACHINEID);
				objectMapper.MapColumn(ref _scanqueueid, Columns.SCANQUEUEID);
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _sortorder, Columns.SORTORDER);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{ }

		#region Table Data Management
		public override bool UseNonStandardKeyGeneration => false;
		
		/// <summary>
		///	Initializes the table definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Three columns are IsPrimary: usernum at position 0, scanqueueid at 2 and registernum
			// at 3. machineid, at position 1, sits between them and is not part of the key; it is
			// declared as DataType.Char with length 50 and is the only column given a size.
			var _cols = new ColumnDefinition[]
			{
					new ColumnDefinition("usernum", DataType.Integer )
					{
						Property = "_usernum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("machineid", DataType.Char, 50 )
					{
						Property = "_machineid",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("scanqueueid", DataType.Integer )
					{
						Property = "_scanqueueid",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("registernum", DataType.Integer )
					{
						Property = "_registernum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0
					}, 
					new ColumnDefinition("sortorder", DataType.Integer )
					{
						Property = "_sortorder",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}
			};

			// scanqueuexusrxws2 is built from positions 0, 2 and 3, so it covers exactly the three
			// key columns and skips machineid. Inserting a column into the array above would shift
			// these positions.
			var _idx = new IndexDefinition [] 
			{
				new IndexDefinition("scanqueuexusrxws2", new ColumnDefinition[] {_cols[0], _cols[2], _cols[3]}, DbSpace.System)
				{
					// This is the only index in these files marked IsUnique, so the combination of
					// usernum, scanqueueid and registernum is declared unique.
					IsUnique = true,
				}
			};

			// The table goes to DbSpace.System, the same space as its index.
			return new TableDefinition("scanqueuexusrxws", _cols, _idx, DbSpace.System, typeof(scanqueuexusrxws), "dranerel");
		}
		
		#endregion

	}
}
