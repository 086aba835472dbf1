using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Defines the DataType for the rcmbairuleconfig record
	/// </summary>
	[Serializable]
	public sealed class rcmbairuleconfig : DataObject
	{
		#region GetTableDefinition

		/// <summary> Returns the table definition for the rcmbairuleconfig object
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion

		#region Field Properties

		#region rcmbairulecfgnum

		private long _rcmbairulecfgnum;

		/// <summary>Gets or sets rcmbairulecfgnum</summary>
		public long rcmbairulecfgnum
		{
			get { return _rcmbairulecfgnum; }
			set { setFieldIfDifferent(ref _rcmbairulecfgnum, value, nameof(rcmbairulecfgnum)); }
		}
		#endregion

		#region userdefinednum

		private long _userdefinednum;

		/// <summary>Gets or sets userdefinednum</summary>
		public long userdefinednum
		{
			get { return _userdefinednum; }
			set { setFieldIfDifferent(ref _userdefinednum, value, nameof(userdefinednum)); }
		}
		#endregion

		#region rcmcolumnname
		/// <summary>
		/// Both string fields start at the library default instead of null, so a new rule has
		/// defined text before either value is set.
		/// </summary>
		private string _rcmcolumnname = Default.ONBASE_DEFAULT_STRING;
		
		/// <summary>Gets or sets rcmcolumnname</summary>
		public string rcmcolumnname
		{
			get { return _rcmcolumnname; }
			set { setFieldIfDifferent(ref _rcmcolumnname, value, nameof(rcmcolumnname)); }
		}
		#endregion

		#region rcmbaisourceid

		private long _rcmbaisourceid;

		/// <summary>Gets or sets rcmbaisourceid</summary>
		public long rcmbaisourceid
		{
			get { return _rcmbaisourceid; }
			set { setFieldIfDifferent(ref _rcmbaisourceid, value, nameof(rcmbaisourceid)); }
		}
		#endregion

		#region vbscriptnum

		private long _vbscriptnum;

		/// <summary>Gets or sets vbscriptnum</summary>
		public long vbscriptnum
		{
			get { return _vbscriptnum; }
			set { setFieldIfDifferent(ref _vbscriptnum, value, nameof(vbscriptnum)); }
		}
		#endregion

		#region constantvalue
		private string _constantvalue = Default.ONBASE_DEFAULT_STRING;
		
		/// <summary>Gets or sets constantvalue</summary>
		public string constantvalue
		{
			get { return _constantvalue; }
			set { setFieldIfDifferent(ref _constantvalue, value, nameof(constantvalue)); }
		}
		#endregion

		#region parsefilenum

		private long _parsefilenum;

		/// <summary>Gets or sets parsefilenum</summary>
		public long parsefilenum
		{
			get { return _parsefilenum; }
			set { setFieldIfDifferent(ref _parsefilenum, value, nameof(parsefilenum)); }
		}
		#endregion

		#endregion

		#region TableName

		private static string _tableName;

		/// <summary> Returns the name of rcmbairuleconfig table </summary>
		public static string TableName
		{
			// The name is cached from the class name on first read. Two threads reading it at once
			// would both compute the same string, so the race does no harm.
			get { return _tableName ?? (_tableName = typeof(rcmbairuleconfig).Name); }
		}
		#endregion //TableName

		#region InitializeColumns

		/// <summary> Initializes the mapper
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// The mapper writes directly to the backing fields, so loading a row does not go
				// through setFieldIfDifferent and does not mark the record as changed.
				objectMapper.MapColumn(ref _rcmbairulecfgnum, Columns.RCMBAIRULECFGNUM);
				objectMapper.MapColumn(ref _userdefinednum, Columns.USERDEFINEDNUM);
				objectMapper.MapColumn(ref _rcmcolumnname, Columns.RCMCOLUMNNAME);
				objectMapper.MapColumn(ref _rcmbaisourceid, Columns.RCMBAISOURCEID);
				objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
				objectMapper.MapColumn(ref _constantvalue, Columns.CONSTANTVALUE);
				objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
			});
		}
		#endregion

		#region Constructor
		
		/// <summary> Constructs a new instance of the rcmbairuleconfig object.
		/// </summary>
		public rcmbairuleconfig() : base()
		{
			// empty
		}
		#endregion //Constructor

		#region SetMaxnumKey

		/// <summary> This method sets the primary key to a custom value.</summary>
		/// <remarks>The only effect this method has is to set the _maxnumkey for the primary key</remarks>
		/// <param name="dataSourceName">The name of the database the SetMaxnumKey is being performed in. Should be a valid value from DbServerCore ie. Sqlserver or Oracle.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Legacy maxnum keys require that we generate and set a key prior to a save
			// If this observe is set to non-standard the user has already supplied a key so we don't need to do anything.
			// Otherwise, we will check to make sure the field is not already set and then we will generate a key for the observe.
			if (this.rcmbairulecfgnum == 0)
			{
				// The key is generated only while rcmbairulecfgnum is 0. A key set by the caller
				// is left as is, and every other record gets a new value from the legacy counter
				// for this table.
				this.rcmbairulecfgnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementBankFormatTypeRuleConfigurationNum);
			}
		}
		
		/// <summary>Gets whether key generation should be standard or advanced (non-standard)</summary>
		/// <returns>Indiciates whether to use non-standard key generation</returns>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		#endregion //SetMaxnumKey

		#region TableDefinition

		/// <summary> Table definition for rcmbairuleconfig
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		internal static TableDefinition initTableDef()
		{
			// Backing field to be used for the Columns fields
			ColumnDefinition rcmbairulecfgnumField = new ColumnDefinition("rcmbairulecfgnum", DataType.Integer) { Property = nameof(_rcmbairulecfgnum), IsPrimary = true, IsIdentity = false, MaxNumKey = 1134 };
			ColumnDefinition userdefinednumField = new ColumnDefinition("userdefinednum", DataType.Integer) { Property = nameof(_userdefinednum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// Column names may be at most 50 characters, and constant values at most 255.
			ColumnDefinition rcmcolumnnameField = new ColumnDefinition("rcmcolumnname", DataType.Char, 50) { Property = nameof(_rcmcolumnname), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition rcmbaisourceidField = new ColumnDefinition("rcmbaisourceid", DataType.Integer) { Property = nameof(_rcmbaisourceid), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// Each rule holds a target column name along with a source id, a script number and a
			// constant value. Nothing in this class checks which of these is filled in.
			ColumnDefinition vbscriptnumField = new ColumnDefinition("vbscriptnum", DataType.Integer) { Property = nameof(_vbscriptnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition constantvalueField = new ColumnDefinition("constantvalue", DataType.Char, 255) { Property = nameof(_constantvalue), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// Index rcmbairuleconfig2 is not unique, so one parse file can own many rule rows, one
			// for each mapped column.
			ColumnDefinition parsefilenumField = new ColumnDefinition("parsefilenum", DataType.Integer) { Property = nameof(_parsefilenum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			IndexDefinition[] indexes = { 
					new IndexDefinition("rcmbairuleconfig1", new []{ rcmbairulecfgnumField }, DbSpace.HYLPROC_HYPERTABLESIZE) { IsUnique = true },
					new IndexDefinition("rcmbairuleconfig2", new []{ parsefilenumField }, DbSpace.HYLPROC_HYPERTABLESIZE) { IsUnique = false },
				};
			// The column order here must match the Columns.All list and the MapColumn calls. Both
			// the indexes and the table use the hypertable-size space, not the standard one used
			// by rcmbai99.
			return new TableDefinition("rcmbairuleconfig", new []{ rcmbairulecfgnumField,userdefinednumField,rcmcolumnnameField,rcmbaisourceidField,vbscriptnumField,constantvalueField,parsefilenumField }, indexes, DbSpace.HYLPROC_HYPERTABLESIZE, typeof(rcmbairuleconfig), "dranerel");
		}


		/// <summary> Object containing the DatabaseColumn declarations for the rcmbairuleconfig object.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These static columns are built from _tableDef, which the outer static initializer
			/// sets through initTableDef. Moving that initializer after first use would hand them
			/// an uninitialized definition.
			/// </summary>
			public static readonly IntegerColumn RCMBAIRULECFGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMBAIRULECFGNUM, _tableDef);
			public static readonly IntegerColumn USERDEFINEDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERDEFINEDNUM, _tableDef);
			public static readonly CharColumn RCMCOLUMNNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMCOLUMNNAME, _tableDef);
			public static readonly IntegerColumn RCMBAISOURCEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMBAISOURCEID, _tableDef);
			public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VBSCRIPTNUM, _tableDef);
			public static readonly CharColumn CONSTANTVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.CONSTANTVALUE, _tableDef);
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARSEFILENUM, _tableDef);
			/// <summary>
			/// Keep this list the same as the single column fields above. Queries that select All
			/// would otherwise miss a column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RCMBAIRULECFGNUM,USERDEFINEDNUM,RCMCOLUMNNAME,RCMBAISOURCEID,VBSCRIPTNUM,CONSTANTVALUE,PARSEFILENUM });
		}

		/// <summary> Object containing the DatabaseColumn name declarations for the rcmbairuleconfig object.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// nameof ties each constant to its property, so a property rename carries over to the
			/// column name and, through it, to the database column lookup.
			/// </summary>
			public const string RCMBAIRULECFGNUM = nameof(rcmbairulecfgnum);
			public const string USERDEFINEDNUM = nameof(userdefinednum);
			public const string RCMCOLUMNNAME = nameof(rcmcolumnname);
			public const string RCMBAISOURCEID = nameof(rcmbaisourceid);
			public const string VBSCRIPTNUM = nameof(vbscriptnum);
			public const string CONSTANTVALUE = nameof(constantvalue);
			public const string PARSEFILENUM = nameof(parsefilenum);
		}
		#endregion //TableDefinition


	}

}
