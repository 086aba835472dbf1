/*
 * Maps the rcm835exportxbypass table, whose rows each hold two integers: rcm835exportnum and
 * rcmbypasscodenum. initTableDef builds the schema once into _tableDef, which the nested Columns
 * class then uses to create its typed column objects for queries. InitializeColumns links the two
 * private fields to those columns for loading and saving. Edits made through the properties go to
 * setFieldIfDifferent, keyed by the ColumnNames constants. The table has neither a primary column
 * nor an index, and key generation is a no-op.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class rcm835exportxbypass : DataObject
    {
        #region Members

        private long _rcm835exportnum = 0;
        /// <summary>
        /// Defaults to 0 until it is set through the property or filled by the mapper registered in
        /// InitializeColumns.
        /// </summary>
        private long _rcmbypasscodenum = 0;
        
        #endregion

        #region Methods
        
        #region Table Definition
        /// <summary>
        /// Builds the definition from the ColumnNames constants. Being const, they are usable here
        /// while the class's static fields are still being initialized.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.RCM835EXPORTNUM, DataType.Integer)
                {
                    // Ties this column to the field by its name as a string, so this text must
                    // change together with the field's identifier.
                    Property = "_rcm835exportnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.RCMBYPASSCODENUM, DataType.Integer)
                {
                    Property = "_rcmbypasscodenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // Passing new IndexDefinition[0] rather than null gives the definition an empty index
            // list. Together with no primary column, nothing in the schema rules out duplicate
            // pairs.
            return new TableDefinition("rcm835exportxbypass", columns, new IndexDefinition[0], DbSpace.Default, typeof(rcm835exportxbypass), "dranerel");
        }

        /// <summary>
        /// Set by the type initializer before any static member is used. The Columns fields depend
        /// on it, and reading them first triggers this initializer.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Contains static references to table columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column Definition of rcm835exportnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCM835EXPORTNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcm835exportnum", _tableDef);
            /// <summary>
            /// Column Definition of rcmbypasscodenum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMBYPASSCODENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmbypasscodenum", _tableDef);

            /// <summary>
            /// All Column selector which may be supplied to data layer methods
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                RCM835EXPORTNUM,RCMBYPASSCODENUM
            });
        }

        /// <summary>
        /// Contains constant string values for Column Names
        /// </summary>
        public static class ColumnNames
        {
            public const string RCM835EXPORTNUM = "rcm835exportnum";
            public const string RCMBYPASSCODENUM = "rcmbypasscodenum";
        }
        #endregion
        
        #region Properties
        
        #region ExportableProperties
        /// <summary>
        /// Gets or sets the rcm835exportnum column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long rcm835exportnum
        {
            get
            {
                return _rcm835exportnum;
            }
            set
            {
                // Sends the new value, the field reference and the column name to
                // setFieldIfDifferent, which decides whether and how the field changes.
                this.setFieldIfDifferent(ref _rcm835exportnum,value,ColumnNames.RCM835EXPORTNUM);
            }
        }
        
        /// <summary>
        /// Gets or sets the rcmbypasscodenum column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long rcmbypasscodenum
        {
            get
            {
                return _rcmbypasscodenum;
            }
            set
            {
                this.setFieldIfDifferent(ref _rcmbypasscodenum,value,ColumnNames.RCMBYPASSCODENUM);
            }
        }
        #endregion
        
        #region TableProperties
        private static string _tableName = null;
        
        /// <summary>
        /// Returns the name of the type, rcm835exportxbypass
        /// </summary>
        public static string TableName { 
            get{
                // Caches the literal on first access. It always matches the name given to
                // TableDefinition above, so the two must be edited together.
                if (_tableName == null) 
                { 
                    _tableName = "rcm835exportxbypass";
                }
                return _tableName;
            }
        }
        
        #endregion
        
        #endregion
        
        #region Overrides
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are mapped in the same order as the columns array in initTableDef. Each one
            // is passed by ref, so the mapper writes straight into this instance.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcm835exportnum, Columns.RCM835EXPORTNUM);
                objectMapper.MapColumn(ref _rcmbypasscodenum, Columns.RCMBYPASSCODENUM);
            });
        }
        
        /// <summary>
        /// With no primary column and both MaxNumKey values at 0, this table has no generated key
        /// to fill, so the method does nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            /*Not Implemented*/
        }
        
        public override bool UseNonStandardKeyGeneration => false;
        #endregion
        #endregion
    }
}
