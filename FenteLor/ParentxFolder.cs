#pragma warning disable 1591

namespace FenteLor
{
using System;
using Meldanix.Data;

	/// <summary>
	/// Represents a row of data in the parentxfolder table.
	/// </summary>	
	[Serializable]	
	public sealed class parentxfolder : DataObject
	{
	    /// <summary>
        /// Contains metadata for the columns on this table.
        /// </summary>
        public static class Columns 
        {
	        public static readonly IntegerColumn PARENTFOLDERNUM = DatabaseColumn.Create<IntegerColumn>("parentfoldernum", _tableDef);
	        public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(PARENTFOLDERNUM, FOLDERNUM);
        }

        /// <summary>
        /// Contains the name of all the columns on the table.
        /// </summary>
        public static class ColumnNames 
        {
	        public const string PARENTFOLDERNUM = "parentfoldernum";
	        public const string FOLDERNUM = "foldernum";
        }

		///<summary>
		///Returns the table definition.
		///</summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		private long _parentfoldernum;
		///<summary>
		///The parentfoldernum column on this table.
		///</summary>
		public long parentfoldernum
		{
			get { return _parentfoldernum; }
			set { this.setFieldIfDifferent(ref this._parentfoldernum, value, "parentfoldernum"); }
		}


		private long _foldernum;
		///<summary>
		///The foldernum column on this table.
		///</summary>
		public long foldernum
		{
			get { return _foldernum; }
			set { this.setFieldIfDifferent(ref this._foldernum, value, "foldernum"); }
		}


		private static string _tableName;
        ///<summary>
        ///Convenience method to get the name of this table. Table names never change.
        ///</summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(parentxfolder).Name;
                }
                return _tableName;
            }
        }

		///<summary>
		///Initializes the property fields for each column to the data type specified in the ODBC database table.
		///</summary>
		///<param name="builder">The ParentxFolder DatabaseColumnBuilder</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._parentfoldernum, Columns.PARENTFOLDERNUM);
				objectMapper.MapColumn(ref this._foldernum, Columns.FOLDERNUM);
				
			});
		}
		/// <summary>
        /// Does nothing; this table has no generated key.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source to generate the next key from.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Always returns false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        /// <summary>
        /// Initializes the table definition.
        /// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
				{
					new ColumnDefinition("parentfoldernum" , DataType.Integer  ) { Property = "_parentfoldernum"  , IsPrimary = true , IsIdentity = false, MaxNumKey =  0 },
					new ColumnDefinition("foldernum" , DataType.Integer  ) { Property = "_foldernum"  , IsPrimary = true , IsIdentity = false, MaxNumKey =  0 }
				};
			return new TableDefinition(
                "parentxfolder",
				columns
, new IndexDefinition[] 
{
	new IndexDefinition("parentxfolder1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace._8KBDATASPACE ) { IsUnique = true },
	new IndexDefinition("parentxfolder2", new ColumnDefinition[] { columns[1], columns[0] }, DbSpace._8KBDATASPACE ) { IsUnique = true }
}
, DbSpace._8KBDATASPACE, typeof(parentxfolder), "dranerel");
		}
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
	}
}
#pragma warning restore 1591
