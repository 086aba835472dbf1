/*
 * Maps one usergrouppackage row, made of three numeric columns, to an object. Its properties write
 * through setFieldIfDifferent, and InitializeColumns binds its fields by reference for the data
 * layer. A static TableDefinition, built once by initTableDef at type initialization, marks
 * usergroupnum and xferpackagenum together as the primary key and puts a unique index over that
 * pair. No key is generated: SetMaxnumKey is empty, so the caller supplies both key values before
 * saving.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	#region usergrouppackage

	/// <summary>Represents one row of the usergrouppackage table in the database (TABLE).</summary>
	[Serializable]
	public sealed class usergrouppackage : DataObject
	{
		#region Private Variables

		/// <summary>
		/// All three start at zero, and because SetMaxnumKey does nothing here, a row saved without
		/// setting the two key fields carries zeros in them.
		/// </summary>
		private long _usergroupnum;
		private long _xferpackagenum;
		private long _flags;
		private static string _tableName;

		#endregion

		#region Constructors

		public usergrouppackage()
		{
		}
		#endregion

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region public properties
		public long usergroupnum
		{
			get{ return _usergroupnum; }
			set{ setFieldIfDifferent( ref _usergroupnum, value, "usergroupnum" ); }
		}

		public long xferpackagenum
		{
			get{ return _xferpackagenum; }
			set{ setFieldIfDifferent( ref _xferpackagenum, value, "xferpackagenum" ); }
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
					_tableName = typeof( usergrouppackage ).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Fields go by ref to the mapper, which reads and writes them without calling the property
		/// setters; order matches Columns.All.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder
				.SetMapAction( delegate( IDataObjectMapper objectMapper )
				{
					objectMapper.MapColumn( ref _usergroupnum, Columns.USERGROUPNUM );
					objectMapper.MapColumn( ref _xferpackagenum, Columns.XFERPACKAGENUM );
					objectMapper.MapColumn( ref _flags, Columns.FLAGS );
				} );
		}

		/// <summary>
		/// Leaves the key untouched: both key columns have MaxNumKey 0, and no value is generated
		/// here.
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
		/// Built when the type initializes; the nested Columns class reads it, so its column
		/// objects see a ready definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region Static Columns
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>( "usergroupnum", _tableDef );
			public static readonly IntegerColumn XFERPACKAGENUM = DatabaseColumn.Create<IntegerColumn>( "xferpackagenum", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );

			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { 
				 USERGROUPNUM, 
				 XFERPACKAGENUM, 
				 FLAGS }
				);
		}
		#endregion // Static Columns

		#region Column Names

		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string XFERPACKAGENUM = "xferpackagenum";
			public const string FLAGS = "flags";
		}

		#endregion // Column Names

		#region TableDef / initTableDef

		internal static TableDefinition initTableDef()
		{
			// Both usergroupnum and xferpackagenum are marked primary, so a row is identified by
			// the pair: group 5 with package 7 and group 5 with package 8 are distinct rows.
			ColumnDefinition c_usergroupnum = new ColumnDefinition( "usergroupnum", DataType.Integer )
			{
				Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_xferpackagenum = new ColumnDefinition( "xferpackagenum", DataType.Integer )
			{
				Property = "_xferpackagenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
			};
			ColumnDefinition c_flags = new ColumnDefinition( "flags", DataType.Integer )
			{
				Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
			};
			// The unique index spans the same pair in key order, so it excludes the same pair
			// appearing twice while either number alone may repeat.
			IndexDefinition usergrouppackage1 = new IndexDefinition( "usergrouppackage1", new ColumnDefinition[] { c_usergroupnum, c_xferpackagenum }, DbSpace.data ) { IsUnique = true };
			return new TableDefinition( "usergrouppackage", new ColumnDefinition[] { c_usergroupnum, c_xferpackagenum, c_flags }, new IndexDefinition[] { usergrouppackage1 }, DbSpace.data, typeof( usergrouppackage ), "dranerel" );
		}

		#endregion // TableDef / initTableDef

		#endregion // Static/shared Column Information
	}
	#endregion
}
