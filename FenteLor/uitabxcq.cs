/*
 * Maps a row of the uitabxcq table, which pairs a tabnum with a cqnum, onto a serializable object.
 * It uses the same pattern as the other table classes: private fields bound by ref in
 * InitializeColumns, column objects built against the shared static _tableDef, and setters that
 * pass the column name to setFieldIfDifferent. Neither column is primary. SetMaxnumKey therefore
 * generates nothing, and both values come from the caller.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable]
	public sealed class uitabxcq : DataObject
	{
        #region Fields

		private long _tabnum = 0;
		private long _cqnum = 0;
		private static string _tableName = null;

        #endregion // Fields

        #region Table Defintion
		/// <summary>
		/// Creating these column objects reads _tableDef, which triggers the class's static
		/// initializer first; initTableDef must not touch Columns.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn TABNUM = DatabaseColumn.Create<IntegerColumn>("tabnum", _tableDef);
			public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				TABNUM, CQNUM
			});
		}
        
        /// <summary>
        /// These strings have to match the names used in Columns, the setters and initTableDef,
        /// because nothing ties them together.
        /// </summary>
        public static class ColumnNames
        {
            public const string TABNUM = "tabnum";
            public const string CQNUM = "cqnum";
        }

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion  // Table Defintion

		#region Accessors

		public long tabnum
		{
			get
			{
				return _tabnum;
			}
			set
			{
				this.setFieldIfDifferent(ref this._tabnum, value, "tabnum");
			}
		}

		public long cqnum
		{
			get
			{
				return _cqnum;
			}
			set
			{
				this.setFieldIfDifferent(ref this._cqnum, value, "cqnum");
			}
		}

        /// <summary>Gets the name of the table represented by this DataObject.</summary>
		public static string TableName
		{
			get 
			{
                if (_tableName == null)
                {
                    // Gives "uitabxcq", the same text as the table name passed to TableDefinition.
                    _tableName = typeof(uitabxcq).Name;
                }
				return _tableName;
			}
		}

        #endregion  // Accessors

        #region Object Methods
        /// <summary>
        /// Binds both fields in Columns.All order; a new column also needs an entry in
        /// initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _tabnum, Columns.TABNUM);
                    objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
                }
            );
        }

        /// <summary>
        /// Empty because no column is primary or has a MaxNumKey; fields keep whatever the caller
        /// set, including zero.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
		}		
		
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion // Object Methods
		
		#region Static Methods

		internal static TableDefinition initTableDef()
		{
			// Both columns are non-primary with MaxNumKey zero. Together with the empty index
			// list, the table has no declared key or index.
			var _tableDef_tabnum = new ColumnDefinition("tabnum", DataType.Integer)
			{
				Property = "_tabnum", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};
			var _tableDef_cqnum = new ColumnDefinition("cqnum", DataType.Integer)
			{
				Property = "_cqnum", 
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0, 
			};

			return new TableDefinition("uitabxcq", new ColumnDefinition[]{
					_tableDef_tabnum,
_tableDef_cqnum
				}, new IndexDefinition[]{}, DbSpace.Default, typeof(uitabxcq), "dranerel");
		}
		#endregion  // Static Methods
		public uitabxcq() :	base()
		{

		}
	}
}
