/*
 * Maps three database tables to serializable DataObject classes whose fields the base class reads
 * and writes by column. In each class, a static initTableDef builds one TableDefinition that holds
 * the columns, their types, lengths, primary flags and indexes. The nested Columns class then
 * creates typed column objects against that shared definition. InitializeColumns binds each
 * private field by ref to its column object so the mapper can fill or read it. Property setters
 * pass the field, the new value and the column name to the base class's setFieldIfDifferent. Only
 * the first class creates a key: SetMaxnumKey fills its primary column when it is still zero.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;
// Disabling warnings for AutoProperty and FieldCanBeMadeReadOnly
#pragma warning disable RECS0022
#pragma warning disable RECS0059
namespace FenteLor {
	/// <summary>
	/// Row of rcmcvrshttemplatedtl with nine columns, eight of them integers, keyed on
	/// rcmcvrshttpldtnum and not on the similarly named rcmcvrshttpldtlnum.
	/// </summary>
	[Serializable]
	public sealed class rcmcvrshttemplatedtl : DataObject
	{
		private long _rcmcvrshttpldtlnum;
		private long _rcmcvrshttmplnum;
		private long _rcmcvrtmplfldnum;
		private long _rcmcvrshtleftmarginnum;
		private long _rcmcvrshttopmarginnum;
		private long _rcmtemplatefieldprop;
		private long _rcmfieldcoltype;
		/// <summary>
		/// String fields start at the shared default string, not null, so a new unsaved row already
		/// has a value for its char column.
		/// </summary>
		private string _rcmfieldcolname = Default.ONBASE_DEFAULT_STRING;
		private long _rcmcvrshttpldtnum;

		/// <summary>
		/// Hands the base class the single static definition, so every instance of this class
		/// shares one set of column metadata.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long rcmcvrshttpldtlnum
		{
			get { return _rcmcvrshttpldtlnum; }
			// The name passed here is the same string as ColumnNames.RCMCVRSHTTPLDTLNUM, and the
			// other setters follow the same pattern; a renamed column must be changed in both
			// places.
			set { setFieldIfDifferent( ref _rcmcvrshttpldtlnum, value, "rcmcvrshttpldtlnum" ); }
		}
		public long rcmcvrshttmplnum
		{
			get { return _rcmcvrshttmplnum; }
			set { setFieldIfDifferent( ref _rcmcvrshttmplnum, value, "rcmcvrshttmplnum" ); }
		}
		public long rcmcvrtmplfldnum
		{
			get { return _rcmcvrtmplfldnum; }
			set { setFieldIfDifferent( ref _rcmcvrtmplfldnum, value, "rcmcvrtmplfldnum" ); }
		}
		public long rcmcvrshtleftmarginnum
		{
			get { return _rcmcvrshtleftmarginnum; }
			set { setFieldIfDifferent( ref _rcmcvrshtleftmarginnum, value, "rcmcvrshtleftmarginnum" ); }
		}
		public long rcmcvrshttopmarginnum
		{
			get { return _rcmcvrshttopmarginnum; }
			set { setFieldIfDifferent( ref _rcmcvrshttopmarginnum, value, "rcmcvrshttopmarginnum" ); }
		}
		public long rcmtemplatefieldprop
		{
			get { return _rcmtemplatefieldprop; }
			set { setFieldIfDifferent( ref _rcmtemplatefieldprop, value, "rcmtemplatefieldprop" ); }
		}
		public long rcmfieldcoltype
		{
			get { return _rcmfieldcoltype; }
			set { setFieldIfDifferent( ref _rcmfieldcoltype, value, "rcmfieldcoltype" ); }
		}
		public string rcmfieldcolname
		{
			get { return _rcmfieldcolname; }
			set { setFieldIfDifferent( ref _rcmfieldcolname, value, "rcmfieldcolname" ); }
		}
		public long rcmcvrshttpldtnum
		{
			get { return _rcmcvrshttpldtnum; }
			set { setFieldIfDifferent( ref _rcmcvrshttpldtnum, value, "rcmcvrshttpldtnum" ); }
		}

		// Helps reduce typos when using this table in DMQL queries.
		private static string _tableName;
		public static string TableName
		{
			get
			{
				// The value is computed on the first read and cached; it is always the class name,
				// which matches the table name given to the TableDefinition.
				if ( _tableName == null )
				{
					_tableName = typeof( rcmcvrshttemplatedtl ).Name;
				}
				return _tableName;
			}
		}

		// Column metadata accessible outside of the reflection based initialization.
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Each column object reads _tableDef, so these fields depend on the outer class's static
		/// field initializer having built the definition first.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn RCMCVRSHTTPLDTLNUM = DatabaseColumn.Create<IntegerColumn>( "rcmcvrshttpldtlnum", _tableDef );
			public static readonly IntegerColumn RCMCVRSHTTMPLNUM = DatabaseColumn.Create<IntegerColumn>( "rcmcvrshttmplnum", _tableDef );
			public static readonly IntegerColumn RCMCVRTMPLFLDNUM = DatabaseColumn.Create<IntegerColumn>( "rcmcvrtmplfldnum", _tableDef );
			public static readonly IntegerColumn RCMCVRSHTLEFTMARGINNUM = DatabaseColumn.Create<IntegerColumn>( "rcmcvrshtleftmarginnum", _tableDef );
			public static readonly IntegerColumn RCMCVRSHTTOPMARGINNUM = DatabaseColumn.Create<IntegerColumn>( "rcmcvrshttopmarginnum", _tableDef );
			public static readonly IntegerColumn RCMTEMPLATEFIELDPROP = DatabaseColumn.Create<IntegerColumn>( "rcmtemplatefieldprop", _tableDef );
			public static readonly IntegerColumn RCMFIELDCOLTYPE = DatabaseColumn.Create<IntegerColumn>( "rcmfieldcoltype", _tableDef );
			public static readonly CharColumn RCMFIELDCOLNAME = DatabaseColumn.Create<CharColumn>( "rcmfieldcolname", _tableDef );
			public static readonly IntegerColumn RCMCVRSHTTPLDTNUM = DatabaseColumn.Create<IntegerColumn>( "rcmcvrshttpldtnum", _tableDef );
			/// <summary>
			/// Lists the nine columns in the same order as the array passed to TableDefinition in
			/// initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { RCMCVRSHTTPLDTLNUM, RCMCVRSHTTMPLNUM, RCMCVRTMPLFLDNUM, RCMCVRSHTLEFTMARGINNUM, RCMCVRSHTTOPMARGINNUM, RCMTEMPLATEFIELDPROP, RCMFIELDCOLTYPE, RCMFIELDCOLNAME, RCMCVRSHTTPLDTNUM } );
		}
		/// <summary>
		/// Plain string constants for code that needs a column name at compile time instead of a
		/// typed column object.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMCVRSHTTPLDTLNUM = "rcmcvrshttpldtlnum";
			public const string RCMCVRSHTTMPLNUM = "rcmcvrshttmplnum";
			public const string RCMCVRTMPLFLDNUM = "rcmcvrtmplfldnum";
			public const string RCMCVRSHTLEFTMARGINNUM = "rcmcvrshtleftmarginnum";
			public const string RCMCVRSHTTOPMARGINNUM = "rcmcvrshttopmarginnum";
			public const string RCMTEMPLATEFIELDPROP = "rcmtemplatefieldprop";
			public const string RCMFIELDCOLTYPE = "rcmfieldcoltype";
			public const string RCMFIELDCOLNAME = "rcmfieldcolname";
			public const string RCMCVRSHTTPLDTNUM = "rcmcvrshttpldtnum";
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The mapper receives each field by ref, so it can write values straight into this
			// instance on load and read them back on save; a field left out here would not be
			// mapped.
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _rcmcvrshttpldtlnum, Columns.RCMCVRSHTTPLDTLNUM );
				objectMapper.MapColumn( ref _rcmcvrshttmplnum, Columns.RCMCVRSHTTMPLNUM );
				objectMapper.MapColumn( ref _rcmcvrtmplfldnum, Columns.RCMCVRTMPLFLDNUM );
				objectMapper.MapColumn( ref _rcmcvrshtleftmarginnum, Columns.RCMCVRSHTLEFTMARGINNUM );
				objectMapper.MapColumn( ref _rcmcvrshttopmarginnum, Columns.RCMCVRSHTTOPMARGINNUM );
				objectMapper.MapColumn( ref _rcmtemplatefieldprop, Columns.RCMTEMPLATEFIELDPROP );
				objectMapper.MapColumn( ref _rcmfieldcoltype, Columns.RCMFIELDCOLTYPE );
				objectMapper.MapColumn( ref _rcmfieldcolname, Columns.RCMFIELDCOLNAME );
				objectMapper.MapColumn( ref _rcmcvrshttpldtnum, Columns.RCMCVRSHTTPLDTNUM );
			} );
		}

		// Max num handling.
		public override void SetMaxnumKey( string dataSourceName )
		{
			// Zero is the unset value of a long field, so a key is only generated for a new row,
			// and a key already set, such as one loaded from the database, is left alone.
			if ( rcmcvrshttpldtnum == 0 )
			{
				// The setter is used instead of the field, so the new key goes through
				// setFieldIfDifferent like any other change.
				rcmcvrshttpldtnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.RevenueCycleManagementCVRSheetTemplateDetailsNum );
			}
		}
		/// <summary>
		/// Returns false, so the standard key path applies, and SetMaxnumKey above is where this
		/// class fills its key.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		/// <summary>
		/// Builds the table's metadata in column order: each ColumnDefinition gets a database name,
		/// a data type and, for char columns, a length.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var colCvrshttpldtlnum = new ColumnDefinition( "rcmcvrshttpldtlnum", DataType.Integer );
			// Property names the private backing field, not the public property.
			colCvrshttpldtlnum.Property = "_rcmcvrshttpldtlnum";
			colCvrshttpldtlnum.IsPrimary = false;
			colCvrshttpldtlnum.IsIdentity = false;
			colCvrshttpldtlnum.MaxNumKey = 0;

			var colCvrshttmplnum = new ColumnDefinition( "rcmcvrshttmplnum", DataType.Integer );
			colCvrshttmplnum.Property = "_rcmcvrshttmplnum";
			colCvrshttmplnum.IsPrimary = false;
			colCvrshttmplnum.IsIdentity = false;
			colCvrshttmplnum.MaxNumKey = 0;

			var colCvrtmplfldnum = new ColumnDefinition( "rcmcvrtmplfldnum", DataType.Integer );
			colCvrtmplfldnum.Property = "_rcmcvrtmplfldnum";
			colCvrtmplfldnum.IsPrimary = false;
			colCvrtmplfldnum.IsIdentity = false;
			colCvrtmplfldnum.MaxNumKey = 0;

			var colCvrshtleftmarginnum = new ColumnDefinition( "rcmcvrshtleftmarginnum", DataType.Integer );
			colCvrshtleftmarginnum.Property = "_rcmcvrshtleftmarginnum";
			colCvrshtleftmarginnum.IsPrimary = false;
			colCvrshtleftmarginnum.IsIdentity = false;
			colCvrshtleftmarginnum.MaxNumKey = 0;

			var colCvrshttopmarginnum = new ColumnDefinition( "rcmcvrshttopmarginnum", DataType.Integer );
			colCvrshttopmarginnum.Property = "_rcmcvrshttopmarginnum";
			colCvrshttopmarginnum.IsPrimary = false;
			colCvrshttopmarginnum.IsIdentity = false;
			colCvrshttopmarginnum.MaxNumKey = 0;

			var colTemplatefieldprop = new ColumnDefinition( "rcmtemplatefieldprop", DataType.Integer );
			colTemplatefieldprop.Property = "_rcmtemplatefieldprop";
			colTemplatefieldprop.IsPrimary = false;
			colTemplatefieldprop.IsIdentity = false;
			colTemplatefieldprop.MaxNumKey = 0;

			var colFieldcoltype = new ColumnDefinition( "rcmfieldcoltype", DataType.Integer );
			colFieldcoltype.Property = "_rcmfieldcoltype";
			colFieldcoltype.IsPrimary = false;
			colFieldcoltype.IsIdentity = false;
			colFieldcoltype.MaxNumKey = 0;

			// The char column has a length of 23, the same length the fields table gives its
			// rcmfieldcolname column.
			var colFieldcolname = new ColumnDefinition( "rcmfieldcolname", DataType.Char, 23 );
			colFieldcolname.Property = "_rcmfieldcolname";
			colFieldcolname.IsPrimary = false;
			colFieldcolname.IsIdentity = false;
			colFieldcolname.MaxNumKey = 0;

			var colCvrshttpldtnum = new ColumnDefinition( "rcmcvrshttpldtnum", DataType.Integer );
			colCvrshttpldtnum.Property = "_rcmcvrshttpldtnum";
			// This is the only primary column in the class. Its MaxNumKey below is the only
			// nonzero one, and it matches the key that SetMaxnumKey fills.
			colCvrshttpldtnum.IsPrimary = true;
			colCvrshttpldtnum.IsIdentity = false;
			colCvrshttpldtnum.MaxNumKey = 1078;
			// There are three single-column, non-unique indexes: on the template number, on the
			// template field number, and on the primary column.
			var idxCvrshttemplatedtl2 = new IndexDefinition( "rcmcvrshttemplatedtl2", new [] { colCvrshttmplnum }, DbSpace.BPM );
			var idxCvrshttemplatedtl3 = new IndexDefinition( "rcmcvrshttemplatedtl3", new [] { colCvrtmplfldnum }, DbSpace.BPM );
			var idxCvrshttemplatedtl4 = new IndexDefinition( "rcmcvrshttemplatedtl4", new [] { colCvrshttpldtnum }, DbSpace.BPM );

			// The column and index arrays go in together with the storage space, the mapped type
			// and a final string argument.
			return new TableDefinition( "rcmcvrshttemplatedtl",
				new [] { colCvrshttpldtlnum, colCvrshttmplnum, colCvrtmplfldnum, colCvrshtleftmarginnum, colCvrshttopmarginnum, colTemplatefieldprop, colFieldcoltype, colFieldcolname, colCvrshttpldtnum },
				new [] { idxCvrshttemplatedtl2, idxCvrshttemplatedtl3, idxCvrshttemplatedtl4 },
				DbSpace.BPM, typeof( rcmcvrshttemplatedtl ), "dranerel" );
		}
	}
	/// <summary>
	/// Row of rcmcvrshttemplatefields, keyed on rcmcvrtmplfldnum, with a display name, a column
	/// name and a column type.
	/// </summary>
	[Serializable]
	public sealed class rcmcvrshttemplatefields : DataObject
	{
		private long _rcmcvrtmplfldnum;
		/// <summary>
		/// The display name starts at the shared default string; the column allows up to 50
		/// characters.
		/// </summary>
		private string _rcmfielddisplayname = Default.ONBASE_DEFAULT_STRING;
		private string _rcmfieldcolname = Default.ONBASE_DEFAULT_STRING;
		private long _rcmfieldcoltype;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long rcmcvrtmplfldnum
		{
			get { return _rcmcvrtmplfldnum; }
			set { setFieldIfDifferent( ref _rcmcvrtmplfldnum, value, "rcmcvrtmplfldnum" ); }
		}
		public string rcmfielddisplayname
		{
			get { return _rcmfielddisplayname; }
			set { setFieldIfDifferent( ref _rcmfielddisplayname, value, "rcmfielddisplayname" ); }
		}
		public string rcmfieldcolname
		{
			get { return _rcmfieldcolname; }
			set { setFieldIfDifferent( ref _rcmfieldcolname, value, "rcmfieldcolname" ); }
		}
		public long rcmfieldcoltype
		{
			get { return _rcmfieldcoltype; }
			set { setFieldIfDifferent( ref _rcmfieldcoltype, value, "rcmfieldcoltype" ); }
		}

		// Helps reduce typos when using this table in DMQL queries.
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof( rcmcvrshttemplatefields ).Name;
				}
				return _tableName;
			}
		}

		// Column metadata accessible outside of the reflection based initialization.
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly IntegerColumn RCMCVRTMPLFLDNUM = DatabaseColumn.Create<IntegerColumn>( "rcmcvrtmplfldnum", _tableDef );
			public static readonly CharColumn RCMFIELDDISPLAYNAME = DatabaseColumn.Create<CharColumn>( "rcmfielddisplayname", _tableDef );
			public static readonly CharColumn RCMFIELDCOLNAME = DatabaseColumn.Create<CharColumn>( "rcmfieldcolname", _tableDef );
			public static readonly IntegerColumn RCMFIELDCOLTYPE = DatabaseColumn.Create<IntegerColumn>( "rcmfieldcoltype", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { RCMCVRTMPLFLDNUM, RCMFIELDDISPLAYNAME, RCMFIELDCOLNAME, RCMFIELDCOLTYPE } );
		}
		public static class ColumnNames
		{
			public const string RCMCVRTMPLFLDNUM = "rcmcvrtmplfldnum";
			public const string RCMFIELDDISPLAYNAME = "rcmfielddisplayname";
			public const string RCMFIELDCOLNAME = "rcmfieldcolname";
			public const string RCMFIELDCOLTYPE = "rcmfieldcoltype";
		}

		/// <summary>
		/// Maps the four fields in the same order as Columns.All and the definition array.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _rcmcvrtmplfldnum, Columns.RCMCVRTMPLFLDNUM );
				objectMapper.MapColumn( ref _rcmfielddisplayname, Columns.RCMFIELDDISPLAYNAME );
				objectMapper.MapColumn( ref _rcmfieldcolname, Columns.RCMFIELDCOLNAME );
				objectMapper.MapColumn( ref _rcmfieldcoltype, Columns.RCMFIELDCOLTYPE );
			} );
		}

		// Max num handling.
		public override void SetMaxnumKey( string dataSourceName )
		{
			// No maxnum columns.
		}
		/// <summary>
		/// Returns false. SetMaxnumKey above does nothing, so keys for this table are never
		/// generated here and must be set by the caller.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		internal static TableDefinition initTableDef()
		{
			var colCvrtmplfldnum = new ColumnDefinition( "rcmcvrtmplfldnum", DataType.Integer );
			colCvrtmplfldnum.Property = "_rcmcvrtmplfldnum";
			// The primary column also has a unique index, built below, so duplicate template field
			// numbers are rejected at that index.
			colCvrtmplfldnum.IsPrimary = true;
			colCvrtmplfldnum.IsIdentity = false;
			colCvrtmplfldnum.MaxNumKey = 0;

			var colFielddisplayname = new ColumnDefinition( "rcmfielddisplayname", DataType.Char, 50 );
			colFielddisplayname.Property = "_rcmfielddisplayname";
			colFielddisplayname.IsPrimary = false;
			colFielddisplayname.IsIdentity = false;
			colFielddisplayname.MaxNumKey = 0;

			var colFieldcolname = new ColumnDefinition( "rcmfieldcolname", DataType.Char, 23 );
			colFieldcolname.Property = "_rcmfieldcolname";
			colFieldcolname.IsPrimary = false;
			colFieldcolname.IsIdentity = false;
			colFieldcolname.MaxNumKey = 0;

			var colFieldcoltype = new ColumnDefinition( "rcmfieldcoltype", DataType.Integer );
			colFieldcoltype.Property = "_rcmfieldcoltype";
			colFieldcoltype.IsPrimary = false;
			colFieldcoltype.IsIdentity = false;
			colFieldcoltype.MaxNumKey = 0;
			var idxCvrshttemplatefields1 = new IndexDefinition( "rcmcvrshttemplatefields1", new [] { colCvrtmplfldnum }, DbSpace.CACHE );
			// Setting IsUnique after construction marks this as the class's only unique index.
			idxCvrshttemplatefields1.IsUnique = true;

			// Both the table and its index use the CACHE space, while the detail table uses BPM.
			return new TableDefinition( "rcmcvrshttemplatefields",
				new [] { colCvrtmplfldnum, colFielddisplayname, colFieldcolname, colFieldcoltype },
				new [] { idxCvrshttemplatefields1 },
				DbSpace.CACHE, typeof( rcmcvrshttemplatefields ), "dranerel" );
		}
	}
	/// <summary>
	/// Row of rcmdefaultfocuscolumn, which pairs two integer numbers with a column name of up to 50
	/// characters.
	/// </summary>
	[Serializable]
	public sealed class rcmdefaultfocuscolumn : DataObject
	{
		private long _interfacenum;
		private long _userdefinednum;
		/// <summary>
		/// Starts at the shared default string, not null.
		/// </summary>
		private string _rcmcolumnname = Default.ONBASE_DEFAULT_STRING;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long interfacenum
		{
			get { return _interfacenum; }
			set { setFieldIfDifferent( ref _interfacenum, value, "interfacenum" ); }
		}
		public long userdefinednum
		{
			get { return _userdefinednum; }
			set { setFieldIfDifferent( ref _userdefinednum, value, "userdefinednum" ); }
		}
		public string rcmcolumnname
		{
			get { return _rcmcolumnname; }
			set { setFieldIfDifferent( ref _rcmcolumnname, value, "rcmcolumnname" ); }
		}

		// Helps reduce typos when using this table in DMQL queries.
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof( rcmdefaultfocuscolumn ).Name;
				}
				return _tableName;
			}
		}

		// Column metadata accessible outside of the reflection based initialization.
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly IntegerColumn INTERFACENUM = DatabaseColumn.Create<IntegerColumn>( "interfacenum", _tableDef );
			public static readonly IntegerColumn USERDEFINEDNUM = DatabaseColumn.Create<IntegerColumn>( "userdefinednum", _tableDef );
			public static readonly CharColumn RCMCOLUMNNAME = DatabaseColumn.Create<CharColumn>( "rcmcolumnname", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { INTERFACENUM, USERDEFINEDNUM, RCMCOLUMNNAME } );
		}
		public static class ColumnNames
		{
			public const string INTERFACENUM = "interfacenum";
			public const string USERDEFINEDNUM = "userdefinednum";
			public const string RCMCOLUMNNAME = "rcmcolumnname";
		}

		/// <summary>
		/// Binds the three fields by ref, in the same order as Columns.All.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _interfacenum, Columns.INTERFACENUM );
				objectMapper.MapColumn( ref _userdefinednum, Columns.USERDEFINEDNUM );
				objectMapper.MapColumn( ref _rcmcolumnname, Columns.RCMCOLUMNNAME );
			} );
		}

		// Max num handling.
		public override void SetMaxnumKey( string dataSourceName )
		{
			// No maxnum columns.
		}
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		/// <summary>
		/// No column is marked primary and no MaxNumKey is set, which matches the empty
		/// SetMaxnumKey above.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var colInterfacenum = new ColumnDefinition( "interfacenum", DataType.Integer );
			colInterfacenum.Property = "_interfacenum";
			colInterfacenum.IsPrimary = false;
			colInterfacenum.IsIdentity = false;
			colInterfacenum.MaxNumKey = 0;

			var colUserdefinednum = new ColumnDefinition( "userdefinednum", DataType.Integer );
			colUserdefinednum.Property = "_userdefinednum";
			colUserdefinednum.IsPrimary = false;
			colUserdefinednum.IsIdentity = false;
			colUserdefinednum.MaxNumKey = 0;

			var colRcmcolumnname = new ColumnDefinition( "rcmcolumnname", DataType.Char, 50 );
			colRcmcolumnname.Property = "_rcmcolumnname";
			colRcmcolumnname.IsPrimary = false;
			colRcmcolumnname.IsIdentity = false;
			colRcmcolumnname.MaxNumKey = 0;

			// An empty IndexDefinition array is passed, so this table is defined with no indexes
			// at all.
			return new TableDefinition( "rcmdefaultfocuscolumn",
				new [] { colInterfacenum, colUserdefinednum, colRcmcolumnname },
				new IndexDefinition[0],
				DbSpace.CACHE, typeof( rcmdefaultfocuscolumn ), "dranerel" );
		}
	}
}
