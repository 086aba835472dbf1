/*
 * Holds the storage and schema for rafacilityxranpi records: two long fields exposed as
 * properties, a lazily cached table name, and a static table definition built once by
 * initTableDef. InitializeColumns maps each field by reference to its handle in Columns, and those
 * handles read _tableDef, so the definition exists before any handle is used. Neither column is a
 * primary key, and SetMaxnumKey generates nothing.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    public sealed partial class rafacilityxranpi : DataObject
    {
        #region SchemaSetup 

        private long _rafacilitynum;

        private long _ranpinum;

        /// <summary>
        /// Both the Columns handles and GetTableDefinition rely on this one instance, built when
        /// the type is first initialized.
        /// </summary>
        [field:NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long rafacilitynum
		{
			get { return _rafacilitynum; }
			// Writes go through setFieldIfDifferent with the column name, rather than assigning
			// the field directly.
			set { setFieldIfDifferent(ref _rafacilitynum, value, "rafacilitynum"); }
		}
        
        public long ranpinum
		{
			get { return _ranpinum; }
			set { setFieldIfDifferent(ref _ranpinum, value, "ranpinum"); }
		}
		
		public static string TableName
        {
            get
            {
                // Cached from the class name, which matches the table name given in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(rafacilityxranpi).Name;
                }
                return _tableName;
            }
        }

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _rafacilitynum, Columns.RAFACILITYNUM);
				objectMapper.MapColumn(ref _ranpinum, Columns.RANPINUM);
			});
		}
		
		/// <summary>
		/// Empty because neither column is a key, so no number is drawn for new records.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
                 new ColumnDefinition(
					columnName			: "rafacilitynum",
					dataType			: DataType.Integer
					) { Property = "_rafacilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
				,new ColumnDefinition(
					columnName			: "ranpinum",
					dataType			: DataType.Integer
					) { Property = "_ranpinum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
					
			};

			// Each column gets its own single-column index with no uniqueness flag, so lookups by
			// either side are indexed.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition(
					indexName		: "rafacilityxranpi1",
					dbspace		: DbSpace.RA2008_INDEX,
					columns		: new ColumnDefinition[] { columns[0] }
				)
,				new IndexDefinition(
					indexName		: "rafacilityxranpi2",
					dbspace		: DbSpace.RA2008_INDEX,
					columns		: new ColumnDefinition[] { columns[1] }
				)
			};

			return new TableDefinition(
					tableName		: "rafacilityxranpi",
					dbspace		: DbSpace.RA2008_INDEX,
					columns		: columns,
					indexes		: indexes,
					dataObjectType	: typeof(rafacilityxranpi),
					schemaName	: "dranerel"
					);
		}
        #endregion
		
		#region PublicMembers
		public rafacilityxranpi() : base()
		{
		}
		#endregion
    }
}
