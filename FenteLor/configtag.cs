/*
 * Maps rows of the configtag table, three long key fields and one string of up to 250 characters,
 * onto a serializable DataObject. initTableDef builds the schema once into _tableDef; Columns
 * gives typed handles over it and InitializeColumns binds each backing field by reference. The
 * primary key is keykeytype, keynum and keyvaluechar together, while keytypenum is only indexed.
 * SetMaxnumKey is empty, so every key value comes from callers.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
   	[Serializable]
	public sealed class configtag : DataObject
    {
    	/// <summary>
    	/// These static handles read _tableDef. Their first use triggers the outer static
    	/// initializers, which build _tableDef first as long as initTableDef never refers to
    	/// Columns.
    	/// </summary>
    	public static class Columns
    	{
      		public static readonly IntegerColumn                 KEYKEYTYPE           = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYKEYTYPE, _tableDef);
      		public static readonly IntegerColumn                 KEYNUM               = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYNUM, _tableDef);
      		public static readonly IntegerColumn                 KEYTYPENUM           = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
      		public static readonly CharColumn                    KEYVALUECHAR         = DatabaseColumn.Create<CharColumn>(ColumnNames.KEYVALUECHAR, _tableDef);
      	    /// <summary>
            /// All columns on the table
            /// </summary>
            public static readonly AllColumns                    All                  = DatabaseColumn.Create(
                                                                                            KEYKEYTYPE,
                                                                                            KEYNUM,
                                                                                            KEYTYPENUM,
                                                                                            KEYVALUECHAR);
		}
		
		/// <summary>
		/// These constants repeat the literals in initTableDef, so renaming a column means changing
		/// both places.
		/// </summary>
		public static class ColumnNames
		{
			public const System.String KEYKEYTYPE           = "keykeytype";
			public const System.String KEYNUM               = "keynum";
			public const System.String KEYTYPENUM           = "keytypenum";
			public const System.String KEYVALUECHAR         = "keyvaluechar";
		}					

        private static String _tableName;

        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

		/// <summary>
		/// The longs start at 0 and keyvaluechar starts at the Default string constant. Since
		/// nothing generates keys, a zero keynum stays zero unless a caller sets it.
		/// </summary>
		long _keykeytype;
		long _keynum;
		long _keytypenum;
		string _keyvaluechar = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Each setter hands its field by reference, with its own name, to setFieldIfDifferent and
		/// never assigns directly.
		/// </summary>
		public long keykeytype
        {
            get
            {
                return _keykeytype;
            }
            set
            {
                
                const string parameterName = "keykeytype";
                
                 setFieldIfDifferent(ref _keykeytype, value, parameterName);
            }
        }

		public long keynum
        {
            get
            {
                return _keynum;
            }
            set
            {
                
                const string parameterName = "keynum";
                
                 setFieldIfDifferent(ref _keynum, value, parameterName);
            }
        }

		public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                
                const string parameterName = "keytypenum";
                
                 setFieldIfDifferent(ref _keytypenum, value, parameterName);
            }
        }

		public String keyvaluechar
        {
            get
            {
                return _keyvaluechar;
            }
            set
            {
                
                const string parameterName = "keyvaluechar";
                
                 setFieldIfDifferent(ref _keyvaluechar, value, parameterName);
            }
        }

 		/// <summary>
        /// Gets the name of the Meldanix.Data.DataObject type
        /// </summary>
        public static String TableName
        {
            // Caches the type name "configtag", the same string initTableDef uses for the table.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(configtag).Name;
                }
                return _tableName;
            }            
        }
       
        [NonSerialized] 
		private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The captured map action binds this instance's four fields to their columns, in the same
        /// order as defs.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Create column mappings
            builder.SetMapAction(objectMapper =>
            {
				objectMapper.MapColumn(ref  _keykeytype, Columns.KEYKEYTYPE);
				objectMapper.MapColumn(ref  _keynum, Columns.KEYNUM);
				objectMapper.MapColumn(ref  _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref  _keyvaluechar, Columns.KEYVALUECHAR);
            });
        }        

        /// <summary>
        /// Empty, so nothing fills keykeytype, keynum or keyvaluechar; these three primary-key
        /// parts hold only what callers assign.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) 
        { 
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
                
        // BEGIN INITSTATIC
 		internal static TableDefinition initTableDef()
		{
			// Holds four definitions in field order; the array size must grow with the column
			// list.
			ColumnDefinition[] defs = new ColumnDefinition[4];
			// keykeytype, keynum and keyvaluechar are all marked IsPrimary, forming a three-part
			// key; keytypenum, defs[2], is not.
			defs[0] = new ColumnDefinition("keykeytype",DataType.INT);
			defs[0].Property = "_keykeytype";
			defs[0].IsPrimary = true;
			defs[0].IsIdentity = false;
			defs[0].MaxNumKey = 0;
			
			defs[1] = new ColumnDefinition("keynum",DataType.INT);
			defs[1].Property = "_keynum";
			defs[1].IsPrimary = true;
			defs[1].IsIdentity = false;
			defs[1].MaxNumKey = 0;
			
			defs[2] = new ColumnDefinition("keytypenum",DataType.INT);
			defs[2].Property = "_keytypenum";
			defs[2].IsPrimary = false;
			defs[2].IsIdentity = false;
			defs[2].MaxNumKey = 0;
			
			defs[3] = new ColumnDefinition("keyvaluechar",DataType.NCHAR,250);
			defs[3].Property = "_keyvaluechar";
			defs[3].IsPrimary = true;
			defs[3].IsIdentity = false;
			defs[3].MaxNumKey = 0;

            IndexDefinition[] inds = new IndexDefinition[1];
            // The index takes defs[0], defs[2] and defs[3], which are keykeytype, keytypenum and
            // keyvaluechar. It therefore differs from the primary key by using keytypenum in place
            // of keynum. The table and its index sit in DbSpace.INDEX.
            inds[0] = new IndexDefinition("configtag1", new ColumnDefinition[]{defs[0],defs[2],defs[3]}, DbSpace.INDEX);
            return new TableDefinition("configtag",defs, inds, DbSpace.INDEX, typeof(configtag), "dranerel");
		}
        // END INITSTATIC
    }
}
