/*
 * Maps one xferdocattributes row, made of two numeric columns, to an object. Its properties write
 * through setFieldIfDifferent, and InitializeColumns passes both backing fields by reference to
 * the mapper. The static TableDefinition from initTableDef marks neither column primary and
 * indexes both together without declaring the index unique. It places the table and index in
 * DbSpace.indexes rather than DbSpace.data. SetMaxnumKey is empty, so both values come from the
 * caller or the mapper.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	#region xferdocattributes

	/// <summary>Represents one row of the xferdocattributes table in the database (TABLE).</summary>
	[Serializable]
	public sealed class xferdocattributes : DataObject
	{
		#region Private Variables

		/// <summary>
		/// Both start at zero until they are set or loaded.
		/// </summary>
		private long _itemnum;
		private long _nonauthority;
		private static string _tableName;

		#endregion

		#region Constructors

		public xferdocattributes()
		{
		}
		#endregion

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region public properties
		public long itemnum
		{
			get{ return _itemnum; }
			set{ setFieldIfDifferent( ref _itemnum, value, "itemnum" ); }
		}

		public long nonauthority
		{
			get{ return _nonauthority; }
			set{ setFieldIfDifferent( ref _nonauthority, value, "nonauthority" ); }
		}
		#endregion

		#region DataObject specific
		public static string TableName
		{
			get
			{
				if( _tableName == null )
					_tableName = typeof( xferdocattributes ).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Both fields go by ref, so a loaded row fills them without calling the setters.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder
				.SetMapAction( delegate( IDataObjectMapper objectMapper )
				{
					objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
					objectMapper.MapColumn( ref _nonauthority, Columns.NONAUTHORITY );
				} );
		}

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
		/// Built once at type initialization and read by Columns, which forces this initializer to
		/// run first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region Static Columns
		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );
			public static readonly IntegerColumn NONAUTHORITY = DatabaseColumn.Create<IntegerColumn>( "nonauthority", _tableDef );

			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { 
				 ITEMNUM, 
				 NONAUTHORITY }
				);
		}
		#endregion // Static Columns

		#region Column Names

		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string NONAUTHORITY = "nonauthority";
		}

		#endregion // Column Names

		#region TableDef / initTableDef

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition c_itemnum = new ColumnDefinition( "itemnum", DataType.Integer )
			{
				Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_nonauthority = new ColumnDefinition( "nonauthority", DataType.Integer )
			{
				Property = "_nonauthority", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			// The index lists itemnum before nonauthority and is not marked unique, so the same
			// pair may occur in more than one row.
			IndexDefinition xferdocattributes1 = new IndexDefinition( "xferdocattributes1", new ColumnDefinition[] { c_itemnum, c_nonauthority }, DbSpace.indexes );
			// Unlike the other tables here, both this table and its index are placed in
			// DbSpace.indexes.
			return new TableDefinition( "xferdocattributes", new ColumnDefinition[] { c_itemnum, c_nonauthority }, new IndexDefinition[] { xferdocattributes1 }, DbSpace.indexes, typeof( xferdocattributes ), "dranerel" );
		}

		#endregion // TableDef / initTableDef

		#endregion // Static/shared Column Information
	}
	#endregion
}
