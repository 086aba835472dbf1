/*
 * Maps the rcm835expovsrc table, each row of which holds an rcm835expovelnum, a sequence number, a
 * long text expression and a flags integer. initTableDef builds one shared TableDefinition that
 * Columns reads when creating its typed columns, so the definition always exists before any column
 * object does. InitializeColumns registers a map action that moves column values straight into the
 * private fields. Property writes go through setFieldIfDifferent with the matching ColumnNames
 * constant. No column is primary and no index is declared, so nothing here generates keys or makes
 * rows unique.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class rcm835expovsrc : DataObject
    {
        #region Members

        /// <summary>
        /// Carries a number under the same name as rcm835expovel's generated primary key, but this
        /// table declares no constraint on it.
        /// </summary>
        private long _rcm835expovelnum = 0;
        private long _seqnum = 0;
        /// <summary>
        /// Starts at Default.ONBASE_DEFAULT_STRING rather than null, so a new object reports that
        /// value until expression is set or a row is mapped in. The other fields start at 0.
        /// </summary>
        private string _expression = Default.ONBASE_DEFAULT_STRING;
        private long _flags = 0;
        
        #endregion

        #region Methods
        
        #region Table Definition
        /// <summary>
        /// Runs once, from _tableDef's static initializer. It can use ColumnNames because those
        /// members are constants and need no type initialization.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.RCM835EXPOVELNUM, DataType.Integer)
                {
                    // The string must name the private field exactly. Renaming _rcm835expovelnum
                    // alone leaves this definition pointing at a name the class no longer has.
                    Property = "_rcm835expovelnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.SEQNUM, DataType.Integer)
                {
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.EXPRESSION, DataType.Varchar, 64000L)
                {
                    Property = "_expression",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // No index and no primary column are declared. Nothing in this definition stops two
            // rows from sharing an rcm835expovelnum and seqnum pair, or keeps seqnum values in any
            // order.
            return new TableDefinition("rcm835expovsrc", columns, new IndexDefinition[0], DbSpace.Default, typeof(rcm835expovsrc), "dranerel");
        }

        /// <summary>
        /// Columns reads _tableDef in its own static initializers. Touching Columns first runs this
        /// class's type initializer, so the column objects never see an unbuilt definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Contains static references to table columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column Definition of rcm835expovelnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCM835EXPOVELNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcm835expovelnum", _tableDef);
            /// <summary>
            /// Column Definition of seqnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// Column Definition of expression
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn EXPRESSION = DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("expression", _tableDef);
            /// <summary>
            /// Column Definition of flags
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All Column selector which may be supplied to data layer methods
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                RCM835EXPOVELNUM,SEQNUM,EXPRESSION,FLAGS
            });
        }

        /// <summary>
        /// Contains constant string values for Column Names
        /// </summary>
        public static class ColumnNames
        {
            public const string RCM835EXPOVELNUM = "rcm835expovelnum";
            public const string SEQNUM = "seqnum";
            /// <summary>
            /// Matches the text column declared as Varchar with length 64000 in initTableDef,
            /// exposed through Columns as a VarcharColumn.
            /// </summary>
            public const string EXPRESSION = "expression";
            public const string FLAGS = "flags";
        }
        #endregion
        
        #region Properties
        
        #region ExportableProperties
        /// <summary>
        /// Gets or sets the rcm835expovelnum column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long rcm835expovelnum
        {
            get
            {
                return _rcm835expovelnum;
            }
            set
            {
                this.setFieldIfDifferent(ref _rcm835expovelnum,value,ColumnNames.RCM835EXPOVELNUM);
            }
        }
        
        /// <summary>
        /// Gets or sets the seqnum column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                // Passes the field by reference with its column name, so setFieldIfDifferent can
                // act on the right field and column.
                this.setFieldIfDifferent(ref _seqnum,value,ColumnNames.SEQNUM);
            }
        }
        
        /// <summary>
        /// Gets or sets the expression column.
        /// </summary>
        /// <value>
        /// A <see cref="System.String"/> representing the Value.
        /// </value>
        public
            string expression
        {
            get
            {
                return _expression;
            }
            set
            {
                // Strings go to setFieldIfDifferent unchanged. Nothing in this setter trims the
                // value or checks it against the 64000 length declared for the column.
                this.setFieldIfDifferent(ref _expression,value,ColumnNames.EXPRESSION);
            }
        }
        
        /// <summary>
        /// Gets or sets the flags column.
        /// </summary>
        /// <value>
        /// A <see cref="System.Int64"/> representing the Value.
        /// </value>
        public
            long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                this.setFieldIfDifferent(ref _flags,value,ColumnNames.FLAGS);
            }
        }
        #endregion
        
        #region TableProperties
        private static string _tableName = null;
        
        /// <summary>
        /// Returns the name of the type, rcm835expovsrc
        /// </summary>
        public static string TableName { 
            get{
                // Fills the cache on first read; later reads skip the assignment. The literal
                // repeats the table name passed to TableDefinition, and both must stay equal.
                if (_tableName == null) 
                { 
                    _tableName = "rcm835expovsrc";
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
            // The lambda captures this object, and each MapColumn call takes a field by ref. The
            // mapper writes loaded values straight into the fields without calling the property
            // setters.
            builder.SetMapAction(objectMapper =>
            {
                // Listed in the same order as the columns array in initTableDef and the All
                // selector in Columns.
                objectMapper.MapColumn(ref _rcm835expovelnum, Columns.RCM835EXPOVELNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _expression, Columns.EXPRESSION);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// There is no primary column and every MaxNumKey is 0, so no key is drawn here, and any
        /// rcm835expovelnum value has to come from the caller.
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
