using System;
using Meldanix.Data;

namespace FenteLor
{
    #region class consultaccessreq
    /// <summary>
    ///  This is the generated class to use.
    /// </summary>
    [Serializable()]
    public sealed class consultaccessreq : DataObject    
    {   

        /// <summary>
        ///  public constructor
        /// </summary>
        public consultaccessreq()
        {
        }


        #region Private Properties

        private long _chtrequestnum;
        /// <summary>
        /// reason starts at the shared default string, and requestdate at the shared default date,
        /// so unset values are not null. All the long fields, including chtrequestnum, start at 0,
        /// which SetMaxnumKey treats as unassigned.
        /// </summary>
        private string _requestreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _reqphysnum;
        private long _numdaysreq;
        private DateTime _requestdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _consultphysnum;
        private long _requesturgency;
        private long _requeststatus;
        private long _mpinum;
        private long _mrnum;
        private long _chtnum;
        private long _chtorrec;
        private long _deletestatus;

        #endregion

        #region Public Properties

        /// <summary>
        ///  Allows access to the underlying database table for this.Database.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// All instances share this definition. Changing it affects every request row.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #region Column Names

        public static class Columns
        {
            /// <summary>
            /// Each name must match initTableDef exactly, because the column is looked up in
            /// _tableDef by that string.
            /// </summary>
            public static readonly IntegerColumn CHTREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("chtrequestnum", consultaccessreq._tableDef);
            /// <summary>
            /// requestreason is a VarcharColumn, unlike the fixed Char note in consltphysacc, and
            /// is sized to 64000 in initTableDef.
            /// </summary>
            public static readonly VarcharColumn REQUESTREASON = DatabaseColumn.Create<VarcharColumn>("requestreason", consultaccessreq._tableDef);
            public static readonly IntegerColumn REQPHYSNUM = DatabaseColumn.Create<IntegerColumn>("reqphysnum", consultaccessreq._tableDef);
            public static readonly IntegerColumn NUMDAYSREQ = DatabaseColumn.Create<IntegerColumn>("numdaysreq", consultaccessreq._tableDef);
            public static readonly DateTimeColumn REQUESTDATE = DatabaseColumn.Create<DateTimeColumn>("requestdate", consultaccessreq._tableDef);
            public static readonly IntegerColumn CONSULTPHYSNUM = DatabaseColumn.Create<IntegerColumn>("consultphysnum", consultaccessreq._tableDef);
            public static readonly IntegerColumn REQUESTURGENCY = DatabaseColumn.Create<IntegerColumn>("requesturgency", consultaccessreq._tableDef);
            public static readonly IntegerColumn REQUESTSTATUS = DatabaseColumn.Create<IntegerColumn>("requeststatus", consultaccessreq._tableDef);
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", consultaccessreq._tableDef);
            public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>("mrnum", consultaccessreq._tableDef);
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", consultaccessreq._tableDef);
            public static readonly IntegerColumn CHTORREC = DatabaseColumn.Create<IntegerColumn>("chtorrec", consultaccessreq._tableDef);
            public static readonly IntegerColumn DELETESTATUS = DatabaseColumn.Create<IntegerColumn>("deletestatus", consultaccessreq._tableDef);

            /// <summary>
            /// The order matches the column array in initTableDef. Keep both in step when changing
            /// columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                CHTREQUESTNUM,
                REQUESTREASON,
                REQPHYSNUM,
                NUMDAYSREQ,
                REQUESTDATE,
                CONSULTPHYSNUM,
                REQUESTURGENCY,
                REQUESTSTATUS,
                MPINUM,
                MRNUM,
                CHTNUM,
                CHTORREC,
                DELETESTATUS
            );
        }

        /// <summary>
        /// Attribute column names
        /// </summary>
        public static class ColumnNames
        {
            ///<summary>
            /// chtrequestnum
            ///</summary>		
            public const string CHTREQUESTNUM = "chtrequestnum";

            ///<summary>
            /// requestreason
            ///</summary>		
            public const string REQUESTREASON = "requestreason";
            ///<summary>
            /// reqphysnum
            ///</summary>		
            public const string REQPHYSNUM = "reqphysnum";
            ///<summary>
            /// numdaysreq
            ///</summary>		
            public const string NUMDAYSREQ = "numdaysreq";
            ///<summary>
            /// requestdate
            ///</summary>		
            public const string REQUESTDATE = "requestdate";
            ///<summary>
            /// consultphysnum
            ///</summary>		
            public const string CONSULTPHYSNUM = "consultphysnum";
            ///<summary>
            /// requesturgency
            ///</summary>		
            public const string REQUESTURGENCY = "requesturgency";
            ///<summary>
            /// requeststatus
            ///</summary>		
            public const string REQUESTSTATUS = "requeststatus";
            ///<summary>
            /// mpinum
            ///</summary>		
            public const string MPINUM = "mpinum";
            ///<summary>
            /// mrnum
            ///</summary>		
            public const string MRNUM = "mrnum";
            ///<summary>
            /// chtnum
            ///</summary>		
            public const string CHTNUM = "chtnum";
            ///<summary>
            /// chtorrec
            ///</summary>		
            public const string CHTORREC = "chtorrec";
            ///<summary>
            /// deletestatus
            ///</summary>		
            public const string DELETESTATUS = "deletestatus";
        }
        #endregion Column Names

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public long chtrequestnum
        {
            get { return _chtrequestnum; }
            // This setter is used both by callers and by SetMaxnumKey. A value set here before
            // saving stops a key from being generated.
            set { setFieldIfDifferent<long>(ref _chtrequestnum, value, ColumnNames.CHTREQUESTNUM); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public string requestreason
        {
            get { return _requestreason; }
            set { setFieldIfDifferent<string>(ref _requestreason, value, ColumnNames.REQUESTREASON); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public long reqphysnum
        {
            get { return _reqphysnum; }
            set { setFieldIfDifferent<long>(ref _reqphysnum, value, ColumnNames.REQPHYSNUM); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public long numdaysreq
        {
            get { return _numdaysreq; }
            // numdaysreq is stored as a plain integer column. This definition sets no range for
            // it.
            set { setFieldIfDifferent<long>(ref _numdaysreq, value, ColumnNames.NUMDAYSREQ); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public System.DateTime requestdate
        {
            get { return _requestdate; }
            set { setFieldIfDifferent<DateTime>(ref _requestdate, value, ColumnNames.REQUESTDATE); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public long consultphysnum
        {
            get { return _consultphysnum; }
            set { setFieldIfDifferent<long>(ref _consultphysnum, value, ColumnNames.CONSULTPHYSNUM); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public long requesturgency
        {
            get { return _requesturgency; }
            set { setFieldIfDifferent<long>(ref _requesturgency, value, ColumnNames.REQUESTURGENCY); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public long requeststatus
        {
            get { return _requeststatus; }
            // requesturgency and requeststatus are plain integer columns. This class does not
            // define what their values mean.
            set { setFieldIfDifferent<long>(ref _requeststatus, value, ColumnNames.REQUESTSTATUS); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public long mpinum
        {
            get { return _mpinum; }
            set { setFieldIfDifferent<long>(ref _mpinum, value, ColumnNames.MPINUM); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public long mrnum
        {
            get { return _mrnum; }
            set { setFieldIfDifferent<long>(ref _mrnum, value, ColumnNames.MRNUM); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public long chtnum
        {
            get { return _chtnum; }
            set { setFieldIfDifferent<long>(ref _chtnum, value, ColumnNames.CHTNUM); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public long chtorrec
        {
            get { return _chtorrec; }
            set { setFieldIfDifferent<long>(ref _chtorrec, value, ColumnNames.CHTORREC); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public long deletestatus
        {
            get { return _deletestatus; }
            // deletestatus is stored as an ordinary integer column. This class does not filter
            // rows on it.
            set { setFieldIfDifferent<long>(ref _deletestatus, value, ColumnNames.DELETESTATUS); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This method is called to set the maxnumkey fields that should be set.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source for setting the fields.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// Zero means no request number has been assigned yet. A nonzero value, whether set by
			// the caller or loaded from the database, is kept, so calling this more than once does
			// not replace an existing number.
			if ( chtrequestnum == 0)
            {
                // The number comes from the legacy key sequence for ChtRequestNum in the given
                // data source, so rows in different data sources draw from their own sequences.
                long uniqueID = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChtRequestNum);
                // This goes through the property setter, so the new number is recorded as a field
                // change like any other assignment.
                this.chtrequestnum = uniqueID; ;
            }
        }

        /// <summary>
        /// This is false, so the standard key path is used. That path includes SetMaxnumKey, which
        /// fills chtrequestnum.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

		///<summary>
		/// TableName as a static so it can be used without accessing an instance. 
		///</summary>
        private static string _tableName;
        /// <summary>
        /// The name comes from the class name, which equals the table name in initTableDef.
        /// Renaming the class changes one and not the other.
        /// </summary>
        public static string TableName
        {
            get 
            {
                // The lazy set is unlocked. Concurrent callers store the same string, so the
                // result does not change.
                if ( _tableName == null ) 
                    _tableName = typeof(consultaccessreq).Name;
                return _tableName;
            }
        }

        // Map our properties to our general database columns.
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper writes fields by ref and skips setFieldIfDifferent, so a loaded
            // chtrequestnum is nonzero and SetMaxnumKey leaves it as it is.
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref this._chtrequestnum, Columns.CHTREQUESTNUM);
                    objectMapper.MapColumn(ref this._requestreason, Columns.REQUESTREASON);
                    objectMapper.MapColumn(ref this._reqphysnum, Columns.REQPHYSNUM);
                    objectMapper.MapColumn(ref this._numdaysreq, Columns.NUMDAYSREQ);
                    objectMapper.MapColumn(ref this._requestdate, Columns.REQUESTDATE);
                    objectMapper.MapColumn(ref this._consultphysnum, Columns.CONSULTPHYSNUM);
                    objectMapper.MapColumn(ref this._requesturgency, Columns.REQUESTURGENCY);
                    objectMapper.MapColumn(ref this._requeststatus, Columns.REQUESTSTATUS);
                    objectMapper.MapColumn(ref this._mpinum, Columns.MPINUM);
                    objectMapper.MapColumn(ref this._mrnum, Columns.MRNUM);
                    objectMapper.MapColumn(ref this._chtnum, Columns.CHTNUM);
                    objectMapper.MapColumn(ref this._chtorrec, Columns.CHTORREC);
                    objectMapper.MapColumn(ref this._deletestatus, Columns.DELETESTATUS);
                }
            );
        }

        internal static TableDefinition initTableDef()
        {
            // This is the only primary column in these three tables, and the only one with a
            // nonzero MaxNumKey. That value marks it as the column SetMaxnumKey fills.
            ColumnDefinition column0 = new ColumnDefinition("chtrequestnum", DataType.Integer)
            {
                Property = "_chtrequestnum",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 182
            };
            // 64000 is the declared maximum length for requestreason.
            ColumnDefinition column1 = new ColumnDefinition("requestreason", DataType.Varchar, 64000)
            {
                Property = "_requestreason",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column2 = new ColumnDefinition("reqphysnum", DataType.Integer)
            {
                Property = "_reqphysnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column3 = new ColumnDefinition("numdaysreq", DataType.Integer)
            {
                Property = "_numdaysreq",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column4 = new ColumnDefinition("requestdate", DataType.DateTime)
            {
                Property = "_requestdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column5 = new ColumnDefinition("consultphysnum", DataType.Integer)
            {
                Property = "_consultphysnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column6 = new ColumnDefinition("requesturgency", DataType.Integer)
            {
                Property = "_requesturgency",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column7 = new ColumnDefinition("requeststatus", DataType.Integer)
            {
                Property = "_requeststatus",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column8 = new ColumnDefinition("mpinum", DataType.Integer)
            {
                Property = "_mpinum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column9 = new ColumnDefinition("mrnum", DataType.Integer)
            {
                Property = "_mrnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column10 = new ColumnDefinition("chtnum", DataType.Integer)
            {
                Property = "_chtnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column11 = new ColumnDefinition("chtorrec", DataType.Integer)
            {
                Property = "_chtorrec",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column12 = new ColumnDefinition("deletestatus", DataType.Integer)
            {
                Property = "_deletestatus",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // Single-column indexes cover chtnum, chtrequestnum, mrnum and mpinum, so a lookup on
            // any one of them alone can use an index. No index combines them.
            IndexDefinition[] indexes = {
				new IndexDefinition("consultaccessreq1", new ColumnDefinition[] {column10}, DbSpace.dranerel),
				new IndexDefinition("consultaccessreq2", new ColumnDefinition[] {column0}, DbSpace.dranerel),
				new IndexDefinition("consultaccessreq3", new ColumnDefinition[] {column9}, DbSpace.dranerel),
				new IndexDefinition("consultaccessreq4", new ColumnDefinition[] {column8}, DbSpace.dranerel),
            };


            // column0 through column12 must stay in this order to match Columns.All and the map
            // action.
            return new TableDefinition("consultaccessreq",
                new ColumnDefinition[] {column0, column1, column2, column3, column4, column5, column6, column7, column8, column9, column10, column11, column12},
                indexes, DbSpace.dranerel, typeof (consultaccessreq), "dranerel");
        }

        #endregion

    }
    #endregion
}
