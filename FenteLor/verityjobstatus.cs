/*
 * Maps the verityjobstatus table, a jobnum column and an integer status column, onto a
 * serializable DataObject. One static TableDefinition from initTableDef backs the Columns
 * descriptors and GetTableDefinition, and InitializeColumns binds both fields by reference. No
 * column is marked primary and SetMaxnumKey is empty, so callers set both values.
 */
using System;
using Meldanix.Data;
using System.ComponentModel;
using FenteLor;

namespace FenteLor
{
	[Serializable]
	public sealed class verityjobstatus : DataObject
	{
		/// <summary>
		/// Defines utility properties to describe the data model.
		/// </summary>

		private long _jobnum;
		private long _status;
		/// <summary>
		/// Columns reads this during its own static initialization, which first runs this class's
		/// type initializer, so initTableDef must not refer to Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Class to represent the columns in this table
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn JOBNUM = DatabaseColumn.Create<IntegerColumn>( "jobnum", _tableDef );
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>( "status", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( JOBNUM, STATUS );
		}

		/// <summary>
		/// Class to represent column names
		/// </summary>
		public static class ColumnNames
		{
			public const string JOBNUM = "jobnum";
			public const string STATUS = "status";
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

		public long status
		{
			get { return _status; }
			set { setFieldIfDifferent( ref _status, value, "status" ); }
		}
		#endregion Properties

		#region - TableName -
		
		/// <summary>
		/// First read stores typeof(verityjobstatus).Name, "verityjobstatus", which equals the
		/// table name given in initTableDef.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(verityjobstatus).Name);
		

		private static string _tableName;

		#endregion

		#region - Static Methods -

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The mapper gets the fields by ref, not the properties, so values it writes do not go
			// through setFieldIfDifferent.
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn( ref _jobnum, Columns.JOBNUM );
				objectMapper.MapColumn( ref _status, Columns.STATUS );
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
		// Neither column is primary, so the definition declares no key.
		ColumnDefinition[] columnDefs = new ColumnDefinition[] {
		new ColumnDefinition("jobnum",DataType.Integer) { Property="_jobnum",IsPrimary=false,IsIdentity=false},
		new ColumnDefinition("status",DataType.Integer) { Property="_status",IsPrimary=false,IsIdentity=false}};
		// verityjobstatus1 picks jobnum by position columnDefs[0]; the index and the table both
		// use DbSpace.Data64.
		IndexDefinition[] indexDefs = new IndexDefinition[] {
		new IndexDefinition("verityjobstatus1", new ColumnDefinition[] { columnDefs[0]}, DbSpace.Data64)
		};
		return new TableDefinition("verityjobstatus",columnDefs, indexDefs,DbSpace.Data64,typeof(verityjobstatus),"dranerel");
		}
		#endregion

	}
}
