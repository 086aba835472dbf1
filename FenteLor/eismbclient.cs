/*
 * Maps one row of the eismbclient table to an object. Seven private fields hold the column values,
 * and public properties expose them, routing writes through the base class's change tracking. A
 * map action binds each field by reference to its column. One static table definition, built by
 * initTableDef when the type is initialized, supplies the column types, sizes, key settings and
 * two indexes, and both GetTableDefinition and the Columns class read it. SetMaxnumKey fills the
 * primary key eisclientnum from a legacy key counter while it is still zero.
 */
using Meldanix.Data;
using System;

namespace FenteLor 
{
	/// <summary>
	/// Contains all information about the 'eismbclient' table.
	/// </summary>
	[Serializable]
	public sealed class eismbclient : DataObject
	{
		#region Properties
		
		/// <summary>
		/// Starts at 0, which SetMaxnumKey reads as no key assigned yet; this is the primary key
		/// column.
		/// </summary>
		private long _eisclientnum;
		public long eisclientnum
		{
			get { return _eisclientnum; }
			// Setters go through setFieldIfDifferent, which is handed the column name so the base
			// class can track a change by name.
			set { setFieldIfDifferent<long>(ref _eisclientnum, value, "eisclientnum"); }
		}
		
		private long _batchnum;
		public long batchnum
		{
			get { return _batchnum; }
			set { setFieldIfDifferent<long>(ref _batchnum, value, "batchnum"); }
		}
		
		/// <summary>
		/// The date and string fields start at shared defaults from Common.Default rather than the
		/// .NET defaults of DateTime.MinValue and null, while the long fields keep 0.
		/// </summary>
		private System.DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime logdate
		{
			get { return _logdate; }
			set { setFieldIfDifferent<System.DateTime>(ref _logdate, value, "logdate"); }
		}
		
		private string _ipaddress = Common.Default.ONBASE_DEFAULT_STRING;
		public string ipaddress
		{
			get { return _ipaddress; }
			set { setFieldIfDifferent<string>(ref _ipaddress, value, "ipaddress"); }
		}
		
		private string _machinename = Common.Default.ONBASE_DEFAULT_STRING;
		public string machinename
		{
			get { return _machinename; }
			set { setFieldIfDifferent<string>(ref _machinename, value, "machinename"); }
		}
		
		private string _externalclientname = Common.Default.ONBASE_DEFAULT_STRING;
		public string externalclientname
		{
			get { return _externalclientname; }
			set { setFieldIfDifferent<string>(ref _externalclientname, value, "externalclientname"); }
		}
		
		private long _flags;
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}
		
		private static string _tableName;
		public static string TableName
		{
			get
			{
				// The name is taken from the class name and cached on first read, so renaming the
				// class changes this value.
				if (_tableName == null)
					_tableName = typeof(eismbclient).Name;
				return _tableName;
			}
		}
		
		/// <summary>
		/// Every instance returns the same static definition, built once by initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		
		#endregion
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda captures this instance and passes each backing field by ref, so the
			// mapper reads and writes the field itself and does not go through the property
			// setters and their change tracking.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{      objectMapper.MapColumn(ref _eisclientnum, Columns.EISCLIENTNUM);
				 objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				 objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
				 objectMapper.MapColumn(ref _ipaddress, Columns.IPADDRESS);
				 objectMapper.MapColumn(ref _machinename, Columns.MACHINENAME);
				 objectMapper.MapColumn(ref _externalclientname, Columns.EXTERNALCLIENTNAME);
				 objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A zero key means none has been assigned yet, so a new key is drawn only then; a key
			// already set, including one loaded from the table, is kept and never replaced.
			if (eisclientnum == 0) 
			{
				// Assigning through the property rather than the field lets setFieldIfDifferent
				// record the new key as a change to eisclientnum.
				eisclientnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISClientNum);
			}
		}
		
		/// <summary>
		/// Keys for this table come from SetMaxnumKey rather than a nonstandard scheme.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
	
		#region Columns
		
		/// <summary>
		/// Each column object is built from its name and the static _tableDef. Reading _tableDef
		/// from here runs eismbclient's static initializers first if they have not run, so the
		/// definition exists before any column object is made.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn EISCLIENTNUM = DatabaseColumn.Create<IntegerColumn>("eisclientnum", _tableDef);
			public readonly static IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public readonly static DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			public readonly static CharColumn IPADDRESS = DatabaseColumn.Create<CharColumn>("ipaddress", _tableDef);
			public readonly static CharColumn MACHINENAME = DatabaseColumn.Create<CharColumn>("machinename", _tableDef);
			public readonly static CharColumn EXTERNALCLIENTNAME = DatabaseColumn.Create<CharColumn>("externalclientname", _tableDef);
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EISCLIENTNUM,BATCHNUM,LOGDATE,IPADDRESS,MACHINENAME,EXTERNALCLIENTNAME,FLAGS });
			
		}
		/// <summary>
		/// Compile-time copies of the column names, usable where a constant is required; they
		/// repeat the strings in Columns and initTableDef, so a rename must change all three.
		/// </summary>
		public static class ColumnNames
		{
			public const string EISCLIENTNUM = "eisclientnum";
			public const string BATCHNUM = "batchnum";
			public const string LOGDATE = "logdate";
			public const string IPADDRESS = "ipaddress";
			public const string MACHINENAME = "machinename";
			public const string EXTERNALCLIENTNAME = "externalclientname";
			public const string FLAGS = "flags";
		}
		
		#endregion
		
		internal static TableDefinition initTableDef()
		{ 
			// Only the primary key has a nonzero MaxNumKey. Each Property string names the private
			// field that holds that column. The indexes below pick columns by position in this
			// array, so reordering it changes which columns they cover.
			var colArr = new ColumnDefinition[] {
				new ColumnDefinition("eisclientnum", DataType.INT) { Property = "_eisclientnum", IsPrimary =  true, IsIdentity =  false, MaxNumKey = 1090},
				new ColumnDefinition("batchnum", DataType.INT) { Property = "_batchnum", IsPrimary =  false, IsIdentity =  false, MaxNumKey = 0},
				new ColumnDefinition("logdate", DataType.DATETIME) { Property = "_logdate", IsPrimary =  false, IsIdentity =  false, MaxNumKey = 0},
				new ColumnDefinition("ipaddress", DataType.CHAR, 15) { Property = "_ipaddress", IsPrimary =  false, IsIdentity =  false, MaxNumKey = 0},
				new ColumnDefinition("machinename", DataType.CHAR, 60) { Property = "_machinename", IsPrimary =  false, IsIdentity =  false, MaxNumKey = 0},
				new ColumnDefinition("externalclientname", DataType.CHAR, 50) { Property = "_externalclientname", IsPrimary =  false, IsIdentity =  false, MaxNumKey = 0},
				new ColumnDefinition("flags", DataType.INT) { Property = "_flags", IsPrimary =  false, IsIdentity =  false, MaxNumKey = 0}
			};
			
			// Index eismbclient1 is unique on the key column alone; eismbclient2 covers ipaddress
			// and machinename, in that order, and allows duplicates.
			var indexArr = new IndexDefinition[] {
				new IndexDefinition("eismbclient1", new ColumnDefinition[] { colArr[0] }, DbSpace.Data_Space) { IsUnique = true }, 
				new IndexDefinition("eismbclient2", new ColumnDefinition[] { colArr[3], colArr[4] }, DbSpace.Data_Space)
			};
			// The literal table name equals typeof(eismbclient).Name, which is the value TableName
			// returns.
			return new TableDefinition("eismbclient", colArr, indexArr, DbSpace.Data_Space, typeof(eismbclient), "dranerel");
		}
		[NonSerialized] 
		static TableDefinition _tableDef = initTableDef();
	}
}
