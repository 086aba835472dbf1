/*
 * Maps rows of the three-column lbimslocalprocdg table, all Int64, onto a serializable DataObject.
 * The static TableDefinition from initTableDef feeds both the Columns handles and the field
 * binding that InitializeColumns registers. Setters pass changes to setFieldIfDifferent by column
 * name. No column is primary; one index covers lockboxnum and registernum, and the table and its
 * index share storage area Reserved8.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// for the lbimslocalprocdg table
	/// </summary>
	[Serializable()]
	public sealed class lbimslocalprocdg : DataObject 
	{
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// All three fields hold zero until a setter or the mapper assigns them.
		/// </summary>
		private Int64 _lockboxnum;
		private Int64 _registernum;
		private Int64 _diskgroupnum;

		#region Constructors
		public lbimslocalprocdg(): base()
		{}
		#endregion  // Constructors

		/// <summary>
		/// Returns the single static definition shared by every instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{ return _tableDef; }

        #region Properties
        /// <summary>
        /// Property for the lbimslocalprocdg.lockboxnum column.
        /// </summary>
        public Int64 lockboxnum
        {
            get { return _lockboxnum; }
            set { this.setFieldIfDifferent(ref this._lockboxnum, value, "lockboxnum"); }
        }

        /// <summary>
        /// Property for the lbimslocalprocdg.registernum column.
        /// </summary>
        public Int64 registernum
        {
            get { return _registernum; }
            set { this.setFieldIfDifferent(ref this._registernum, value, "registernum"); }
        }

        /// <summary>
        /// Property for the lbimslocalprocdg.diskgroupnum column.
        /// </summary>
        public Int64 diskgroupnum
        {
            get { return _diskgroupnum; }
            set { this.setFieldIfDifferent(ref this._diskgroupnum, value, "diskgroupnum"); }
        }
        #endregion // Properties

        #region Table and Column Names
        public static class Columns
        {
            public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);

            /// <summary>
            /// All holds the three handles in declaration order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(LOCKBOXNUM, REGISTERNUM, DISKGROUPNUM);
        }

        public static class ColumnNames
        {
			public const string LOCKBOXNUM = "lockboxnum";
			public const string REGISTERNUM = "registernum";
			public const string DISKGROUPNUM = "diskgroupnum";
        }

		private static string _tableName;

		public static string TableName
		{
			get
			{
                // Gives the class name, lbimslocalprocdg, which is the same string initTableDef
                // uses as the table name.
                if ( _tableName == null )
                    _tableName = typeof( lbimslocalprocdg ).Name;
                return _tableName;
			}
		}
		#endregion // Table and Column Names
		

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The delegate captures this object, and each field is passed by reference so the
			// mapper can read and assign it.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper ) 
				{
					objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
					objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
					objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
				} );
		}
		/// <summary>
		/// Left empty. No column is an identity column and every MaxNumKey is 0, so nothing assigns
		/// a key here.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#region initTableDef
		/// <summary>
		/// Each Property string names a private field, so renaming a field means changing its
		/// string here too.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDef = new ColumnDefinition[] { 
				new ColumnDefinition("lockboxnum", Meldanix.Data.DataType.Integer) {  Property= "_lockboxnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("registernum", Meldanix.Data.DataType.Integer) {  Property= "_registernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("diskgroupnum", Meldanix.Data.DataType.Integer) {  Property= "_diskgroupnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
			};

			// The index orders lockboxnum before registernum; diskgroupnum is not indexed.
			IndexDefinition[] indexDef = new IndexDefinition[] { 
				new IndexDefinition("lbimslocalprocdg1", new ColumnDefinition[]{ columnDef[0], columnDef[1]}, Meldanix.Data.DbSpace.Reserved8)
				};

			return new TableDefinition("lbimslocalprocdg", columnDef, indexDef, Meldanix.Data.DbSpace.Reserved8, typeof(lbimslocalprocdg), "dranerel");
		}
		#endregion  // initTableDef

	}	// end of class lbimslocalprocdg

}	// end of namespace for lbimslocalprocdg
