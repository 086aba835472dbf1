using System;
using Meldanix.Data;
using Meldanix.Diagnostics;

namespace FenteLor
{
    /// <summary>
    /// Provides the database implementation of the unityappinfo table.
    /// </summary>
    [Serializable]
    public sealed class unityappinfo : DataObject
    {
        /// <summary>
        /// The static table definition for the unityappinfo table.
        /// [NonSerialized] to preserve serialization/deserialization across client/server as well as test persisters
        /// </summary>
        [NonSerialized]private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the table definition for unityappinfo.
        /// </summary>
        /// <returns>The table definition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The definition is built once per process by the static initializer, so every
            // instance shares it; changes to column or index settings apply to all rows of this
            // type.
            return _tableDef;
        }
        
        private long _unityappnum;
        /// <summary>
        /// Property definition for the unityappnum column.
        /// </summary>
        public long unityappnum
        {
            get
            {
                return _unityappnum;
            }
    
            set
            {
                // setFieldIfDifferent is given the column name so that an assignment of an equal
                // value leaves the field unchanged; assigning through the backing field directly
                // would skip that path.
                setFieldIfDifferent(ref _unityappnum, value, "unityappnum");
            }
        }
        
        /// <summary>
        /// String and date fields start at the shared defaults rather than null, so a new record
        /// that never sets them still carries a value the mapping can write.
        /// </summary>
        private string _unityappname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Property definition for the unityappname column.
        /// </summary>
        public string unityappname
        {
            get
            {
                return _unityappname;
            }
    
            set
            {
                setFieldIfDifferent(ref _unityappname, value, "unityappname");
            }
        }
        
        private long _usernum;
        /// <summary>
        /// Property definition for the usernum column.
        /// </summary>
        public long usernum
        {
            get
            {
                return _usernum;
            }
    
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }
        
        private DateTime _lastmodified = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Property definition for the lastmodified column.
        /// </summary>
        public DateTime lastmodified
        {
            get
            {
                return _lastmodified;
            }
    
            set
            {
                setFieldIfDifferent(ref _lastmodified, value, "lastmodified");
            }
        }
        
        private string _unityappdesc = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Property definition for the unityappdesc column.
        /// </summary>
        public string unityappdesc
        {
            get
            {
                return _unityappdesc;
            }
    
            set
            {
                setFieldIfDifferent(ref _unityappdesc, value, "unityappdesc");
            }
        }
        
        private long _unityappstatus;
        /// <summary>
        /// Property definition for the unityappstatus column.
        /// </summary>
        public long unityappstatus
        {
            get
            {
                return _unityappstatus;
            }
    
            set
            {
                setFieldIfDifferent(ref _unityappstatus, value, "unityappstatus");
            }
        }
        
        private string _identityname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Property definition for the identityname column.
        /// </summary>
        public string identityname
        {
            get
            {
                return _identityname;
            }
    
            set
            {
                setFieldIfDifferent(ref _identityname, value, "identityname");
            }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the name of the corresponding table for this DataObject.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is taken from the class name, which matches the table name passed to
                // TableDefinition below; renaming the class without renaming the table would make
                // the two disagree.
                if (_tableName == null)
                {
                    _tableName = typeof(unityappinfo).Name;
                }
                
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the columns in the data row into the unityappinfo members. Persistence columns are set into the converted Property value 
        /// specified in the table definition.
        /// </summary>
        /// <param name="builder">The column builder</param>
        /// Table Description
        /// This is a table to store the Unity Applications.
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Each MapColumn call ties a backing field to its column by reference, so the fields
            // named here must match the Property strings set in initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _unityappnum, Columns.UNITYAPPNUM);
                objectMapper.MapColumn(ref _unityappname, Columns.UNITYAPPNAME);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
                objectMapper.MapColumn(ref _unityappdesc, Columns.UNITYAPPDESC);
                objectMapper.MapColumn(ref _unityappstatus, Columns.UNITYAPPSTATUS);
                objectMapper.MapColumn(ref _identityname, Columns.IDENTITYNAME);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key is drawn only while unityappnum is still zero, so a record that already has a
            // number keeps it and calling this twice draws one key, not two.
            if (unityappnum == 0)
            {
                // The number comes from the shared legacy counter for Unity applications, so it
                // must not be assigned by hand from another source or the counter and the table
                // can collide.
                unityappnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UnityApplicationNum);
            }
            
        }

        /// <summary>
        /// Returning false keeps this table on the standard path, where SetMaxnumKey supplies the
        /// primary key before insert.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // The array length must equal the number of column definitions filled in below; every
            // slot from 0 to 6 is assigned.
            var columns = new ColumnDefinition[7];

			columns[0] = new ColumnDefinition("unityappnum", DataType.INTEGER);
			columns[0].Property = "_unityappnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// unityappnum is the only column with a nonzero MaxNumKey, marking it as the one
			// numbered by the key generator; the value 1028 is the counter identifier for this
			// column.
			columns[0].MaxNumKey = 1028;

			// CHAR columns here are capped at 255 characters, so names, descriptions and identity
			// names longer than that do not fit.
			columns[1] = new ColumnDefinition("unityappname", DataType.CHAR, 255);
			columns[1].Property = "_unityappname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			columns[2] = new ColumnDefinition("usernum", DataType.INTEGER);
			columns[2].Property = "_usernum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;

			columns[3] = new ColumnDefinition("lastmodified", DataType.DATETIME);
			columns[3].Property = "_lastmodified";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;

			columns[4] = new ColumnDefinition("unityappdesc", DataType.CHAR, 255);
			columns[4].Property = "_unityappdesc";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;

			columns[5] = new ColumnDefinition("unityappstatus", DataType.INTEGER);
			columns[5].Property = "_unityappstatus";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;

			columns[6] = new ColumnDefinition("identityname", DataType.CHAR, 255);
			columns[6].Property = "_identityname";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[1];
			// The unique index on unityappnum alone backs the single-column primary key, so two
			// applications can never share a number.
			indexes[0] = new IndexDefinition("unityappinfo1", new ColumnDefinition[] {columns[0],}, DbSpace.DATA1);
			indexes[0].IsUnique = true;

			// The table and its index are both placed in DATA1.
			return new TableDefinition("unityappinfo", columns, indexes, DbSpace.DATA1, typeof(unityappinfo), "dranerel");
        }
        
        /// <summary>
        /// Publically creatable constructor.
        /// </summary>
        public unityappinfo()
        {
            
        }
    
        /// <summary>
        /// Column names for the unityappinfo table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// unityappnum column in unityappinfo. Other table columns may depend on this column.
            /// </summary>
            public static readonly IntegerColumn UNITYAPPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYAPPNUM, _tableDef);
    
            /// <summary>
            /// unityappname column in unityappinfo. 
            /// </summary>
            public static readonly CharColumn UNITYAPPNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.UNITYAPPNAME, _tableDef);
    
            /// <summary>
            /// usernum column in unityappinfo. 
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
    
            /// <summary>
            /// lastmodified column in unityappinfo. 
            /// </summary>
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTMODIFIED, _tableDef);
    
            /// <summary>
            /// unityappdesc column in unityappinfo. 
            /// </summary>
            public static readonly CharColumn UNITYAPPDESC = DatabaseColumn.Create<CharColumn>(ColumnNames.UNITYAPPDESC, _tableDef);
    
            /// <summary>
            /// unityappstatus column in unityappinfo. 
            /// </summary>
            public static readonly IntegerColumn UNITYAPPSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYAPPSTATUS, _tableDef);
    
            /// <summary>
            /// identityname column in unityappinfo. 
            /// </summary>
            public static readonly CharColumn IDENTITYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.IDENTITYNAME, _tableDef);
    
            /// <summary>
            /// All column definitions for unityappinfo.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                UNITYAPPNUM,
                UNITYAPPNAME,
                USERNUM,
                LASTMODIFIED,
                UNITYAPPDESC,
                UNITYAPPSTATUS,
                IDENTITYNAME,
            }
            );
        }

        /// <summary>
        /// This class provides a strongly-typed database ColumnNames constants class that provides a list of all of the table columns.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The database name for the unityappnum column. Other table columns may depend on this column.
            /// </summary>
            public const string UNITYAPPNUM = "unityappnum";
    
            /// <summary>
            /// The database name for the unityappname column. 
            /// </summary>
            public const string UNITYAPPNAME = "unityappname";
    
            /// <summary>
            /// The database name for the usernum column. 
            /// </summary>
            public const string USERNUM = "usernum";
    
            /// <summary>
            /// The database name for the lastmodified column. 
            /// </summary>
            public const string LASTMODIFIED = "lastmodified";
    
            /// <summary>
            /// The database name for the unityappdesc column. 
            /// </summary>
            public const string UNITYAPPDESC = "unityappdesc";
    
            /// <summary>
            /// The database name for the unityappstatus column. 
            /// </summary>
            public const string UNITYAPPSTATUS = "unityappstatus";
    
            /// <summary>
            /// The database name for the identityname column. 
            /// </summary>
            public const string IDENTITYNAME = "identityname";

        }
    }
}
