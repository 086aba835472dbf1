/*
 * Maps the rcm835exportsched table onto an object. The static TableDefinition built by
 * initTableDef describes its two integer columns, and Columns and ColumnNames expose those columns
 * to query code. InitializeColumns binds each private field to its column, and the property
 * setters pass changes to setFieldIfDifferent along with the matching column name. No column is
 * primary and no index is declared, so SetMaxnumKey generates nothing and both values are whatever
 * callers assign.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class rcm835exportsched : DataObject
    {
        #region Members

        /// <summary>
        /// Both fields start at 0. InitializeColumns maps them by ref, so a row read into this
        /// object replaces these defaults.
        /// </summary>
        private long _schedtasknum = 0;
        private long _rcm835exportnum = 0;
        
        #endregion

        #region Methods
        
        #region Table Definition
        /// <summary>
        /// Runs once, from the static initializer of _tableDef. It can read ColumnNames because
        /// those are compile-time constants and need no initialization of their own.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.SCHEDTASKNUM, DataType.Integer)
                {
                    // Names the backing field as a string, so renaming _schedtasknum without
                    // changing this text leaves the definition and the field out of step.
                    Property = "_schedtasknum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.RCM835EXPORTNUM, DataType.Integer)
                {
                    Property = "_rcm835exportnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The index array is empty and no column is primary, so the table definition has no
            // uniqueness rule. The same schedtasknum and rcm835exportnum pair can appear in more
            // than one row.
            return new TableDefinition("rcm835exportsched", columns, new IndexDefinition[0], DbSpace.Default, typeof(rcm835exportsched), "dranerel");
        }

        /// <summary>
        /// The static fields of Columns read _tableDef. Touching Columns first runs this class's
        /// type initializer, so each column object is created against a definition that is already
        /// built.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Contains static references to table columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column Definition of schedtasknum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("schedtasknum", _tableDef);
            /// <summary>
            /// Column Definition of rcm835exportnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCM835EXPORTNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcm835exportnum", _tableDef);

            /// <summary>
            /// All Column selector which may be supplied to data layer methods
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                SCHEDTASKNUM,RCM835EXPORTNUM
            });
        }

        /// <summary>
        /// Contains constant string values for Column Names
        /// </summary>
        public static class ColumnNames
        {
            public const string SCHEDTASKNUM = "schedtasknum";
            public const string RCM835EXPORTNUM = "rcm835exportnum";
        }
        #endregion
        
        #region Properties
        
        #region ExportableProperties
        /// <summary>
        /// Gets or sets the schedtasknum column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long schedtasknum
        {
            get
            {
                return _schedtasknum;
            }
            set
            {
                // Passes the field by reference together with its column name; the comparison and
                // the write happen inside setFieldIfDifferent.
                this.setFieldIfDifferent(ref _schedtasknum,value,ColumnNames.SCHEDTASKNUM);
            }
        }
        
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
                this.setFieldIfDifferent(ref _rcm835exportnum,value,ColumnNames.RCM835EXPORTNUM);
            }
        }
        #endregion
        
        #region TableProperties
        private static string _tableName = null;
        
        /// <summary>
        /// Returns the name of the type, rcm835exportsched
        /// </summary>
        public static string TableName { 
            get{
                // The first read stores the literal and later reads return it. The text is the
                // same as the table name given to TableDefinition in initTableDef.
                if (_tableName == null) 
                { 
                    _tableName = "rcm835exportsched";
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
        
        /// <summary>
        /// The map action captures this instance and passes each field by ref, so the mapper works
        /// on the fields directly rather than through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
                objectMapper.MapColumn(ref _rcm835exportnum, Columns.RCM835EXPORTNUM);
            });
        }
        
        /// <summary>
        /// No column is primary and every MaxNumKey is 0, so there is no key to draw and the call
        /// leaves the row unchanged.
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
