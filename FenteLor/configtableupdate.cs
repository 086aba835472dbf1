/*
 * Maps rows of the configtableupdate table, each a table name of up to 30 characters paired with a
 * date, onto a serializable DataObject. initTableDef builds the schema once into _tableDef,
 * Columns and InitializeColumns tie the two fields to it, and the property setters send every
 * change through setFieldIfDifferent. No primary key is declared and no key is generated; a unique
 * index over both columns is the schema's only constraint.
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
	public sealed class configtableupdate : DataObject
    {
    	public static class Columns
    	{
      		public static readonly CharColumn                    CONFIGTABLENAME      = DatabaseColumn.Create<CharColumn>(ColumnNames.CONFIGTABLENAME, _tableDef);
      		public static readonly DateTimeColumn                LOGDATE              = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LOGDATE, _tableDef);
      	    /// <summary>
            /// All columns on the table
            /// </summary>
            public static readonly AllColumns                    All                  = DatabaseColumn.Create(
                                                                                            CONFIGTABLENAME,
                                                                                            LOGDATE);
		}
		
		public static class ColumnNames
		{
			public const System.String CONFIGTABLENAME      = "configtablename";
			public const System.String LOGDATE              = "logdate";
		}					

        private static String _tableName;

        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

		/// <summary>
		/// Starts from the Default string constant rather than null, and logdate on the next line
		/// starts from the Default date constant rather than DateTime.MinValue.
		/// </summary>
		string _configtablename = Default.ONBASE_DEFAULT_STRING;
		System.DateTime _logdate = Default.ONBASE_DEFAULT_DATETIME;

		public String configtablename
        {
            get
            {
                return _configtablename;
            }
            set
            {
                
                // Both setters pass their field by reference, with a constant equal to the
                // property name, to setFieldIfDifferent instead of assigning it.
                const string parameterName = "configtablename";
                
                 setFieldIfDifferent(ref _configtablename, value, parameterName);
            }
        }

		public System.DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                
                const string parameterName = "logdate";
                
                 setFieldIfDifferent(ref _logdate, value, parameterName);
            }
        }

 		/// <summary>
        /// Gets the name of the Meldanix.Data.DataObject type
        /// </summary>
        public static String TableName
        {
            // Caches the type name "configtableupdate", which matches the table name used in
            // initTableDef.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(configtableupdate).Name;
                }
                return _tableName;
            }            
        }
       
        [NonSerialized] 
		private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Binds both fields of this instance by reference through the captured map action, in defs
        /// order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Create column mappings
            builder.SetMapAction(objectMapper =>
            {
				objectMapper.MapColumn(ref  _configtablename, Columns.CONFIGTABLENAME);
				objectMapper.MapColumn(ref  _logdate, Columns.LOGDATE);
            });
        }        

        /// <summary>
        /// Empty, so no key is generated for this table.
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
			ColumnDefinition[] defs = new ColumnDefinition[2];
			defs[0] = new ColumnDefinition("configtablename",DataType.NCHAR,30);
			defs[0].Property = "_configtablename";
			defs[0].IsPrimary = false;
			defs[0].IsIdentity = false;
			defs[0].MaxNumKey = 0;
			
			defs[1] = new ColumnDefinition("logdate",DataType.DATETIME);
			defs[1].Property = "_logdate";
			defs[1].IsPrimary = false;
			defs[1].IsIdentity = false;
			defs[1].MaxNumKey = 0;

            IndexDefinition[] inds = new IndexDefinition[1];
            // The index is unique over configtablename and logdate together. For example, "users"
            // with two different dates makes two valid rows, but the same name with the same date
            // twice breaks the index.
            inds[0] = new IndexDefinition("configtableupdate1", new ColumnDefinition[]{defs[0],defs[1]}, DbSpace.DATA);
            inds[0].IsUnique = true;
            return new TableDefinition("configtableupdate",defs, inds, DbSpace.DATA, typeof(configtableupdate), "dranerel");
		}
        // END INITSTATIC
    }
}
