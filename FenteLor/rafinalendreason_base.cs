/*
 * Holds the storage and schema for rafinalendreason records: a long key and a text field exposed
 * as properties, a lazily cached table name, and a static table definition built once by
 * initTableDef. InitializeColumns maps each field by reference to its handle in Columns, which in
 * turn reads _tableDef. When the key is still zero, SetMaxnumKey fills it in from the legacy key
 * generator for the given data source.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    public sealed partial class rafinalendreason : DataObject
    {
        #region SchemaSetup 

        private long _rafinalreasonnum;

        /// <summary>
        /// Starts at a shared default string instead of null, so a new record has a value before
        /// one is assigned.
        /// </summary>
        private string _finalreasonstring = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        [field:NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long rafinalreasonnum
		{
			get { return _rafinalreasonnum; }
			set { setFieldIfDifferent(ref _rafinalreasonnum, value, "rafinalreasonnum"); }
		}
        
        public string finalreasonstring
		{
			get { return _finalreasonstring; }
			set { setFieldIfDifferent(ref _finalreasonstring, value, "finalreasonstring"); }
		}
		
		public static string TableName
        {
            get
            {
                // Cached from the class name, which equals the table name in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(rafinalendreason).Name;
                }
                return _tableName;
            }
        }

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _rafinalreasonnum, Columns.RAFINALREASONNUM);
				objectMapper.MapColumn(ref _finalreasonstring, Columns.FINALREASONSTRING);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero marks an unassigned key: a new record holding 0 gets a generated value for
			// LegacyKeys.RAFinalReasonNum, while a record already holding, say, 12 keeps it.
			if (this.rafinalreasonnum == 0)
			{
				this.rafinalreasonnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.RAFinalReasonNum);
			}
		}

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
		{
			// rafinalreasonnum is the primary key; finalreasonstring is a character column of
			// length 100.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
                 new ColumnDefinition(
					columnName			: "rafinalreasonnum",
					dataType			: DataType.Integer
					) { Property = "_rafinalreasonnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 447 }
				,new ColumnDefinition(
					columnName			: "finalreasonstring",
					dataType			: DataType.Char
					,columnLength			: 100
					) { Property = "_finalreasonstring", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
					
			};

			// A unique index covers the key column alone.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition(
					indexName		: "rafinalendreason1",
					dbspace		: DbSpace.RA2008_INDEX,
					columns		: new ColumnDefinition[] { columns[0] }) { IsUnique = true }
			};

			return new TableDefinition(
					tableName		: "rafinalendreason",
					dbspace		: DbSpace.RA2008_INDEX,
					columns		: columns,
					indexes		: indexes,
					dataObjectType	: typeof(rafinalendreason),
					schemaName	: "dranerel"
					);
		}
        #endregion
		
		#region PublicMembers
		public rafinalendreason() : base()
		{
		}
		#endregion
    }
}
