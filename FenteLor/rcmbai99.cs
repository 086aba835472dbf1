using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Defines the DataType for the rcmbai99 record
	/// </summary>
	[Serializable]
	public sealed class rcmbai99 : DataObject
	{
		#region GetTableDefinition

		/// <summary> Returns the table definition for the rcmbai99 object
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion

		#region Field Properties

		#region rcmbai99num

		private long _rcmbai99num;

		/// <summary>Gets or sets rcmbai99num</summary>
		public long rcmbai99num
		{
			get { return _rcmbai99num; }
			// setFieldIfDifferent compares the new value with the old, so assigning the same value
			// does not mark the record as changed.
			set { setFieldIfDifferent(ref _rcmbai99num, value, nameof(rcmbai99num)); }
		}
		#endregion

		#region rcmbai01num

		private long _rcmbai01num;

		/// <summary>Gets or sets rcmbai01num</summary>
		/// <remarks>This field is part of Index rcmbai992. This field does not accept null. This field is a reference to the table RCMBai01.</remarks>
		public long rcmbai01num
		{
			get { return _rcmbai01num; }
			set { setFieldIfDifferent(ref _rcmbai01num, value, nameof(rcmbai01num)); }
		}
		#endregion

		#region bairecordcode

		private long _bairecordcode;

		/// <summary>Gets or sets bairecordcode</summary>
		public long bairecordcode
		{
			get { return _bairecordcode; }
			set { setFieldIfDifferent(ref _bairecordcode, value, nameof(bairecordcode)); }
		}
		#endregion

		#region baifilectrltotal

		private decimal _baifilectrltotal;

		/// <summary>Gets or sets baifilectrltotal</summary>
		public decimal baifilectrltotal
		{
			get { return _baifilectrltotal; }
			set { setFieldIfDifferent(ref _baifilectrltotal, value, nameof(baifilectrltotal)); }
		}
		#endregion

		#region bainumberofgrps

		private long _bainumberofgrps;

		/// <summary>Gets or sets bainumberofgrps</summary>
		public long bainumberofgrps
		{
			get { return _bainumberofgrps; }
			set { setFieldIfDifferent(ref _bainumberofgrps, value, nameof(bainumberofgrps)); }
		}
		#endregion

		#region bainumberofrecords

		private long _bainumberofrecords;

		/// <summary>Gets or sets bainumberofrecords</summary>
		public long bainumberofrecords
		{
			get { return _bainumberofrecords; }
			set { setFieldIfDifferent(ref _bainumberofrecords, value, nameof(bainumberofrecords)); }
		}
		#endregion

		#region bairawtxt
		/// <summary>
		/// Starts at the library's default string rather than null, so an unset raw text has a
		/// defined value when it is saved.
		/// </summary>
		private string _bairawtxt = Default.ONBASE_DEFAULT_STRING;
		
		/// <summary>Gets or sets bairawtxt</summary>
		public string bairawtxt
		{
			get { return _bairawtxt; }
			set { setFieldIfDifferent(ref _bairawtxt, value, nameof(bairawtxt)); }
		}
		#endregion

		#endregion

		#region TableName

		private static string _tableName;

		/// <summary> Returns the name of rcmbai99 table </summary>
		public static string TableName
		{
			// The name is taken from the class name, not from the table definition. Renaming the
			// class changes TableName but not the "rcmbai99" table string in initTableDef.
			get { return _tableName ?? (_tableName = typeof(rcmbai99).Name); }
		}
		#endregion //TableName

		#region InitializeColumns

		/// <summary> Initializes the mapper
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// Each MapColumn ties a backing field by ref to its column, so the database values
				// load straight into the fields and skip the property setters.
				objectMapper.MapColumn(ref _rcmbai99num, Columns.RCMBAI99NUM);
				objectMapper.MapColumn(ref _rcmbai01num, Columns.RCMBAI01NUM);
				objectMapper.MapColumn(ref _bairecordcode, Columns.BAIRECORDCODE);
				objectMapper.MapColumn(ref _baifilectrltotal, Columns.BAIFILECTRLTOTAL);
				objectMapper.MapColumn(ref _bainumberofgrps, Columns.BAINUMBEROFGRPS);
				objectMapper.MapColumn(ref _bainumberofrecords, Columns.BAINUMBEROFRECORDS);
				objectMapper.MapColumn(ref _bairawtxt, Columns.BAIRAWTXT);
			});
		}
		#endregion

		#region Constructor
		
		/// <summary> Constructs a new instance of the rcmbai99 object.
		/// </summary>
		public rcmbai99() : base()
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
			if (this.rcmbai99num == 0)
			{
				// Runs only when the key is still 0, so a key already set by the caller is kept
				// and a fresh legacy key is drawn only for a new record. A row that really needs
				// key 0 cannot be saved this way, since 0 always triggers generation.
				this.rcmbai99num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BankAdministrationInstitute99Num);
			}
		}
		
		/// <summary>Gets whether key generation should be standard or advanced (non-standard)</summary>
		/// <returns>Indiciates whether to use non-standard key generation</returns>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		#endregion //SetMaxnumKey

		#region TableDefinition

		/// <summary> Table definition for rcmbai99
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		internal static TableDefinition initTableDef()
		{
			// Backing field to be used for the Columns fields
			ColumnDefinition rcmbai99numField = new ColumnDefinition("rcmbai99num", DataType.Integer) { Property = nameof(_rcmbai99num), IsPrimary = true, IsIdentity = false, MaxNumKey = 1077 };
			// Index rcmbai992 covers this column so trailers can be found by their parent RCMBai01
			// row. It is not unique, so one parent may have several trailers.
			ColumnDefinition rcmbai01numField = new ColumnDefinition("rcmbai01num", DataType.Integer) { Property = nameof(_rcmbai01num), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition bairecordcodeField = new ColumnDefinition("bairecordcode", DataType.Integer) { Property = nameof(_bairecordcode), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// The control total uses the Currency type so it maps to a decimal field, not a
			// floating point one.
			ColumnDefinition baifilectrltotalField = new ColumnDefinition("baifilectrltotal", DataType.Currency) { Property = nameof(_baifilectrltotal), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition bainumberofgrpsField = new ColumnDefinition("bainumberofgrps", DataType.Integer) { Property = nameof(_bainumberofgrps), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			ColumnDefinition bainumberofrecordsField = new ColumnDefinition("bainumberofrecords", DataType.Integer) { Property = nameof(_bainumberofrecords), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			// Raw text is a fixed 255 character column, so longer trailer text will not fit as is.
			ColumnDefinition bairawtxtField = new ColumnDefinition("bairawtxt", DataType.Char, 255) { Property = nameof(_bairawtxt), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			IndexDefinition[] indexes = { 
					new IndexDefinition("rcmbai991", new []{ rcmbai99numField }, DbSpace.HYLPROC_STANDARD) { IsUnique = true },
					new IndexDefinition("rcmbai992", new []{ rcmbai01numField }, DbSpace.HYLPROC_STANDARD) { IsUnique = false },
				};
			// The column array order must match the Columns and ColumnNames classes and the
			// MapColumn calls; a column added here needs an entry in all four places.
			return new TableDefinition("rcmbai99", new []{ rcmbai99numField,rcmbai01numField,bairecordcodeField,baifilectrltotalField,bainumberofgrpsField,bainumberofrecordsField,bairawtxtField }, indexes, DbSpace.HYLPROC_STANDARD, typeof(rcmbai99), "dranerel");
		}


		/// <summary> Object containing the DatabaseColumn declarations for the rcmbai99 object.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These columns read _tableDef, so they rely on it being built first. The static
			/// initializer of the outer class sets it when the type is first touched.
			/// </summary>
			public static readonly IntegerColumn RCMBAI99NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMBAI99NUM, _tableDef);
			public static readonly IntegerColumn RCMBAI01NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMBAI01NUM, _tableDef);
			public static readonly IntegerColumn BAIRECORDCODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BAIRECORDCODE, _tableDef);
			public static readonly CurrencyColumn BAIFILECTRLTOTAL = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.BAIFILECTRLTOTAL, _tableDef);
			public static readonly IntegerColumn BAINUMBEROFGRPS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BAINUMBEROFGRPS, _tableDef);
			public static readonly IntegerColumn BAINUMBEROFRECORDS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BAINUMBEROFRECORDS, _tableDef);
			public static readonly CharColumn BAIRAWTXT = DatabaseColumn.Create<CharColumn>(ColumnNames.BAIRAWTXT, _tableDef);
			/// <summary>
			/// All lists every column in table order and is meant for selecting a whole row. It has
			/// to be kept in step with the single column fields above.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RCMBAI99NUM,RCMBAI01NUM,BAIRECORDCODE,BAIFILECTRLTOTAL,BAINUMBEROFGRPS,BAINUMBEROFRECORDS,BAIRAWTXT });
		}

		/// <summary> Object containing the DatabaseColumn name declarations for the rcmbai99 object.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMBAI99NUM = nameof(rcmbai99num);
			public const string RCMBAI01NUM = nameof(rcmbai01num);
			public const string BAIRECORDCODE = nameof(bairecordcode);
			public const string BAIFILECTRLTOTAL = nameof(baifilectrltotal);
			public const string BAINUMBEROFGRPS = nameof(bainumberofgrps);
			public const string BAINUMBEROFRECORDS = nameof(bainumberofrecords);
			public const string BAIRAWTXT = nameof(bairawtxt);
		}
		#endregion //TableDefinition


	}

}
