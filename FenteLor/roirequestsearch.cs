/*
 * Maps one row of the roirequestsearch table: a request number stored alongside the requestor
 * name, patient name, mpiormrn number, patient id and reference number. Fields are loaded by the
 * map action in InitializeColumns and changed through setters that call setFieldIfDifferent with
 * the column name. The table definition is built once during static initialization and reused by
 * the nested Columns class for typed queries. No column is marked primary and SetMaxnumKey does
 * nothing, so rows are saved with whatever values the caller has set.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class roirequestsearch : DataObject
    {
        #region Private member variables

        private long _roirequestnum;
        /// <summary>
        /// String fields start at the shared default string instead of null.
        /// </summary>
        private string _requestorname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _patientname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Stored as an integer column, unlike the other identifiers here, which are fixed-length
        /// text.
        /// </summary>
        private long _mpiormrn;
        private string _roipatientid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _referencenumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        #endregion

        #region Constructors

        public roirequestsearch()
            : base()
        {
        }

        /// <summary>
        /// Built once when the class is first initialized; Columns reads it, and GetTableDefinition
        /// returns it to every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public properties

        public long roirequestnum
        {
            get
            {
                return this._roirequestnum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._roirequestnum, value, "roirequestnum");
            }
        }

        public string requestorname
        {
            get
            {
                return this._requestorname;
            }

            set
            {
                // The name string passed here is the same key used in initTableDef and
                // ColumnNames; renaming one means renaming all three.
                this.setFieldIfDifferent(ref this._requestorname, value, "requestorname");
            }
        }

        public string patientname
        {
            get
            {
                return this._patientname;
            }

            set
            {
                this.setFieldIfDifferent(ref this._patientname, value, "patientname");
            }
        }

        public long mpiormrn
        {
            get
            {
                return this._mpiormrn;
            }

            set
            {
                this.setFieldIfDifferent(ref this._mpiormrn, value, "mpiormrn");
            }
        }

        public string roipatientid
        {
            get
            {
                return this._roipatientid;
            }

            set
            {
                this.setFieldIfDifferent(ref this._roipatientid, value, "roipatientid");
            }
        }

        public string referencenumber
        {
            get
            {
                return this._referencenumber;
            }

            set
            {
                this.setFieldIfDifferent(ref this._referencenumber, value, "referencenumber");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // nameof yields roirequestsearch, matching the literal passed to
                    // TableDefinition.
                    _tableName = nameof(roirequestsearch);
                }
                return _tableName;
            }
        }
        #endregion

        #region appserver methods
        // This function is executed after reading a row from the database. The mapper will contain the loaded column data.
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Six bindings, one per column, each writing the loaded value by reference into its
            // private field.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._roirequestnum, Columns.ROIREQUESTNUM);
                objectMapper.MapColumn(ref this._requestorname, Columns.REQUESTORNAME);
                objectMapper.MapColumn(ref this._patientname, Columns.PATIENTNAME);
                objectMapper.MapColumn(ref this._mpiormrn, Columns.MPIORMRN);
                objectMapper.MapColumn(ref this._roipatientid, Columns.ROIPATIENTID);
                objectMapper.MapColumn(ref this._referencenumber, Columns.REFERENCENUMBER);
                
            });
        }

        /// <summary>
        /// This function will set the primary key for the object.
        /// It should only be called if the object being saved does not have a primary key already set, and will set the
        /// primary key to the next Maxnum key value for this table, in the format of:
        /// (Keyname, Checkdigit).
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// This property defines whether or not the object being saved needs to have its primary key set in a non-standard fashion,
        /// i.e. the object cannot use the SetMaxnumKey() method to handle key generation.
        /// By default this returns false;
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Together with the empty SetMaxnumKey, this class never assigns roirequestnum itself;
            // the caller supplies it.
            get { return false; }
        }

        private static string _tableName = null;

        /// <summary>
        /// The local Columns array hides the nested class here, so Columns[n] below indexes this
        /// array.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
        // Text columns are fixed-length Char: 60 for the two names, 30 for the patient id, 50 for
        // the reference number. No entry sets IsPrimary.
        ColumnDefinition [] Columns = new ColumnDefinition []
        {
            new ColumnDefinition("roirequestnum",DataType.Integer) { Property="_roirequestnum" , MaxNumKey = 0},
            new ColumnDefinition("requestorname",DataType.Char,60) { Property="_requestorname" , MaxNumKey = 0},
            new ColumnDefinition("patientname",DataType.Char,60) { Property="_patientname" , MaxNumKey = 0},
            new ColumnDefinition("mpiormrn",DataType.Integer) { Property="_mpiormrn" , MaxNumKey = 0},
            new ColumnDefinition("roipatientid",DataType.Char,30) { Property="_roipatientid" , MaxNumKey = 0},
            new ColumnDefinition("referencenumber",DataType.Char,50) { Property="_referencenumber" , MaxNumKey = 0}
        };
        // Four single-column non-unique indexes cover roirequestnum, requestorname, patientname
        // and mpiormrn; roipatientid and referencenumber have no index defined here.
        IndexDefinition[] Indexes = new IndexDefinition[]
        {
            new IndexDefinition("roirequestsearch1",new ColumnDefinition[1]{Columns[0]},DbSpace.DRANERELData),
            new IndexDefinition("roirequestsearch2",new ColumnDefinition[1]{Columns[1]},DbSpace.DRANERELData),
            new IndexDefinition("roirequestsearch3",new ColumnDefinition[1]{Columns[2]},DbSpace.DRANERELData),
            new IndexDefinition("roirequestsearch4",new ColumnDefinition[1]{Columns[3]},DbSpace.DRANERELData),
        };
            // The table sits in the same DRANERELData space as its indexes.
            return new TableDefinition("roirequestsearch",Columns,Indexes, DbSpace.DRANERELData, typeof(roirequestsearch),"dranerel"); 
        }
        #endregion
        #region Column and Column_name definitions for typed queries & QCL support
        /// <summary>
        /// Char columns get CharColumn handles and integer columns get IntegerColumn handles,
        /// matching the DataType of each definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ROIREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("roirequestnum", _tableDef);
            public static readonly CharColumn REQUESTORNAME = DatabaseColumn.Create<CharColumn>("requestorname", _tableDef);
            public static readonly CharColumn PATIENTNAME = DatabaseColumn.Create<CharColumn>("patientname", _tableDef);
            public static readonly IntegerColumn MPIORMRN = DatabaseColumn.Create<IntegerColumn>("mpiormrn", _tableDef);
            public static readonly CharColumn ROIPATIENTID = DatabaseColumn.Create<CharColumn>("roipatientid", _tableDef);
            public static readonly CharColumn REFERENCENUMBER = DatabaseColumn.Create<CharColumn>("referencenumber", _tableDef);
            
            /// <summary>
            /// All keeps the six columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(ROIREQUESTNUM, REQUESTORNAME, PATIENTNAME, MPIORMRN, ROIPATIENTID, REFERENCENUMBER);
        }
        
        /// <summary>
        /// Constants equal to the strings in initTableDef, for callers that need raw column names.
        /// </summary>
        public static class ColumnNames
        {
            public const string ROIREQUESTNUM = "roirequestnum";
            public const string REQUESTORNAME = "requestorname";
            public const string PATIENTNAME = "patientname";
            public const string MPIORMRN = "mpiormrn";
            public const string ROIPATIENTID = "roipatientid";
            public const string REFERENCENUMBER = "referencenumber";
        }
        #endregion
    }
}
