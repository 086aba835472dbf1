/*
 * Maps one row of the mkplprospect table, a numeric key and a name, onto a serializable
 * DataObject. The static TableDefinition from initTableDef is shared by every instance and also
 * used to create the column handles in Columns. InitializeColumns binds both fields by reference
 * for the base class's mapper, and SetMaxnumKey generates the key only while it is 0.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// Meldanix table class for "mkplprospect".
    /// 
    /// This code was machine generated.
    /// </summary>
    ///
	[Serializable]
	public sealed class mkplprospect : DataObject
    {
        /// <summary>
        /// Only the name gets a default; the key keeps its 0 so that SetMaxnumKey will fill it.
        /// </summary>
        public mkplprospect() : base () 
        {

            _mkplprospectname = Common.Default.ONBASE_DEFAULT_STRING;
        }

		#region Fields
		
        private long _mkplprospectnum;


        private string _mkplprospectname;


        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef(); 
        private static string _tableName = null;

        #endregion
        #region Properties

		public long mkplprospectnum
		{
			get { return _mkplprospectnum; }
			set
			{
                base.setFieldIfDifferent<long>(ref this._mkplprospectnum, value, "mkplprospectnum");
			}
		}

		public string mkplprospectname
		{
			get { return _mkplprospectname; }
			set
			{
                base.setFieldIfDifferent<string>(ref this._mkplprospectname, value, "mkplprospectname");
			}
		}

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Lazily set to the class name, which matches the "mkplprospect" table name in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mkplprospect).Name;
                }
                return _tableName;
            }
        }        
		#endregion


        #region Static Structure defintion
       
        public static class Columns
        {
            public static readonly IntegerColumn MKPLPROSPECTNUM
                = DatabaseColumn.Create<IntegerColumn>("mkplprospectnum", _tableDef);

            public static readonly CharColumn MKPLPROSPECTNAME
                = DatabaseColumn.Create<CharColumn>("mkplprospectname", _tableDef);

            /// <summary>
            /// Must follow the two column fields, because static initializers run in textual order.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
		
                MKPLPROSPECTNUM,
		
                MKPLPROSPECTNAME
		
            });
        }

        public static class ColumnNames
        {
            public const string MKPLPROSPECTNUM = "mkplprospectnum";


            public const string MKPLPROSPECTNAME = "mkplprospectname";
		
        }
		#endregion

		#region Initialize table columns

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
               objectMapper.MapColumn(ref this._mkplprospectnum,  Columns.MKPLPROSPECTNUM);
		
               objectMapper.MapColumn(ref this._mkplprospectname,  Columns.MKPLPROSPECTNAME);
		

            }
            );
        }
		#endregion
		#region Overrides
        public override void SetMaxnumKey(string dataSourceName)
        {
			// An existing nonzero key is never replaced; a 0 key is replaced through the property
			// with a value from LegacyKeys.MarketPlaceProspectNum.
			if (mkplprospectnum == 0)
			{
	        	 
	        	mkplprospectnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MarketPlaceProspectNum);

			}
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
		#endregion

		#region TableDefinition

		internal static TableDefinition initTableDef()
		{

		    // The key column is primary with a nonzero MaxNumKey, and the name is Char of length
		    // 255; each Property string must name the backing private field.
		    ColumnDefinition[] columns = new ColumnDefinition[] {
		        new ColumnDefinition("mkplprospectnum", DataType.Integer)  {Property = "_mkplprospectnum", IsPrimary=true, IsIdentity=false, MaxNumKey=1180},
		        new ColumnDefinition("mkplprospectname", DataType.Char, 255)  {Property = "_mkplprospectname", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
		    };	

		    // A single unique index on columns[0], so the key column has to remain first in the
		    // array.
		    IndexDefinition[] indexes = new IndexDefinition[] {
				new IndexDefinition("mkplprospect1", new ColumnDefinition[] {columns[0]},  DbSpace.Transactional) {IsUnique=true}

		    };


  			return new TableDefinition("mkplprospect", columns, indexes, DbSpace.Transactional, typeof(mkplprospect), "dranerel");
		}
		#endregion
	}
}
