/*
 * Maps one row of the rcmcommenttaskxhost table, which holds only two long values, onto a
 * serializable DataObject. initTableDef builds the table schema once into a static
 * TableDefinition. The nested Columns class turns the names in ColumnNames into typed column
 * objects bound to that schema. InitializeColumns gives the data layer a delegate that maps both
 * backing fields to those columns. Both columns form the primary key and neither draws a generated
 * key, so SetMaxnumKey does nothing and callers must set both values themselves.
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
    public sealed class rcmcommenttaskxhost : DataObject
    { 
        #region Static Variables 
        /// <summary>
        /// Built by initTableDef during type initialization and shared by every instance;
        /// GetTableDefinition and the Columns class both read this one object.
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
        /// Together these two values form the row's composite primary key. Nothing generates them,
        /// so both stay 0 until a caller sets them.
        /// </summary>
        private long _schedtasknum;
        private long _rcmhostsystemnum;

        public long schedtasknum
        {
            get { return _schedtasknum; }
            set { setFieldIfDifferent(ref _schedtasknum, value); }
        }

        public long rcmhostsystemnum
        {
            get { return _rcmhostsystemnum; }
            set { setFieldIfDifferent(ref _rcmhostsystemnum, value); }
        }

        private static string _tableName;
        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Filled on first read and reused afterwards. typeof(...).Name gives the class
                // name, which is the same string initTableDef passes as the table name.
                if( _tableName == null)
                {
                    _tableName = typeof(rcmcommenttaskxhost).Name;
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
            // The delegate is only stored here and runs when the mapper invokes it. Passing the
            // fields by ref lets the mapper read or write the backing fields directly instead of
            // going through the property setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
                objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
            });
        }
        #endregion // Column Initialization and Instance Binding

        #region MaxnumKey Generation
        /// <summary>
        /// This table has no column with a maxnum key, so no key is generated.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey(string dataSourceName)
        {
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
        public rcmcommenttaskxhost()
        {
        }
        #endregion //Constructors

        /// <summary>
        /// Returns a table definition composed with columns
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Both entries set IsPrimary and MaxNumKey 0, which is why SetMaxnumKey is empty. Each
            // Property string repeats its backing field's name exactly.
            ColumnDefinition[] columns = new ColumnDefinition[2]{
                /* SCHEDTASKNUM */
                new ColumnDefinition("schedtasknum", DataType.Integer) {
                    Property  = "_schedtasknum",
                    IsPrimary = true,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* RCMHOSTSYSTEMNUM */
                new ColumnDefinition("rcmhostsystemnum", DataType.Integer) {
                    Property  = "_rcmhostsystemnum",
                    IsPrimary = true,
                    IsIdentity= false,
                    MaxNumKey = 0
                },
            };

            
            // No index definitions are passed, and this table is placed in DbSpace.Params rather
            // than DbSpace.Document.
            return new TableDefinition("rcmcommenttaskxhost", columns, new IndexDefinition[0], DbSpace.Params, typeof(rcmcommenttaskxhost), "dranerel");
        }

        /// <summary>
        /// Column objects of the table.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDTASKNUM, _tableDef);
            public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMHOSTSYSTEMNUM, _tableDef);
            /// <summary>
            /// Static initializers run in textual order, so All must stay below the two column
            /// fields; placed above them, it would capture nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SCHEDTASKNUM, RCMHOSTSYSTEMNUM });
        }

        /// <summary>
        /// Column names of the table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These strings must stay identical to the names in initTableDef, because Columns
            /// passes them with _tableDef to DatabaseColumn.Create.
            /// </summary>
            public const string SCHEDTASKNUM = "schedtasknum";
            public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
        }
    }
}
