/*
 * Maps one row of the ranotes table onto an object holding a numeric key, two numeric object
 * references, note text, a creator name and a creation time. A single static TableDefinition is
 * built by initTableDef when the type's statics initialize, and the nested Columns class creates
 * its typed column objects against that same definition. Property setters send each change to the
 * base class's setFieldIfDifferent with the column name, and InitializeColumns registers a mapper
 * that binds the backing fields by reference. SetMaxnumKey supplies the primary key from the
 * legacy key generator, but only while the key is still zero.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable]
    public sealed class ranotes : DataObject
    {
        #region Private Fields
        /// <summary>
        /// Zero means no key yet: SetMaxnumKey replaces only a zero value, so a caller that sets
        /// its own nonzero key keeps it.
        /// </summary>
        private long                                       _ranotesnum;
        /// <summary>
        /// Indexed without uniqueness (ranotes2), so many notes may carry the same objectid.
        /// </summary>
        private long                                       _objectid;
        private long                                       _objecttypeid;
        /// <summary>
        /// Strings start at the shared default string rather than null; initTableDef declares
        /// notetext as CHARACTER 250 and createusername as CHARACTER 100.
        /// </summary>
        private string                                     _notetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string                                     _createusername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Starts at the shared default date-time instead of the language default for DateTime.
        /// </summary>
        private DateTime                                   _datecreated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private static string                              _tableName;

        /// <summary>
        /// Built once per type by initTableDef during static initialization, and every instance
        /// returns this same object from GetTableDefinition.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition         _tableDef = initTableDef();
        #endregion

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return ranotes._tableDef;
        }

        #region Properties
        public  long                        ranotesnum
        { 
            get { 
                    return _ranotesnum;  
                } 
            set { 
                    // The literal "ranotesnum" must stay equal to ColumnNames.RANOTESNUM and to
                    // the ColumnDefinition name; every setter below follows the same rule for its
                    // own column.
                    base.setFieldIfDifferent(ref _ranotesnum, value, "ranotesnum"); 
                } 
        }


        public  Int64                       objectid
        { 
            get { 
                    return _objectid;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _objectid, value, "objectid"); 
                } 
        }


        public  Int64                       objecttypeid
        { 
            get { 
                    return _objecttypeid;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _objecttypeid, value, "objecttypeid"); 
                } 
        }


        public  string                      notetext
        { 
            get { 
                    return _notetext;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _notetext, value, "notetext"); 
                } 
        }


        public  string                      createusername
        { 
            get { 
                    return _createusername;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _createusername, value, "createusername"); 
                } 
        }


        public  DateTime                    datecreated
        { 
            get { 
                    return _datecreated;  
                } 
            set { 
                    base.setFieldIfDifferent(ref _datecreated, value, "datecreated"); 
                } 
        }

        public static string TableName
        {
            get
            {
                // Filled on first read from the class name, giving "ranotes", which matches the
                // table name passed to TableDefinition in initTableDef.
                if (_tableName == null)
                    _tableName = typeof(ranotes).Name;
            
                return _tableName;
            }
        }

        #endregion

        #region Protected Methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so each MapColumn call binds one of its backing
            // fields by reference; the calls follow the column order of Columns.All and
            // initTableDef.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._ranotesnum, Columns.RANOTESNUM);
                objectMapper.MapColumn(ref this._objectid, Columns.OBJECTID);
                objectMapper.MapColumn(ref this._objecttypeid, Columns.OBJECTTYPEID);
                objectMapper.MapColumn(ref this._notetext, Columns.NOTETEXT);
                objectMapper.MapColumn(ref this._createusername, Columns.CREATEUSERNAME);
                objectMapper.MapColumn(ref this._datecreated, Columns.DATECREATED);
            });
        }

        /// <summary>
        /// For a new note with ranotesnum 0, the key comes from GenerateLegacyKey for this data
        /// source and LegacyKeys.RANotesNum. It is stored through the property setter, so the
        /// change is reported like any other edit. A note whose key is already nonzero is left
        /// unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.ranotesnum == 0)
            {
                this.ranotesnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RANotesNum);
            }
        }
        #endregion

        /// <summary>
        ///     Indicates that if multiple objects are inserted at the same time, whether or not they will receive sequential 
        ///         key values based on the order in which they were inserted.  If this value is TRUE, bulk inserting operations
        ///         cannot be used.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // A constant false, so this type never asks for insertion-order key sequencing.
            get { return false; }
        }

        #region TableDef Stuff
        /// <summary>Specify the column names used to create the Columns variable, so that it can be used
        ///          to build up the table definition column.
        /// </summary>
        /// <remarks>This is very important.  The normal use of database tables is that setFieldIfDifferent is used
        /// to update values before  Insert/Update/Delete being called to save the changes.  setFieldIfDifferent 
        /// uses the DatabaseColumn within the Table Definition to record which fields need to be updated, so having
        /// it properly specified is very important.
        /// </remarks>
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here starts the outer type's static initialization first, so each
            /// column is created against a definition that already exists. Each column class
            /// matches its DataType: WIDE_INTEGER gives IntegerColumn, CHARACTER gives CharColumn
            /// and DATETIME gives DateTimeColumn.
            /// </summary>
            public static readonly IntegerColumn RANOTESNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RANOTESNUM, _tableDef);
            public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBJECTID, _tableDef);
            public static readonly IntegerColumn OBJECTTYPEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBJECTTYPEID, _tableDef);
            public static readonly CharColumn NOTETEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.NOTETEXT, _tableDef);
            public static readonly CharColumn CREATEUSERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.CREATEUSERNAME, _tableDef);
            public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATECREATED, _tableDef);

            /// <summary>
            /// Lists all six columns in definition order. A new column must be added here, to the
            /// mapper, to ColumnNames and to initTableDef together.
            /// </summary>
            public static readonly AllColumns   All = DatabaseColumn.Create(new DatabaseColumn[] {   
                RANOTESNUM,
                OBJECTID,
                OBJECTTYPEID,
                NOTETEXT,
                CREATEUSERNAME,
                DATECREATED,});
        }
        
        public static class ColumnNames
        {
            public const string RANOTESNUM = "ranotesnum";
            public const string OBJECTID = "objectid";
            public const string OBJECTTYPEID = "objecttypeid";
            public const string NOTETEXT = "notetext";
            public const string CREATEUSERNAME = "createusername";
            public const string DATECREATED = "datecreated";
        }

        /// <summary>
        /// ranotesnum is the only primary column and the only one with a nonzero MaxNumKey; each
        /// Property string spells out a private backing field name and has to be kept in step with
        /// that field.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // ---------- ColumnDefinition ----------
            ColumnDefinition[]   result_cols = new ColumnDefinition[] {
                new ColumnDefinition("ranotesnum", DataType.WIDE_INTEGER ) {Property="_ranotesnum",IsPrimary=true,IsIdentity=false,MaxNumKey=463},
                new ColumnDefinition("objectid", DataType.WIDE_INTEGER){Property="_objectid",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new ColumnDefinition("objecttypeid", DataType.WIDE_INTEGER){Property="_objecttypeid",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new ColumnDefinition("notetext", DataType.CHARACTER, 250){Property="_notetext",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new ColumnDefinition("createusername", DataType.CHARACTER, 100){Property="_createusername",IsPrimary=false,IsIdentity=false,MaxNumKey=0},
                new ColumnDefinition("datecreated", DataType.DATETIME){Property="_datecreated",IsPrimary=false,IsIdentity=false,MaxNumKey=0},

            };

            // ---------- IndexDefinition ----------
            IndexDefinition[] result_indexes = new IndexDefinition[] {
                new IndexDefinition("ranotes1", new ColumnDefinition[] {result_cols[0]},  DbSpace.DRANEREL_FIXED_DATA){IsUnique=true},
                new IndexDefinition("ranotes2", new ColumnDefinition[] {result_cols[1]},  DbSpace.DRANEREL_FIXED_DATA),
                new IndexDefinition("ranotes3", new ColumnDefinition[] {result_cols[2]},  DbSpace.DRANEREL_FIXED_DATA),
            };

            // Indexes point at columns by array position: ranotes1 is unique on result_cols[0]
            // (ranotesnum), and ranotes2 and ranotes3 cover objectid and objecttypeid without
            // uniqueness. Reordering result_cols would silently move these indexes. The table and
            // all three indexes use DbSpace.DRANEREL_FIXED_DATA.
            return new TableDefinition("ranotes", result_cols, result_indexes, DbSpace.DRANEREL_FIXED_DATA, typeof(FenteLor.ranotes), "dranerel");
        }
        #endregion
    }
}
