/*
 * Maps rows of the verityftcollxit table, keyed by three integer columns, onto a serializable
 * DataObject. One static TableDefinition from initTableDef backs both the typed Columns
 * descriptors and GetTableDefinition, and InitializeColumns binds each private field by reference
 * to its column. Property writes go through setFieldIfDifferent with the matching column name.
 * SetMaxnumKey is empty here, so callers supply all three key values themselves.
 */
using System;
using Meldanix.Data;
using System.ComponentModel;
using FenteLor;

namespace FenteLor
{
	[Serializable]
	public sealed class verityftcollxit : DataObject
	{
		/// <summary>
		/// Defines utility properties to describe the data model.
		/// </summary>

		private long _vftcollnum;
		private long _itemtypenum;
		private long _institution;
		/// <summary>
		/// Built once by the type initializer and read by Columns during its own static setup, so
		/// initTableDef must not touch Columns or it would see this field still null.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Class to represent the columns in this table
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each descriptor uses the same name string as its ColumnDefinition and its
			/// ColumnNames constant, so renaming a column means changing all three.
			/// </summary>
			public static readonly IntegerColumn VFTCOLLNUM = DatabaseColumn.Create<IntegerColumn>( "vftcollnum", _tableDef );
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "itemtypenum", _tableDef );
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>( "institution", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( VFTCOLLNUM, ITEMTYPENUM, INSTITUTION );
		}

		/// <summary>
		/// Class to represent column names
		/// </summary>
		public static class ColumnNames
		{
			public const string VFTCOLLNUM = "vftcollnum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string INSTITUTION = "institution";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region - Properties for Columns -

		public long vftcollnum
		{
			get { return _vftcollnum; }
			set { setFieldIfDifferent( ref _vftcollnum, value, "vftcollnum" ); }
		}

		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum" ); }
		}

		public long institution
		{
			get { return _institution; }
			set { setFieldIfDifferent( ref _institution, value, "institution" ); }
		}
		#endregion Properties

		#region - TableName -
		
		/// <summary>
		/// On first read _tableName is null, so typeof(verityftcollxit).Name yields
		/// "verityftcollxit", the same name passed to TableDefinition, and later reads return the
		/// cached string.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(verityftcollxit).Name);
		

		private static string _tableName;

		#endregion

		#region - Static Methods -

		/// <summary>
		/// The mapper receives the backing fields by ref rather than the properties, so values it
		/// assigns do not pass through setFieldIfDifferent; the calls follow the ColumnDefinition
		/// order.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn( ref _vftcollnum, Columns.VFTCOLLNUM );
				objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
				objectMapper.MapColumn( ref _institution, Columns.INSTITUTION );
			} );
		}

        /// <summary>
        /// Generates the column MaxNum Key value if required at time of data insert
        /// </summary>
        /// <param name="dataSourceName">The Datasource Name</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        #region - Data Definition -

        internal static TableDefinition initTableDef()
		{
		// All three columns set IsPrimary, forming one composite key; Property names each backing
		// field as a string, which a field rename does not update.
		ColumnDefinition[] columnDefs = new ColumnDefinition[] {
		new ColumnDefinition("vftcollnum",DataType.Integer) { Property="_vftcollnum",IsPrimary=true,IsIdentity=false},
		new ColumnDefinition("itemtypenum",DataType.Integer) { Property="_itemtypenum",IsPrimary=true,IsIdentity=false},
		new ColumnDefinition("institution",DataType.Integer) { Property="_institution",IsPrimary=true,IsIdentity=false}};
		// The only index picks vftcollnum by array position columnDefs[0], so reordering the array
		// would move it to another column.
		IndexDefinition[] indexDefs = new IndexDefinition[] {
		new IndexDefinition("verityftcollxit1", new ColumnDefinition[] { columnDefs[0]}, DbSpace.Data128)
		};
		return new TableDefinition("verityftcollxit",columnDefs, indexDefs,DbSpace.Data128,typeof(verityftcollxit),"dranerel");
		}
		#endregion

	}
}
