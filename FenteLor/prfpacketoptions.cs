/*
 * Maps one row of the prfpacketoptions table in the dranerel schema to a DataObject holding a key,
 * three 255-character labels and two integer columns. The static table definition is built once
 * when the type initializes and is returned by GetTableDefinition for every instance. The nested
 * Columns class builds its column objects from that same definition. InitializeColumns binds each
 * private field to its column by reference, and the property setters route changes through
 * setFieldIfDifferent. SetMaxnumKey is empty here, so callers must assign prfpacketoptionsnum
 * themselves; prfpacketcategory instead fills a zero key from KeyGenerator.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	///  Options for packet share by category when working with ProductionFileMaint/Admin
	/// </summary>
	[Serializable]
	public sealed class prfpacketoptions : DataObject
	{
		#region Data Member Declarations
		// Declare the member variables that are used to store the corresponding columns of data.
		private long _prfpacketoptionsnum;
		/// <summary>
		/// The label fields start at Default.ONBASE_DEFAULT_STRING rather than null, so a new
		/// object saved without setting a label carries that default.
		/// </summary>
		private string _fpmcategorylabel = Default.ONBASE_DEFAULT_STRING;
		private string _fpmpacketlabel = Default.ONBASE_DEFAULT_STRING;
		private string _fpmlanguagelabel = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Both integer fields are held as long and mapped to Integer columns in initTableDef.
		/// </summary>
		private long _fpminterfacetrans;
		private long _flags;

		#endregion // Data Member Declarations

		#region DataObject and IDataObject Members
		// DataObject and IDataObject member
		private static string _tableName;
		/// <summary>
		/// Every instance returns the same static definition, so a change to initTableDef affects
		/// all objects of this type.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		// DataObject and IDataObject member
		public long prfpacketoptionsnum
		{
			get { return _prfpacketoptionsnum; }
			// The setter passes the backing field by reference, along with the column name as a
			// string, and that string must match the column's name in columnDefs.
			set { this.setFieldIfDifferent<long>(ref this._prfpacketoptionsnum, value, "prfpacketoptionsnum"); }
		}
		// DataObject and IDataObject member
		public string fpmcategorylabel
		{
			get { return _fpmcategorylabel; }
			set { this.setFieldIfDifferent<string>(ref this._fpmcategorylabel, value, "fpmcategorylabel"); }
		}
		// DataObject and IDataObject member
		public string fpmpacketlabel
		{
			get { return _fpmpacketlabel; }
			set { this.setFieldIfDifferent<string>(ref this._fpmpacketlabel, value, "fpmpacketlabel"); }
		}
		// DataObject and IDataObject member
		public string fpmlanguagelabel
		{
			get { return _fpmlanguagelabel; }
			set { this.setFieldIfDifferent<string>(ref this._fpmlanguagelabel, value, "fpmlanguagelabel"); }
		}
		// DataObject and IDataObject member
		public long fpminterfacetrans
		{
			get { return _fpminterfacetrans; }
			set { this.setFieldIfDifferent<long>(ref this._fpminterfacetrans, value, "fpminterfacetrans"); }
		}
		// DataObject and IDataObject member
		public long flags
		{
			get { return _flags; }
			set { this.setFieldIfDifferent<long>(ref this._flags, value, "flags"); }
		}

		// DataObject and IDataObject member
		public static string TableName
		{
			// TableName caches the CLR type name on first read. It equals the tableName given to
			// TableDefinition only because the class and table share a name, so renaming the class
			// would change TableName but not the definition.
			get {
				if (_tableName == null)
				{
					_tableName = typeof(prfpacketoptions).Name;
				}
				return _tableName;
			}
		}

		// DataObject member
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate passes each field by ref, so the mapper reads and writes this
			// instance's own fields. The six calls follow the order of columnDefs.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _prfpacketoptionsnum, prfpacketoptions.Columns.PRFPACKETOPTIONSNUM);
				objectMapper.MapColumn(ref _fpmcategorylabel, prfpacketoptions.Columns.FPMCATEGORYLABEL);
				objectMapper.MapColumn(ref _fpmpacketlabel, prfpacketoptions.Columns.FPMPACKETLABEL);
				objectMapper.MapColumn(ref _fpmlanguagelabel, prfpacketoptions.Columns.FPMLANGUAGELABEL);
				objectMapper.MapColumn(ref _fpminterfacetrans, prfpacketoptions.Columns.FPMINTERFACETRANS);
				objectMapper.MapColumn(ref _flags, prfpacketoptions.Columns.FLAGS);
			});
		}

		// DataObject member
		public override void SetMaxnumKey(string dataSourceName) {
		}

		// DataObject member
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion // DataObject and IDataObject Members

		public prfpacketoptions() : base() { }

		#region Schema
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		// This method statically initializes the prfpacketoptions table.
		internal static TableDefinition initTableDef() {
			// Each Property string must name a private field exactly. prfpacketoptionsnum is the
			// only primary column, and all six have MaxNumKey 0.
			ColumnDefinition[] columnDefs = new ColumnDefinition[6] {
				new ColumnDefinition("prfpacketoptionsnum", DataType.Integer) {
					Property = "_prfpacketoptionsnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				}, // prfpacketoptionsnum
				new ColumnDefinition("fpmcategorylabel", DataType.Char, 255) {
					Property = "_fpmcategorylabel",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // fpmcategorylabel
				new ColumnDefinition("fpmpacketlabel", DataType.Char, 255) {
					Property = "_fpmpacketlabel",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // fpmpacketlabel
				new ColumnDefinition("fpmlanguagelabel", DataType.Char, 255) {
					Property = "_fpmlanguagelabel",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // fpmlanguagelabel
				new ColumnDefinition("fpminterfacetrans", DataType.Integer) {
					Property = "_fpminterfacetrans",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // fpminterfacetrans
				new ColumnDefinition("flags", DataType.Integer) {
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}, // flags
			}; // columnList;
			// The index list is empty, so this definition declares no index on
			// prfpacketoptionsnum. prfpacketcategory, by contrast, declares a unique index on its
			// key.
			IndexDefinition[] indexDefs = new IndexDefinition[0] { 
				}; // indexList
			// The table goes in DbSpace.DATA under schema dranerel, like the other packet tables.
			return new TableDefinition(
				tableName: "prfpacketoptions",
				columns: columnDefs,
				indexes: indexDefs,
				dbspace: DbSpace.DATA,
				dataObjectType: typeof(prfpacketoptions),
				schemaName: "dranerel");
		} // InitTableDef

		// This class provides simple references to the database column names for
		// the prfpacketoptions table.
		public static class Columns
		{
			/// <summary>
			/// Each name passed here must be one of the six names in columnDefs, because the column
			/// object is looked up in _tableDef.
			/// </summary>
			public static readonly IntegerColumn PRFPACKETOPTIONSNUM = DatabaseColumn.Create<IntegerColumn>("prfpacketoptionsnum", _tableDef);
			public static readonly CharColumn FPMCATEGORYLABEL = DatabaseColumn.Create<CharColumn>("fpmcategorylabel", _tableDef);
			public static readonly CharColumn FPMPACKETLABEL = DatabaseColumn.Create<CharColumn>("fpmpacketlabel", _tableDef);
			public static readonly CharColumn FPMLANGUAGELABEL = DatabaseColumn.Create<CharColumn>("fpmlanguagelabel", _tableDef);
			public static readonly IntegerColumn FPMINTERFACETRANS = DatabaseColumn.Create<IntegerColumn>("fpminterfacetrans", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the six columns in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PRFPACKETOPTIONSNUM, FPMCATEGORYLABEL, FPMPACKETLABEL, FPMLANGUAGELABEL, FPMINTERFACETRANS, FLAGS });
		} // Columns

		// This class provides a way for modules to enumerate the column names in the table independent of the corresponding column objects.
		public static class ColumnNames
		{
			/// <summary>
			/// These constants repeat the literal names used in columnDefs, Columns and the
			/// setters, so renaming a column means changing all four places.
			/// </summary>
			public const string PRFPACKETOPTIONSNUM = "prfpacketoptionsnum";
			public const string FPMCATEGORYLABEL = "fpmcategorylabel";
			public const string FPMPACKETLABEL = "fpmpacketlabel";
			public const string FPMLANGUAGELABEL = "fpmlanguagelabel";
			public const string FPMINTERFACETRANS = "fpminterfacetrans";
			public const string FLAGS = "flags";
		} // Column Names
		#endregion // Schema

	} // Class prfpacketoptions
} // Namespace FenteLor
