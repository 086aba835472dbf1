/*
 * Maps the two-column verityjobs table, pairing a jobnum with an itemnum, onto a serializable
 * DataObject. One static TableDefinition from initTableDef backs the Columns descriptors and
 * GetTableDefinition, and InitializeColumns binds both fields by reference. No column is marked
 * primary and SetMaxnumKey is empty, so callers set both values themselves.
 */
using System;
using Meldanix.Data;
using System.ComponentModel;
using FenteLor;

namespace FenteLor
{
	[Serializable]
	public sealed class verityjobs : DataObject
	{
		/// <summary>
		/// Defines utility properties to describe the data model.
		/// </summary>

		private long _jobnum;
		private long _itemnum;
		/// <summary>
		/// Ready before Columns reads it, because first touching Columns runs that class's
		/// initializer, which reads this field and so triggers this class's type initializer.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Class to represent the columns in this table
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn JOBNUM = DatabaseColumn.Create<IntegerColumn>( "jobnum", _tableDef );
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( JOBNUM, ITEMNUM );
		}

		/// <summary>
		/// Class to represent column names
		/// </summary>
		public static class ColumnNames
		{
			public const string JOBNUM = "jobnum";
			public const string ITEMNUM = "itemnum";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region - Properties for Columns -

		public long jobnum
		{
			get { return _jobnum; }
			set { setFieldIfDifferent( ref _jobnum, value, "jobnum" ); }
		}

		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent( ref _itemnum, value, "itemnum" ); }
		}
		#endregion Properties

		#region - TableName -
		
		/// <summary>
		/// Caches typeof(verityjobs).Name on first read, giving "verityjobs", the same name
		/// initTableDef passes to TableDefinition.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(verityjobs).Name);
		

		private static string _tableName;

		#endregion

		#region - Static Methods -

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Both fields go to the mapper by ref in definition order, so values assigned that way
			// skip setFieldIfDifferent.
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn( ref _jobnum, Columns.JOBNUM );
				objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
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
		// Both definitions set IsPrimary=false, so this TableDefinition declares no primary key.
		ColumnDefinition[] columnDefs = new ColumnDefinition[] {
		new ColumnDefinition("jobnum",DataType.Integer) { Property="_jobnum",IsPrimary=false,IsIdentity=false},
		new ColumnDefinition("itemnum",DataType.Integer) { Property="_itemnum",IsPrimary=false,IsIdentity=false}};
		// verityjobs1 picks jobnum by array position columnDefs[0] in DbSpace.Data; reordering the
		// array would retarget it.
		IndexDefinition[] indexDefs = new IndexDefinition[] {
		new IndexDefinition("verityjobs1", new ColumnDefinition[] { columnDefs[0]}, DbSpace.Data)
		};
		return new TableDefinition("verityjobs",columnDefs, indexDefs,DbSpace.Data,typeof(verityjobs),"dranerel");
		}
		#endregion

	}
}
