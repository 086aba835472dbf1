/*
 * Maps one xferdoctypemap row, made of four numeric columns and the fixed-length recitemtypename,
 * to an object. Its properties write through setFieldIfDifferent, and InitializeColumns passes the
 * backing fields by reference to the mapper. The static TableDefinition from initTableDef, built
 * once at type initialization and returned by GetTableDefinition, marks no column primary. It
 * indexes rows by xferpackagenum without a uniqueness rule. The nested Columns and ColumnNames
 * classes expose the same five names as typed columns and as constants, and SetMaxnumKey is empty,
 * so every value comes from the caller or the mapper.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	#region xferdoctypemap

	/// <summary>Represents one row of the xferdoctypemap table in the database (TABLE).</summary>
	[Serializable]
	public sealed class xferdoctypemap : DataObject
	{
		#region Private Variables

		/// <summary>
		/// Numeric fields start at zero until set or mapped; nothing in this class assigns them
		/// otherwise.
		/// </summary>
		private long _xferpackagenum;
		private long _itemtypenum;
		private long _recitemtypenum;
		private long _fieldrequired;
		private static string _tableName;

		#endregion

		#region Constructors

		public xferdoctypemap()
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

		public long recitemtypenum
		{
			get{ return _recitemtypenum; }
			set{ setFieldIfDifferent( ref _recitemtypenum, value, "recitemtypenum" ); }
		}

		/// <summary>
		/// recitemtypename starts at Common.Default's string default until it is set or mapped.
		/// </summary>
		private string _recitemtypename = Common.Default.ONBASE_DEFAULT_STRING;

		public string recitemtypename
		{
			get{ return _recitemtypename; }
			set{ setFieldIfDifferent( ref _recitemtypename, value, "recitemtypename" ); }
		}

		public long fieldrequired
		{
			get{ return _fieldrequired; }
			set{ setFieldIfDifferent( ref _fieldrequired, value, "fieldrequired" ); }
		}
		#endregion

		#region DataObject specific
		public static string TableName
		{
			get
			{
				// Resolves once to "xferdoctypemap", the class name, which equals the table name
				// given in initTableDef.
				if( _tableName == null )
					_tableName = typeof( xferdoctypemap ).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Order follows Columns.All and initTableDef; by-ref fields are written directly, so
		/// loading does not pass through the property setters.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder
				.SetMapAction( delegate( IDataObjectMapper objectMapper )
				{
					objectMapper.MapColumn( ref _xferpackagenum, Columns.XFERPACKAGENUM );
					objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
					objectMapper.MapColumn( ref _recitemtypenum, Columns.RECITEMTYPENUM );
					objectMapper.MapColumn( ref _recitemtypename, Columns.RECITEMTYPENAME );
					objectMapper.MapColumn( ref _fieldrequired, Columns.FIELDREQUIRED );
				} );
		}

		/// <summary>
		/// No key is produced: no column is primary and every MaxNumKey is 0.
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
		/// Columns reads this field, so first use of Columns forces this initializer to run before
		/// the column objects are created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region Static Columns
		public static class Columns
		{
			public static readonly IntegerColumn XFERPACKAGENUM = DatabaseColumn.Create<IntegerColumn>( "xferpackagenum", _tableDef );
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
			public static readonly IntegerColumn RECITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "recitemtypenum", _tableDef );
			public static readonly CharColumn RECITEMTYPENAME = DatabaseColumn.Create<CharColumn>( "recitemtypename", _tableDef );
			public static readonly IntegerColumn FIELDREQUIRED = DatabaseColumn.Create<IntegerColumn>( "fieldrequired", _tableDef );

			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { 
				 XFERPACKAGENUM, 
				 ITEMTYPENUM, 
				 RECITEMTYPENUM, 
				 RECITEMTYPENAME, 
				 FIELDREQUIRED }
				);
		}
		#endregion // Static Columns

		#region Column Names

		public static class ColumnNames
		{
			public const string XFERPACKAGENUM = "xferpackagenum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string RECITEMTYPENUM = "recitemtypenum";
			public const string RECITEMTYPENAME = "recitemtypename";
			public const string FIELDREQUIRED = "fieldrequired";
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
			ColumnDefinition c_recitemtypenum = new ColumnDefinition( "recitemtypenum", DataType.Integer )
			{
				Property = "_recitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			// recitemtypename is the only string column, declared fixed-length with length 100.
			ColumnDefinition c_recitemtypename = new ColumnDefinition( "recitemtypename", DataType.StringFixedLength, 100 )
			{
				Property = "_recitemtypename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_fieldrequired = new ColumnDefinition( "fieldrequired", DataType.Integer )
			{
				Property = "_fieldrequired", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			// The index holds xferpackagenum alone and is not declared unique, so several rows may
			// share one xferpackagenum value.
			IndexDefinition xferdoctypemap1 = new IndexDefinition( "xferdoctypemap1", new ColumnDefinition[] { c_xferpackagenum }, DbSpace.data );
			// Column order here is the order used by Columns.All and the map action.
			return new TableDefinition( "xferdoctypemap", new ColumnDefinition[] { c_xferpackagenum, c_itemtypenum, c_recitemtypenum, c_recitemtypename, c_fieldrequired }, new IndexDefinition[] { xferdoctypemap1 }, DbSpace.data, typeof( xferdoctypemap ), "dranerel" );
		}

		#endregion // TableDef / initTableDef

		#endregion // Static/shared Column Information
	}
	#endregion
}
