/*
 * Maps one xferconditionalkeys row, made of five numeric columns and one fixed-length string, to
 * an object. Its properties write through setFieldIfDifferent, and InitializeColumns hands the
 * backing fields by reference to the mapper. The static TableDefinition from initTableDef, built
 * once at type initialization and returned by GetTableDefinition, marks no column as primary. It
 * defines a single index on xferpackagenum that is not declared unique, so many rows can share one
 * package number. SetMaxnumKey does nothing, so every value, including xferpackagenum, comes from
 * the caller or from the mapper.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	#region xferconditionalkeys

	/// <summary>Represents one row of the xferconditionalkeys table in the database (TABLE).</summary>
	[Serializable]
	public sealed class xferconditionalkeys : DataObject
	{
		#region Private Variables

		/// <summary>
		/// Numeric backing fields start at zero until they are set or mapped.
		/// </summary>
		private long _xferpackagenum;
		private long _itemtypenum;
		private long _keytypenum;
		private long _xfercondition;
		private long _flags;
		private static string _tableName;

		#endregion

		#region Constructors

		public xferconditionalkeys()
		{
		}
		#endregion

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region public properties
		public long xferpackagenum
		{
			get{ return _xferpackagenum; }
			set{ setFieldIfDifferent( ref _xferpackagenum, value, "xferpackagenum" ); }
		}

		public long itemtypenum
		{
			get{ return _itemtypenum; }
			set{ setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" ); }
		}

		public long keytypenum
		{
			get{ return _keytypenum; }
			set{ setFieldIfDifferent( ref _keytypenum, value, "keytypenum" ); }
		}

		public long xfercondition
		{
			get{ return _xfercondition; }
			set{ setFieldIfDifferent( ref _xfercondition, value, "xfercondition" ); }
		}

		/// <summary>
		/// keyvaluechar starts at Common.Default's string default, not the language default, until
		/// it is set or mapped.
		/// </summary>
		private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;

		public string keyvaluechar
		{
			get{ return _keyvaluechar; }
			set{ setFieldIfDifferent( ref _keyvaluechar, value, "keyvaluechar" ); }
		}

		public long flags
		{
			get{ return _flags; }
			set{ setFieldIfDifferent( ref _flags, value, "flags" ); }
		}
		#endregion

		#region DataObject specific
		public static string TableName
		{
			get
			{
				if( _tableName == null )
					_tableName = typeof( xferconditionalkeys ).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Mapping order matches Columns.All and initTableDef; fields passed by ref are filled
		/// directly, so loading a row does not go through the property setters.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder
				.SetMapAction( delegate( IDataObjectMapper objectMapper )
				{
					objectMapper.MapColumn( ref _xferpackagenum, Columns.XFERPACKAGENUM );
					objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
					objectMapper.MapColumn( ref _keytypenum, Columns.KEYTYPENUM );
					objectMapper.MapColumn( ref _xfercondition, Columns.XFERCONDITION );
					objectMapper.MapColumn( ref _keyvaluechar, Columns.KEYVALUECHAR );
					objectMapper.MapColumn( ref _flags, Columns.FLAGS );
				} );
		}

		/// <summary>
		/// No key is generated: no column of this table is marked primary, and each MaxNumKey is 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion // DataObject specific

		#region Static/shared Column Information

		/// <summary>
		/// One definition for all instances, built at type initialization; Columns reads it, which
		/// forces this initializer to run first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region Static Columns
		public static class Columns
		{
			public static readonly IntegerColumn XFERPACKAGENUM = DatabaseColumn.Create<IntegerColumn>( "xferpackagenum", _tableDef );
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>( "keytypenum", _tableDef );
			public static readonly IntegerColumn XFERCONDITION = DatabaseColumn.Create<IntegerColumn>( "xfercondition", _tableDef );
			/// <summary>
			/// KEYVALUECHAR is the only CharColumn here; the other five are IntegerColumn.
			/// </summary>
			public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>( "keyvaluechar", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );

			/// <summary>
			/// All holds the six columns in the same order as initTableDef and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { 
				 XFERPACKAGENUM, 
				 ITEMTYPENUM, 
				 KEYTYPENUM, 
				 XFERCONDITION, 
				 KEYVALUECHAR, 
				 FLAGS }
				);
		}
		#endregion // Static Columns

		#region Column Names

		public static class ColumnNames
		{
			public const string XFERPACKAGENUM = "xferpackagenum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string XFERCONDITION = "xfercondition";
			public const string KEYVALUECHAR = "keyvaluechar";
			public const string FLAGS = "flags";
		}

		#endregion // Column Names

		#region TableDef / initTableDef

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition c_xferpackagenum = new ColumnDefinition( "xferpackagenum", DataType.Integer )
			{
				Property = "_xferpackagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_itemtypenum = new ColumnDefinition( "itemtypenum", DataType.Integer )
			{
				Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_keytypenum = new ColumnDefinition( "keytypenum", DataType.Integer )
			{
				Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_xfercondition = new ColumnDefinition( "xfercondition", DataType.Integer )
			{
				Property = "_xfercondition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			// keyvaluechar is declared fixed-length with length 250.
			ColumnDefinition c_keyvaluechar = new ColumnDefinition( "keyvaluechar", DataType.StringFixedLength, 250 )
			{
				Property = "_keyvaluechar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_flags = new ColumnDefinition( "flags", DataType.Integer )
			{
				Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			// No IsUnique is set here, unlike the indexes on synchschedule and usergrouppackage,
			// so this index on xferpackagenum alone does not limit how many rows share a package
			// number.
			IndexDefinition xferconditionalkeys1 = new IndexDefinition( "xferconditionalkeys1", new ColumnDefinition[] { c_xferpackagenum }, DbSpace.data );
			return new TableDefinition( "xferconditionalkeys", new ColumnDefinition[] { c_xferpackagenum, c_itemtypenum, c_keytypenum, c_xfercondition, c_keyvaluechar, c_flags }, new IndexDefinition[] { xferconditionalkeys1 }, DbSpace.data, typeof( xferconditionalkeys ), "dranerel" );
		}

		#endregion // TableDef / initTableDef

		#endregion // Static/shared Column Information
	}
	#endregion
}
