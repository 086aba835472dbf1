using Meldanix.Data;
using System;
using Common = FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class stsuffixlookup : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Column object definitions for the table
        /// </summary>
        public static class Columns
        {
        	/// <summary>
        	/// Column definition object for suffixcode.
        	/// </summary>
        	public static readonly Meldanix.Data.IntegerColumn SUFFIXCODE = DatabaseColumn.Create<IntegerColumn>("suffixcode", _tableDef);
            /// <summary>
            /// Column definition object contextual object for all columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
                { 
                	SUFFIXCODE
                }
            );
        }
        /// <summary>
        /// Column name constants. Potentially useful for building object filters to limit columns retrieved.
        /// </summary>
        public static class ColumnNames
        {
        	/// <summary>
        	/// The column name constant for suffixcode
        	/// </summary>
        	public const string SUFFIXCODE = "suffixcode";
        }

        private long _suffixcode;
        private static string _tableName;
        
        /// <summary>
        /// Gets the underlying table definition
        /// </summary>
        /// <returns>The underlying table definition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Gets or sets the value for column suffixcode. 
        /// </summary>
        public long suffixcode
        {
            get
            {
                return _suffixcode;
            }
            set
            {
                setFieldIfDifferent(ref _suffixcode, value, "suffixcode");
            }
        }
        
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Gets the name of the table in the database.
        /// </summary>
        /// <value>The name of the table in the database.</value>
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    _tableName = typeof(stsuffixlookup).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _suffixcode, stsuffixlookup.Columns.SUFFIXCODE);
            });
        }

        /// <summary>
        /// Sets the maxnum key for the object, if appropriate
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
        	get
        	{
        		return false;
        	}
        }
        internal static TableDefinition initTableDef()
        {
            return new TableDefinition("stsuffixlookup",
                new ColumnDefinition[]
                    {
                        new ColumnDefinition("suffixcode", DataType.Integer) 
                        { 
                        	Property = "_suffixcode",
                        	IsPrimary = false,
                        	IsIdentity = false,
                        	MaxNumKey = 0
                        }
                    },
                new IndexDefinition[]
                    {
                     /* None */
                    },
                DbSpace.Data, typeof(stsuffixlookup), "dranerel"
            );
        }
        
        #region Constructors
        public stsuffixlookup()
        {
        }
        #endregion // Constructors
    }
}
