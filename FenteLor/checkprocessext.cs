using System;
using System.Runtime.CompilerServices;

namespace FenteLor
{
    /// <summary>
    /// Business object from table Schema.checkprocessext
    /// </summary>
    [Serializable]
    public sealed class checkprocessext : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Column objects to be used in clause construction. Accessed like checkprocessext.Columns.ColumnName.
        /// </summary>
        public static class Columns
        {
        
            /// <summary>
            /// Column object representation of Long property parsefilenum.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PARSEFILENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parsefilenum", _tableDef);
        
            /// <summary>
            /// Column object representation of Long property pocketnum.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn POCKETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pocketnum", _tableDef);
        
            /// <summary>
            /// Column object representation of String property depositaba.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn DEPOSITABA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("depositaba", _tableDef);
        
            /// <summary>
            /// Column object representation of Long property flags.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
        
            /// <summary>
            /// Column object representation of Long property processflag.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PROCESSFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("processflag", _tableDef);
        
            /// <summary>
            /// Represents all columns in clause construction. Accessed like checkprocessext.Columns.All
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        PARSEFILENUM,
                        POCKETNUM,
                        DEPOSITABA,
                        FLAGS,
                        PROCESSFLAG});
        
        }
    
        /// <summary>
        /// Column name constants to be used when writing linq-to-sql where clauses. Accessed like checkprocessext.ColumnNames.ColumnName.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name string for Long property parsefilenum.
            /// </summary>
            public const string PARSEFILENUM = "parsefilenum";
        
            /// <summary>
            /// Column name string for Long property pocketnum.
            /// </summary>
            public const string POCKETNUM = "pocketnum";
        
            /// <summary>
            /// Column name string for String property depositaba.
            /// </summary>
            public const string DEPOSITABA = "depositaba";
        
            /// <summary>
            /// Column name string for Long property flags.
            /// </summary>
            public const string FLAGS = "flags";
        
            /// <summary>
            /// Column name string for Long property processflag.
            /// </summary>
            public const string PROCESSFLAG = "processflag";
        }

        #region Local members
        
        /// <summary>
        /// The underlying DataObject table definition.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private long _parsefilenum;
        private long _pocketnum;
        /// <summary>
        /// Starts from the shared default string instead of null, so a new record has a non-null
        /// depositaba before any value is set or mapped.
        /// </summary>
        private string _depositaba = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _processflag;
        private static string _tableName;
        
        /// <summary>
        /// Gets the Meldanix.Data.TableDefinition for the underlying business object
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the value for Long property parsefilenum.
        /// </summary>
        public long parsefilenum
        {
            get { return _parsefilenum; }
            set {
                // Every setter passes the column name as a literal. It must stay equal to the
                // matching ColumnNames constant, or change tracking will name a column that does
                // not exist.
                setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum");
            }
        }

        /// <summary>
        /// Gets or sets the value for Long property pocketnum.
        /// </summary>
        public long pocketnum
        {
            get { return _pocketnum; }
            set {
                setFieldIfDifferent(ref _pocketnum, value, "pocketnum");
            }
        }

        /// <summary>
        /// Gets or sets the value for String property depositaba.
        /// </summary>
        public string depositaba
        {
            get { return _depositaba; }
            set {
                setFieldIfDifferent(ref _depositaba, value, "depositaba");
            }
        }

        /// <summary>
        /// Gets or sets the value for Long property flags.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Gets or sets the value for Long property processflag.
        /// </summary>
        public long processflag
        {
            get { return _processflag; }
            set {
                setFieldIfDifferent(ref _processflag, value, "processflag");
            }
        }
        
        /// <summary>
        /// The name of the table in the data source. This may differ from the name of the class.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The lazy fill is not locked. Two threads may both assign it, but both write the
                // same class name, so readers always get the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(checkprocessext).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Initializes the columns for this object.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The mapper writes through ref into the backing fields, so loading a row bypasses the
            // property setters. Keep one MapColumn call per column in Columns.All.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
                objectMapper.MapColumn(ref _pocketnum, Columns.POCKETNUM);
                objectMapper.MapColumn(ref _depositaba, Columns.DEPOSITABA);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _processflag, Columns.PROCESSFLAG);
            });
        }
        
        /// <summary>
        /// Set maxnum sequence key. Not valid for identity keys, but this table doesn't have one.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Returns whether this DataObject's primary key is non-standard and must be generated manually when creating new DataObjects.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Keys are not generated by a special scheme. With no identity column and an empty
            // SetMaxnumKey, the parsefilenum value given by the caller is the key.
            get { return false;}
        }

        /// <summary>
        /// Internal method to create the Meldanix.Data.TableDefinition instance for this type of DataObject.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Builds the table layout once, from the static initializer of _tableDef. Columns
            // reads _tableDef when it is first touched, so this must not depend on Columns. Each
            // Property string must name the backing field exactly, and each column name must match
            // ColumnNames.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[5];
            
            columns[0] = new Meldanix.Data.ColumnDefinition("parsefilenum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_parsefilenum";
            // parsefilenum is the only primary-key column, so a table holds at most one settings
            // row per parse file. It is not an identity column, so the caller must set it before
            // inserting.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new Meldanix.Data.ColumnDefinition("pocketnum", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_pocketnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // depositaba is a fixed-width character column of length 10. Values longer than 10
            // characters do not fit the column as declared here.
            columns[2] = new Meldanix.Data.ColumnDefinition("depositaba", Meldanix.Data.DataType.Char, 10);
            columns[2].Property = "_depositaba";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_flags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("processflag", Meldanix.Data.DataType.Integer);
            columns[4].Property = "_processflag";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            
            // Size the array to the number of indexes filled in below. An unfilled slot would be
            // passed on as null.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            
            // The single index covers only the key column. Lookups by pocketnum, depositaba or
            // either flag field get no index from this layout.
            indexes[0] = new Meldanix.Data.IndexDefinition("checkprocessext1", new Meldanix.Data.ColumnDefinition[] {
                        columns[0]
            }, Meldanix.Data.DbSpace.Data);
            // The table name string matches typeof(checkprocessext).Name, so TableName and this
            // definition agree. Renaming the class would split them.
            return new Meldanix.Data.TableDefinition("checkprocessext", columns, indexes, Meldanix.Data.DbSpace.Data, typeof(checkprocessext), "dranerel");
        }
        
        #endregion
    }
}
