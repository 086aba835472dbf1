/*
 * Maps one row of the rcmtransactionconfig table, twenty columns of integer and fixed-length
 * character data, to an object with one backing field per column. initTableDef builds the static
 * table definition when the type initializes, and the nested Columns class creates its column
 * objects against it. InitializeColumns binds every field by reference to its column, in the same
 * order used in the definition and in Columns.All. rcmtxncfgnum is the single primary key:
 * SetMaxnumKey fills it from the legacy key generator while it is still zero, and a unique index
 * backs it. rcmhostsystemnum carries a second index.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Serialization carries the instance fields only; the static definition and the cached table
	/// name are rebuilt in each process rather than travelling with the object.
	/// </summary>
	[Serializable]
	public sealed class rcmtransactionconfig : DataObject
	{
		/// <summary>
		/// Declared first and built eagerly so that Columns, whose initializer reads it, never sees
		/// null. initTableDef must not touch Columns, since that would run the Columns initializer
		/// while this field is still unset.
		/// </summary>
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// String fields start at the shared default string rather than null, so a new, unloaded
		/// object already holds a value for every character column.
		/// </summary>
		private string _rcmtransactcode = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmaccounttype = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmpatienttype = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmfinancialclass = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmplancode = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmpatientrep = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmfacilityprefix = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmagencycode = Common.Default.ONBASE_DEFAULT_STRING;
		private string _hospitalservice = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmdistrictcode = Common.Default.ONBASE_DEFAULT_STRING;
		private string _profeedepartment = Common.Default.ONBASE_DEFAULT_STRING;
		private string _lockboxcode = Common.Default.ONBASE_DEFAULT_STRING;
		
		/// <summary>
		/// Long fields start at zero. For rcmtxncfgnum, zero is the value SetMaxnumKey checks
		/// before generating a key.
		/// </summary>
		private long _rcmtxncfgnum;
		private long _rcmhostsystemnum;
		private long _rcmpayornum;
		private long _rcminsuranceconum;
		private long _rcmtransacttype;
		private long _rcmprioritylevel;
		private long _rcmactionnum;
		private long _rcminsurancerank;
		
		private static string _tableName;
		
		/// <summary>
		/// Returns the one shared static definition, so every instance reports the same table
		/// metadata.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long rcmtxncfgnum
		{
			get
			{
				return _rcmtxncfgnum;
			}
			// Each setter passes its backing field by reference to the base class, so a value
			// assigned here lands in the same storage the column mapper binds.
			set
			{
        setFieldIfDifferent(ref _rcmtxncfgnum, value);
			}
		}
		
		public long rcmhostsystemnum
		{
			get
			{
				return _rcmhostsystemnum;
			}
			set
			{
        setFieldIfDifferent(ref _rcmhostsystemnum, value);
			}
		}
		
		public long rcmpayornum
		{
			get
			{
				return _rcmpayornum;
			}
			set
			{
        setFieldIfDifferent(ref _rcmpayornum, value);
			}
		}
		
		public long rcminsuranceconum
		{
			get
			{
				return _rcminsuranceconum;
			}
			set
			{
        setFieldIfDifferent(ref _rcminsuranceconum, value);
			}
		}
		
		public long rcmtransacttype
		{
			get
			{
				return _rcmtransacttype;
			}
			set
			{
        setFieldIfDifferent(ref _rcmtransacttype, value);
			}
		}
		
		public string rcmtransactcode
		{
			get
			{
				return _rcmtransactcode;
			}
			set
			{
        setFieldIfDifferent(ref _rcmtransactcode, value);
			}
		}
		
		public long rcmprioritylevel
		{
			get
			{
				return _rcmprioritylevel;
			}
			set
			{
        setFieldIfDifferent(ref _rcmprioritylevel, value);
			}
		}
		
		public string rcmaccounttype
		{
			get
			{
				return _rcmaccounttype;
			}
			set
			{
        setFieldIfDifferent(ref _rcmaccounttype, value);
			}
		}
		
		public string rcmpatienttype
		{
			get
			{
				return _rcmpatienttype;
			}
			set
			{
        setFieldIfDifferent(ref _rcmpatienttype, value);
			}
		}
		
		public string rcmfinancialclass
		{
			get
			{
				return _rcmfinancialclass;
			}
			set
			{
        setFieldIfDifferent(ref _rcmfinancialclass, value);
			}
		}
		
		public string rcmplancode
		{
			get
			{
				return _rcmplancode;
			}
			set
			{
        setFieldIfDifferent(ref _rcmplancode, value);
			}
		}
		
		public string rcmpatientrep
		{
			get
			{
				return _rcmpatientrep;
			}
			set
			{
        setFieldIfDifferent(ref _rcmpatientrep, value);
			}
		}
		
		public string rcmfacilityprefix
		{
			get
			{
				return _rcmfacilityprefix;
			}
			set
			{
        setFieldIfDifferent(ref _rcmfacilityprefix, value);
			}
		}
		
		public long rcmactionnum
		{
			get
			{
				return _rcmactionnum;
			}
			set
			{
        setFieldIfDifferent(ref _rcmactionnum, value);
			}
		}
		
		public long rcminsurancerank
		{
			get
			{
				return _rcminsurancerank;
			}
			set
			{
        setFieldIfDifferent(ref _rcminsurancerank, value);
			}
		}
		
		public string rcmagencycode
		{
			get
			{
				return _rcmagencycode;
			}
			set
			{
        setFieldIfDifferent(ref _rcmagencycode, value);
			}
		}
		
		public string hospitalservice
		{
			get
			{
				return _hospitalservice;
			}
			set
			{
        setFieldIfDifferent(ref _hospitalservice, value);
			}
		}
		
		public string rcmdistrictcode
		{
			get
			{
				return _rcmdistrictcode;
			}
			set
			{
        setFieldIfDifferent(ref _rcmdistrictcode, value);
			}
		}
		
		public string profeedepartment
		{
			get
			{
				return _profeedepartment;
			}
			set
			{
        setFieldIfDifferent(ref _profeedepartment, value);
			}
		}
		
		public string lockboxcode
		{
			get
			{
				return _lockboxcode;
			}
			set
			{
        setFieldIfDifferent(ref _lockboxcode, value);
			}
		}
		
		public static string TableName
		{
			get
			{
				// Caches the class name. It agrees with the table name in initTableDef only
				// because the class and the table share a spelling; renaming the class changes
				// this value but not the definition.
				if (_tableName == null)
					_tableName = typeof(rcmtransactionconfig).Name;
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Passing each field by ref lets the mapper read or write it directly, bypassing the
			// property setters.
			builder.SetMapAction(
				(IDataObjectMapper objectMapper) =>
				{
					// Keep this order matching columnDefs and Columns.All. A new column needs an
					// entry in those three lists, in ColumnNames, and a backing field.
					objectMapper.MapColumn(ref _rcmtxncfgnum, Columns.RCMTXNCFGNUM);
					objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
					objectMapper.MapColumn(ref _rcmpayornum, Columns.RCMPAYORNUM);
					objectMapper.MapColumn(ref _rcminsuranceconum, Columns.RCMINSURANCECONUM);
					objectMapper.MapColumn(ref _rcmtransacttype, Columns.RCMTRANSACTTYPE);
					objectMapper.MapColumn(ref _rcmtransactcode, Columns.RCMTRANSACTCODE);
					objectMapper.MapColumn(ref _rcmprioritylevel, Columns.RCMPRIORITYLEVEL);
					objectMapper.MapColumn(ref _rcmaccounttype, Columns.RCMACCOUNTTYPE);
					objectMapper.MapColumn(ref _rcmpatienttype, Columns.RCMPATIENTTYPE);
					objectMapper.MapColumn(ref _rcmfinancialclass, Columns.RCMFINANCIALCLASS);
					objectMapper.MapColumn(ref _rcmplancode, Columns.RCMPLANCODE);
					objectMapper.MapColumn(ref _rcmpatientrep, Columns.RCMPATIENTREP);
					objectMapper.MapColumn(ref _rcmfacilityprefix, Columns.RCMFACILITYPREFIX);
					objectMapper.MapColumn(ref _rcmactionnum, Columns.RCMACTIONNUM);
					objectMapper.MapColumn(ref _rcminsurancerank, Columns.RCMINSURANCERANK);
					objectMapper.MapColumn(ref _rcmagencycode, Columns.RCMAGENCYCODE);
					objectMapper.MapColumn(ref _hospitalservice, Columns.HOSPITALSERVICE);
					objectMapper.MapColumn(ref _rcmdistrictcode, Columns.RCMDISTRICTCODE);
					objectMapper.MapColumn(ref _profeedepartment, Columns.PROFEEDEPARTMENT);
					objectMapper.MapColumn(ref _lockboxcode, Columns.LOCKBOXCODE);
				});
		}
		
		/// <summary>
		/// Fills the primary key only while it is still zero. A new object at 0 gets a value from
		/// KeyGenerator for the given data source, while an object already holding, say, 57 keeps
		/// 57.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is the only value treated as unassigned; any other value, negative ones
			// included, is left as it is.
			if (this.rcmtxncfgnum == 0)
			{
				// The generated key is assigned through the property, so it goes through the same
				// setter path as any caller's assignment.
				this.rcmtxncfgnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTransactionConfigNum);
			}
		}
		
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Holds the column objects that InitializeColumns maps fields to, each created against
		/// _tableDef. Because this nested class initializes on first use, the outer type's
		/// definition already exists by the time these fields are built.
		/// </summary>
		public static class Columns
		{
      /// <summary>
      /// Integer database columns use IntegerColumn and back long fields; character columns use
      /// CharColumn and back string fields.
      /// </summary>
      public static readonly IntegerColumn RCMTXNCFGNUM = DatabaseColumn.Create<IntegerColumn>(
        "rcmtxncfgnum", _tableDef);
      public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>(
        "rcmhostsystemnum", _tableDef);
      public static readonly IntegerColumn RCMPAYORNUM = DatabaseColumn.Create<IntegerColumn>(
        "rcmpayornum", _tableDef);
      public static readonly IntegerColumn RCMINSURANCECONUM = DatabaseColumn.Create<IntegerColumn>(
        "rcminsuranceconum", _tableDef);
      public static readonly IntegerColumn RCMTRANSACTTYPE = DatabaseColumn.Create<IntegerColumn>(
        "rcmtransacttype", _tableDef);
      public static readonly CharColumn RCMTRANSACTCODE = DatabaseColumn.Create<CharColumn>(
        "rcmtransactcode", _tableDef);
      public static readonly IntegerColumn RCMPRIORITYLEVEL = DatabaseColumn.Create<IntegerColumn>(
        "rcmprioritylevel", _tableDef);
      public static readonly CharColumn RCMACCOUNTTYPE = DatabaseColumn.Create<CharColumn>(
        "rcmaccounttype", _tableDef);
      public static readonly CharColumn RCMPATIENTTYPE = DatabaseColumn.Create<CharColumn>(
        "rcmpatienttype", _tableDef);
      public static readonly CharColumn RCMFINANCIALCLASS = DatabaseColumn.Create<CharColumn>(
        "rcmfinancialclass", _tableDef);
      public static readonly CharColumn RCMPLANCODE = DatabaseColumn.Create<CharColumn>(
        "rcmplancode", _tableDef);
      public static readonly CharColumn RCMPATIENTREP = DatabaseColumn.Create<CharColumn>(
        "rcmpatientrep", _tableDef);
      public static readonly CharColumn RCMFACILITYPREFIX = DatabaseColumn.Create<CharColumn>(
        "rcmfacilityprefix", _tableDef);
      public static readonly IntegerColumn RCMACTIONNUM = DatabaseColumn.Create<IntegerColumn>(
        "rcmactionnum", _tableDef);
      public static readonly IntegerColumn RCMINSURANCERANK = DatabaseColumn.Create<IntegerColumn>(
        "rcminsurancerank", _tableDef);
      public static readonly CharColumn RCMAGENCYCODE = DatabaseColumn.Create<CharColumn>(
        "rcmagencycode", _tableDef);
      public static readonly CharColumn HOSPITALSERVICE = DatabaseColumn.Create<CharColumn>(
        "hospitalservice", _tableDef);
      public static readonly CharColumn RCMDISTRICTCODE = DatabaseColumn.Create<CharColumn>(
        "rcmdistrictcode", _tableDef);
      public static readonly CharColumn PROFEEDEPARTMENT = DatabaseColumn.Create<CharColumn>(
        "profeedepartment", _tableDef);
      public static readonly CharColumn LOCKBOXCODE = DatabaseColumn.Create<CharColumn>(
        "lockboxcode", _tableDef);

      /// <summary>
      /// Lists all twenty columns in definition order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
        RCMTXNCFGNUM,
        RCMHOSTSYSTEMNUM,
        RCMPAYORNUM,
        RCMINSURANCECONUM,
        RCMTRANSACTTYPE,
        RCMTRANSACTCODE,
        RCMPRIORITYLEVEL,
        RCMACCOUNTTYPE,
        RCMPATIENTTYPE,
        RCMFINANCIALCLASS,
        RCMPLANCODE,
        RCMPATIENTREP,
        RCMFACILITYPREFIX,
        RCMACTIONNUM,
        RCMINSURANCERANK,
        RCMAGENCYCODE,
        HOSPITALSERVICE,
        RCMDISTRICTCODE,
        PROFEEDEPARTMENT,
        LOCKBOXCODE
        );
		}
		
		/// <summary>
		/// Compile-time constants that repeat the literals used in Columns and initTableDef, so a
		/// renamed column must change in all three places.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMTXNCFGNUM = "rcmtxncfgnum";
			public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
			public const string RCMPAYORNUM = "rcmpayornum";
			public const string RCMINSURANCECONUM = "rcminsuranceconum";
			public const string RCMTRANSACTTYPE = "rcmtransacttype";
			public const string RCMTRANSACTCODE = "rcmtransactcode";
			public const string RCMPRIORITYLEVEL = "rcmprioritylevel";
			public const string RCMACCOUNTTYPE = "rcmaccounttype";
			public const string RCMPATIENTTYPE = "rcmpatienttype";
			public const string RCMFINANCIALCLASS = "rcmfinancialclass";
			public const string RCMPLANCODE = "rcmplancode";
			public const string RCMPATIENTREP = "rcmpatientrep";
			public const string RCMFACILITYPREFIX = "rcmfacilityprefix";
			public const string RCMACTIONNUM = "rcmactionnum";
			public const string RCMINSURANCERANK = "rcminsurancerank";
			public const string RCMAGENCYCODE = "rcmagencycode";
			public const string HOSPITALSERVICE = "hospitalservice";
			public const string RCMDISTRICTCODE = "rcmdistrictcode";
			public const string PROFEEDEPARTMENT = "profeedepartment";
			public const string LOCKBOXCODE = "lockboxcode";
		}

		/// <summary>
		/// Builds the definition in a fixed sequence: twenty column definitions in the order the
		/// mapper uses, then two index definitions that reuse those same column objects, then the
		/// TableDefinition tying them to this type. Each column records its database name, its
		/// type, a length for character columns, the backing field's name as Property, and its key
		/// flags.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
				// The array size must equal the number of entries filled below: twenty, one per
				// backing field.
				var columnDefs = new ColumnDefinition[20];
				columnDefs[0] = new ColumnDefinition("rcmtxncfgnum", DataType.Integer);
				// Property spells the backing field's name exactly, not the public property's
				// name.
				columnDefs[0].Property = "_rcmtxncfgnum";
				columnDefs[0].IsPrimary = true;
				columnDefs[0].IsIdentity = false;
				// rcmtxncfgnum is the only primary column and the only one with a nonzero
				// MaxNumKey. IsIdentity is false, so the value is not database-assigned;
				// SetMaxnumKey supplies it instead.
				columnDefs[0].MaxNumKey = 1209;
				columnDefs[1] = new ColumnDefinition("rcmhostsystemnum", DataType.Integer);
				columnDefs[1].Property = "_rcmhostsystemnum";
				columnDefs[1].IsPrimary = false;
				columnDefs[1].IsIdentity = false;
				columnDefs[1].MaxNumKey = 0;
				columnDefs[2] = new ColumnDefinition("rcmpayornum", DataType.Integer);
				columnDefs[2].Property = "_rcmpayornum";
				columnDefs[2].IsPrimary = false;
				columnDefs[2].IsIdentity = false;
				columnDefs[2].MaxNumKey = 0;
				columnDefs[3] = new ColumnDefinition("rcminsuranceconum", DataType.Integer);
				columnDefs[3].Property = "_rcminsuranceconum";
				columnDefs[3].IsPrimary = false;
				columnDefs[3].IsIdentity = false;
				columnDefs[3].MaxNumKey = 0;
				columnDefs[4] = new ColumnDefinition("rcmtransacttype", DataType.Integer);
				columnDefs[4].Property = "_rcmtransacttype";
				columnDefs[4].IsPrimary = false;
				columnDefs[4].IsIdentity = false;
				columnDefs[4].MaxNumKey = 0;
				// Character columns pass a third argument as their length: 5 for account type,
				// patient type, financial class and facility prefix; 10 for the plan, rep, agency,
				// service, district and department columns; 20 for this one and for lockboxcode.
				columnDefs[5] = new ColumnDefinition("rcmtransactcode", DataType.Char, 20);
				columnDefs[5].Property = "_rcmtransactcode";
				columnDefs[5].IsPrimary = false;
				columnDefs[5].IsIdentity = false;
				columnDefs[5].MaxNumKey = 0;
				columnDefs[6] = new ColumnDefinition("rcmprioritylevel", DataType.Integer);
				columnDefs[6].Property = "_rcmprioritylevel";
				columnDefs[6].IsPrimary = false;
				columnDefs[6].IsIdentity = false;
				columnDefs[6].MaxNumKey = 0;
				columnDefs[7] = new ColumnDefinition("rcmaccounttype", DataType.Char, 5);
				columnDefs[7].Property = "_rcmaccounttype";
				columnDefs[7].IsPrimary = false;
				columnDefs[7].IsIdentity = false;
				columnDefs[7].MaxNumKey = 0;
				columnDefs[8] = new ColumnDefinition("rcmpatienttype", DataType.Char, 5);
				columnDefs[8].Property = "_rcmpatienttype";
				columnDefs[8].IsPrimary = false;
				columnDefs[8].IsIdentity = false;
				columnDefs[8].MaxNumKey = 0;
				columnDefs[9] = new ColumnDefinition("rcmfinancialclass", DataType.Char, 5);
				columnDefs[9].Property = "_rcmfinancialclass";
				columnDefs[9].IsPrimary = false;
				columnDefs[9].IsIdentity = false;
				columnDefs[9].MaxNumKey = 0;
				columnDefs[10] = new ColumnDefinition("rcmplancode", DataType.Char, 10);
				columnDefs[10].Property = "_rcmplancode";
				columnDefs[10].IsPrimary = false;
				columnDefs[10].IsIdentity = false;
				columnDefs[10].MaxNumKey = 0;
				columnDefs[11] = new ColumnDefinition("rcmpatientrep", DataType.Char, 10);
				columnDefs[11].Property = "_rcmpatientrep";
				columnDefs[11].IsPrimary = false;
				columnDefs[11].IsIdentity = false;
				columnDefs[11].MaxNumKey = 0;
				columnDefs[12] = new ColumnDefinition("rcmfacilityprefix", DataType.Char, 5);
				columnDefs[12].Property = "_rcmfacilityprefix";
				columnDefs[12].IsPrimary = false;
				columnDefs[12].IsIdentity = false;
				columnDefs[12].MaxNumKey = 0;
				columnDefs[13] = new ColumnDefinition("rcmactionnum", DataType.Integer);
				columnDefs[13].Property = "_rcmactionnum";
				columnDefs[13].IsPrimary = false;
				columnDefs[13].IsIdentity = false;
				columnDefs[13].MaxNumKey = 0;
				columnDefs[14] = new ColumnDefinition("rcminsurancerank", DataType.Integer);
				columnDefs[14].Property = "_rcminsurancerank";
				columnDefs[14].IsPrimary = false;
				columnDefs[14].IsIdentity = false;
				columnDefs[14].MaxNumKey = 0;
				columnDefs[15] = new ColumnDefinition("rcmagencycode", DataType.Char, 10);
				columnDefs[15].Property = "_rcmagencycode";
				columnDefs[15].IsPrimary = false;
				columnDefs[15].IsIdentity = false;
				columnDefs[15].MaxNumKey = 0;
				columnDefs[16] = new ColumnDefinition("hospitalservice", DataType.Char, 10);
				columnDefs[16].Property = "_hospitalservice";
				columnDefs[16].IsPrimary = false;
				columnDefs[16].IsIdentity = false;
				columnDefs[16].MaxNumKey = 0;
				columnDefs[17] = new ColumnDefinition("rcmdistrictcode", DataType.Char, 10);
				columnDefs[17].Property = "_rcmdistrictcode";
				columnDefs[17].IsPrimary = false;
				columnDefs[17].IsIdentity = false;
				columnDefs[17].MaxNumKey = 0;
				columnDefs[18] = new ColumnDefinition("profeedepartment", DataType.Char, 10);
				columnDefs[18].Property = "_profeedepartment";
				columnDefs[18].IsPrimary = false;
				columnDefs[18].IsIdentity = false;
				columnDefs[18].MaxNumKey = 0;
				columnDefs[19] = new ColumnDefinition("lockboxcode", DataType.Char, 20);
				columnDefs[19].Property = "_lockboxcode";
				columnDefs[19].IsPrimary = false;
				columnDefs[19].IsIdentity = false;
				columnDefs[19].MaxNumKey = 0;
				// Both indexes cover a single column, and each takes its column object from
				// columnDefs, so the index and the table share the same definitions.
				var indexDefs = new IndexDefinition[2];
				indexDefs[0] = new IndexDefinition("rcmtransactionconfig1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Data);
				// Only the key index is marked unique, so no two rows can share an rcmtxncfgnum.
				// rcmtransactionconfig2 on rcmhostsystemnum never sets IsUnique.
				indexDefs[0].IsUnique = true;
				indexDefs[1] = new IndexDefinition("rcmtransactionconfig2", new ColumnDefinition[] { columnDefs[1] }, DbSpace.Data);
				// Binds the columns and indexes to this type and to DbSpace.Data. The result is
				// stored once in _tableDef and returned by every GetTableDefinition call.
				return new TableDefinition(
			    "rcmtransactionconfig",
			    columnDefs,
			    indexDefs,
			    DbSpace.Data,
					typeof(rcmtransactionconfig),
					"dranerel");
		}
	}
}
