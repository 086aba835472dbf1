/*
 * Maps one row of the rcmcvrshttemplate table, a long key plus a 100-character template name, onto
 * a serializable DataObject. initTableDef builds the schema and a unique index on the key once
 * into a static TableDefinition. Columns binds the names from ColumnNames to that schema.
 * InitializeColumns registers a delegate that maps both backing fields to those columns.
 * SetMaxnumKey fills the key from the legacy key generator when it is still zero.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Data object to be used with the <see cref="IDataContext"/>
    /// </summary>
    [Serializable]
    public sealed class rcmcvrshttemplate : DataObject
    { 
        #region Static Variables 
        /// <summary>
        /// Built once by initTableDef during type initialization and shared by every instance, by
        /// GetTableDefinition and by the Columns class.
        /// </summary>
        [NonSerialized]
        private static TableDefinition  _tableDef = initTableDef();
        /// <summary>
        /// Gets TableDefinition instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Starts at 0, which SetMaxnumKey treats as no key assigned yet.
        /// </summary>
        private long _rcmcvrshttmplnum;
        /// <summary>
        /// Starts at the shared default string rather than null.
        /// </summary>
        private string _rcmtemplatename = Common.Default.ONBASE_DEFAULT_STRING;

        public long rcmcvrshttmplnum
        {
            get { return _rcmcvrshttmplnum; }
            set { setFieldIfDifferent(ref _rcmcvrshttmplnum, value); }
        }

        public string rcmtemplatename
        {
            get { return _rcmtemplatename; }
            set { setFieldIfDifferent(ref _rcmtemplatename, value); }
        }

        private static string _tableName;
        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if( _tableName == null)
                {
                    _tableName = typeof(rcmcvrshttemplate).Name;
                }
                return _tableName;
            }
        }
 
        #endregion // Static Variables

        #region Column Initialization and Instance Binding
        /// <summary>
        /// Initialize the <see cref="DatabaseColumnBuilder"/> object.
        /// </summary>
        /// <param name="builder">Instance of <see cref="DatabaseColumnBuilder"/></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _rcmcvrshttmplnum, Columns.RCMCVRSHTTMPLNUM);
                objectMapper.MapColumn(ref _rcmtemplatename, Columns.RCMTEMPLATENAME);
            });
        }
        #endregion // Column Initialization and Instance Binding

        #region MaxnumKey Generation
        /// <summary>
        /// Sets the key column from the legacy key generator for the given data source if it is still zero.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            #region rcmcvrshttmplnum
            // A key already set to a nonzero value, such as 7, is kept as it is; only a zero key
            // is replaced with a generated one.
            if (this.rcmcvrshttmplnum == 0)
            {
                this.rcmcvrshttmplnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTemplateNum);
            }
            #endregion rcmcvrshttmplnum
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion // MaxnumKey Generation

        #region Constructors
        /// <summary>
        /// Constructor provided for serialization
        /// </summary>
        public rcmcvrshttemplate()
        {
        }
        #endregion //Constructors

        /// <summary>
        /// Returns a table definition composed with columns
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The size of 2 must equal the number of entries. The key column is the only primary
            // column and the only one with a nonzero MaxNumKey, and the template name is a Char
            // column of length 100.
            ColumnDefinition[] columns = new ColumnDefinition[2]{
                /* RCMCVRSHTTMPLNUM */
                new ColumnDefinition("rcmcvrshttmplnum", DataType.Integer) {
                    Property  = "_rcmcvrshttmplnum",
                    IsPrimary = true,
                    IsIdentity= false,
                    MaxNumKey = 1056
                },

                /* RCMTEMPLATENAME */
                new ColumnDefinition("rcmtemplatename", DataType.Char, 100) {
                    Property  = "_rcmtemplatename",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },
            };

            // The index is tied to columns[0] by position, so the key column must stay first for
            // the index to cover it.
            IndexDefinition[] indexes = new IndexDefinition[1] {
                /* Index on RCMCVRSHTTMPLNUM */
                new IndexDefinition("rcmcvrshttemplate1", columns[0], DbSpace.Document) {
                    IsUnique = true
                },
            };
            
            // The table and its index are both placed in DbSpace.Document.
            return new TableDefinition("rcmcvrshttemplate", columns, indexes, DbSpace.Document, typeof(rcmcvrshttemplate), "dranerel");
        }

        /// <summary>
        /// Column objects of the table.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RCMCVRSHTTMPLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMCVRSHTTMPLNUM, _tableDef);
            public static readonly CharColumn RCMTEMPLATENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMTEMPLATENAME, _tableDef);
            /// <summary>
            /// All must stay below the two column fields, because static initializers run in
            /// textual order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RCMCVRSHTTMPLNUM, RCMTEMPLATENAME });
        }

        /// <summary>
        /// Column names of the table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These names must match the ColumnDefinition names in initTableDef exactly.
            /// </summary>
            public const string RCMCVRSHTTMPLNUM = "rcmcvrshttmplnum";
            public const string RCMTEMPLATENAME = "rcmtemplatename";
        }
    }
}
