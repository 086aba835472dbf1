/*
 * Represents one row of the aitrainingquery table as a DataObject. It has five backing fields, and
 * each is exposed through a property whose setter calls setFieldIfDifferent with the matching
 * column name. initTableDef builds the table schema once, when the type is initialized, and the
 * static Columns class creates its typed columns from that same schema. InitializeColumns binds
 * each backing field by reference to its Columns entry. SetMaxnumKey fills the primary key from
 * KeyGenerator only while the key is still zero.
 */
namespace FenteLor {
    using System;
    using System.ComponentModel;
    using Meldanix.Data;
    using FenteLor;
    using FenteLor.Common;

    [Serializable()]
    public sealed class aitrainingquery : DataObject {

	    /// <summary>
	    /// Primary key. A new object starts at 0, the default for long, and SetMaxnumKey treats
	    /// that 0 as meaning no key has been assigned yet.
	    /// </summary>
	    private long _aitrainquerynum;
        private long _itemtypenum;
        /// <summary>
        /// Both dates start at the library's default date, so an unset range holds that value until
        /// a setter or the mapper replaces it.
        /// </summary>
        private DateTime _startdate = Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _enddate = Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Stored in a BUFFER column whose length is set to 64000 in initTableDef.
        /// </summary>
        private string _jobitemtypenums = Default.ONBASE_DEFAULT_STRING;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long aitrainquerynum {
            get {
                return _aitrainquerynum;
            }
            set {
                // Keep the name string passed here equal to the column name used in ColumnNames
                // and initTableDef.
                setFieldIfDifferent(ref this._aitrainquerynum, value, "aitrainquerynum");
            }
            
        }

        public long itemtypenum {
            get {
                return _itemtypenum;
            }
            set {
                setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
            }
            
        }

        public DateTime startdate {
            get {
                return _startdate;
            }
            set {
                setFieldIfDifferent(ref this._startdate, value, "startdate");
            }
            
        }

        public DateTime enddate {
            get {
                return _enddate;
            }
            set {
                setFieldIfDifferent(ref this._enddate, value, "enddate");
            }
            
        }

        /// <summary>
        ///  
        ///</summary>        
        /// <value> Transfers all the item type numbers associated with this job</value>   
        public string jobitemtypenums {
            get {
                return _jobitemtypenums;
            }
            set {
                setFieldIfDifferent(ref this._jobitemtypenums, value, "jobitemtypenums");
            }
            
        }

        /// <summary>
        /// Schema shared by every instance and returned by GetTableDefinition. Columns members read
        /// it during their own static initialization, so initTableDef must not reference Columns,
        /// or those members would see this field still null.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        public static class Columns
        {
            public static readonly IntegerColumn AITRAINQUERYNUM = DatabaseColumn.Create<IntegerColumn>("aitrainquerynum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>("startdate", _tableDef);
            public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>("enddate", _tableDef);
            public static readonly VarcharColumn JOBITEMTYPENUMS = DatabaseColumn.Create<VarcharColumn>("jobitemtypenums", _tableDef);

            // Include all columns within this class
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                aitrainingquery.Columns.AITRAINQUERYNUM,
                aitrainingquery.Columns.ITEMTYPENUM,
                aitrainingquery.Columns.STARTDATE,
                aitrainingquery.Columns.ENDDATE,
                aitrainingquery.Columns.JOBITEMTYPENUMS
                });
        }

        public static class ColumnNames
        {
            public const string AITRAINQUERYNUM = "aitrainquerynum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string STARTDATE = "startdate";
            public const string ENDDATE = "enddate";
            public const string JOBITEMTYPENUMS = "jobitemtypenums";
                
        }

        private static string _tableName;

        /// <summary>
        /// Computed on first read from the class name, which gives "aitrainingquery", the same text
        /// initTableDef passes as the table name. Renaming the class would change this value but
        /// not the schema.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(aitrainingquery).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a mapping action instead of copying values now. Each MapColumn receives the
        /// backing field by reference, so the mapper works on the field itself rather than through
        /// the property setter.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((objectMapper => {
                objectMapper.MapColumn(ref _aitrainquerynum, Columns.AITRAINQUERYNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _startdate, Columns.STARTDATE);
                objectMapper.MapColumn(ref _enddate, Columns.ENDDATE);
                objectMapper.MapColumn(ref _jobitemtypenums, Columns.JOBITEMTYPENUMS);

            }));

        }
        
        public override void SetMaxnumKey(string dataSourceName)
		{
            // Example: a fresh object holds 0, so it gets a generated key for the named data
            // source. An object whose key was already set, or a second call, keeps the existing
            // value.
            if ( aitrainquerynum == 0 ) {
                aitrainquerynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AITrainQueryNum);
            }
		}

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
    
        /// <summary>
        /// The index below picks its column by position, columns[0]. Moving another column ahead of
        /// aitrainquerynum in this array would index that column instead of the key.
        /// </summary>
        internal static TableDefinition initTableDef() {            
            ColumnDefinition[] columns = new ColumnDefinition[]
            {                                        
                new ColumnDefinition("aitrainquerynum", DataType.INTEGER ){ Property= "_aitrainquerynum", IsPrimary=true, IsIdentity=false, MaxNumKey=577},
                new ColumnDefinition("itemtypenum", DataType.INTEGER ){ Property= "_itemtypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("startdate", DataType.DATE ){ Property= "_startdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("enddate", DataType.DATE ){ Property= "_enddate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("jobitemtypenums", DataType.BUFFER, 64000){ Property= "_jobitemtypenums", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            };                        
            
            // A single unique index over the primary key column alone, placed in the same AITBLS
            // space as the table.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("aitrainingquery1",
                    new ColumnDefinition[] {columns[0]}, DbSpace.AITBLS) { IsUnique=true,},
            };

            return new TableDefinition("aitrainingquery", columns, indexes, DbSpace.AITBLS, typeof(aitrainingquery), "dranerel");
        }
        
        /// <summary>
        /// Leaves every field at its initializer, so aitrainquerynum is 0 until it is set or
        /// generated.
        /// </summary>
        public aitrainingquery() {
        }

    }
}
