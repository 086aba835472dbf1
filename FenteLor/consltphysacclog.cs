using System;
using Meldanix.Data;

namespace FenteLor
{
    #region class consltphysacclog
    /// <summary>
    ///  This is the generated class to use.
    /// </summary>
    [Serializable()]
    public sealed class consltphysacclog : DataObject    
    {   

        /// <summary>
        ///  public constructor
        /// </summary>
        public consltphysacclog()
        {
        }


        #region Private Properties

        private long _consultphysnum;
        /// <summary>
        /// Date fields start at the shared schema default so an unset log row still writes a
        /// defined date. The long fields start at 0.
        /// </summary>
        private DateTime _accessexpiredate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _grantingusernum;
        private DateTime _granteddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _mpinum;
        private long _mrnum;
        private long _chtnum;

        #endregion

        #region Public Properties

        /// <summary>
        ///  Allows access to the underlying database table for this.Database.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// All instances share this one definition. Changing it affects every log row.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #region Column Names

        public static class Columns
        {
            /// <summary>
            /// Each name must match the one given in initTableDef, because DatabaseColumn.Create
            /// looks the column up in _tableDef by that string.
            /// </summary>
            public static readonly IntegerColumn CONSULTPHYSNUM = DatabaseColumn.Create<IntegerColumn>("consultphysnum", consltphysacclog._tableDef);
            public static readonly DateTimeColumn ACCESSEXPIREDATE = DatabaseColumn.Create<DateTimeColumn>("accessexpiredate", consltphysacclog._tableDef);
            public static readonly IntegerColumn GRANTINGUSERNUM = DatabaseColumn.Create<IntegerColumn>("grantingusernum", consltphysacclog._tableDef);
            public static readonly DateTimeColumn GRANTEDDATE = DatabaseColumn.Create<DateTimeColumn>("granteddate", consltphysacclog._tableDef);
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", consltphysacclog._tableDef);
            public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>("mrnum", consltphysacclog._tableDef);
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", consltphysacclog._tableDef);

            /// <summary>
            /// Unlike consltphysacc, there is no grantoraccnote column, so a grant's note has
            /// nowhere to go in this log table. The order matches initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                CONSULTPHYSNUM,
                ACCESSEXPIREDATE,
                GRANTINGUSERNUM,
                GRANTEDDATE,
                MPINUM,
                MRNUM,
                CHTNUM
            );
        }

        /// <summary>
        /// Attribute column names
        /// </summary>
        public static class ColumnNames
        {
            ///<summary>
            /// consultphysnum
            ///</summary>		
            public const string CONSULTPHYSNUM = "consultphysnum";

            ///<summary>
            /// accessexpiredate
            ///</summary>		
            public const string ACCESSEXPIREDATE = "accessexpiredate";
            ///<summary>
            /// grantingusernum
            ///</summary>		
            public const string GRANTINGUSERNUM = "grantingusernum";
            ///<summary>
            /// granteddate
            ///</summary>		
            public const string GRANTEDDATE = "granteddate";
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
        }
        #endregion Column Names

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public long consultphysnum
        {
            get { return _consultphysnum; }
            // The constant passed names the column whose change is recorded. It must stay paired
            // with its own field.
            set { setFieldIfDifferent<long>(ref _consultphysnum, value, ColumnNames.CONSULTPHYSNUM); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public System.DateTime accessexpiredate
        {
            get { return _accessexpiredate; }
            set { setFieldIfDifferent<DateTime>(ref _accessexpiredate, value, ColumnNames.ACCESSEXPIREDATE); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public long grantingusernum
        {
            get { return _grantingusernum; }
            set { setFieldIfDifferent<long>(ref _grantingusernum, value, ColumnNames.GRANTINGUSERNUM); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public System.DateTime granteddate
        {
            get { return _granteddate; }
            set { setFieldIfDifferent<DateTime>(ref _granteddate, value, ColumnNames.GRANTEDDATE); }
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
            // chtnum is the only indexed column in this table, so searches on any other column
            // here have no index from this definition.
            set { setFieldIfDifferent<long>(ref _chtnum, value, ColumnNames.CHTNUM); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This method is called to set the maxnumkey fields that should be set.
        /// This table has no such columns.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source for setting the fields.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// This is false, so the standard key path is used. SetMaxnumKey assigns nothing because no
        /// column here has a MaxNumKey.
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
                // The lazy set is unlocked. Concurrent callers can both assign it, but they store
                // the same string.
                if ( _tableName == null ) 
                    _tableName = typeof(consltphysacclog).Name;
                return _tableName;
            }
        }

        // Map our properties to our general database columns.
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper works on the backing fields by ref and skips the setters, so loading a
            // row does not go through setFieldIfDifferent.
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref this._consultphysnum, Columns.CONSULTPHYSNUM);
                    objectMapper.MapColumn(ref this._accessexpiredate, Columns.ACCESSEXPIREDATE);
                    objectMapper.MapColumn(ref this._grantingusernum, Columns.GRANTINGUSERNUM);
                    objectMapper.MapColumn(ref this._granteddate, Columns.GRANTEDDATE);
                    objectMapper.MapColumn(ref this._mpinum, Columns.MPINUM);
                    objectMapper.MapColumn(ref this._mrnum, Columns.MRNUM);
                    objectMapper.MapColumn(ref this._chtnum, Columns.CHTNUM);
                }
            );
        }

        internal static TableDefinition initTableDef()
        {
            // No column is primary or identity, so the same grant can be logged any number of
            // times as separate rows.
            ColumnDefinition column0 = new ColumnDefinition("consultphysnum", DataType.Integer)
            {
                Property = "_consultphysnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column1 = new ColumnDefinition("accessexpiredate", DataType.DateTime)
            {
                Property = "_accessexpiredate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column2 = new ColumnDefinition("grantingusernum", DataType.Integer)
            {
                Property = "_grantingusernum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column3 = new ColumnDefinition("granteddate", DataType.DateTime)
            {
                Property = "_granteddate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column4 = new ColumnDefinition("mpinum", DataType.Integer)
            {
                Property = "_mpinum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column5 = new ColumnDefinition("mrnum", DataType.Integer)
            {
                Property = "_mrnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column6 = new ColumnDefinition("chtnum", DataType.Integer)
            {
                Property = "_chtnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // The single index covers chtnum alone, which fits reading a chart's grant history.
            IndexDefinition[] indexes = {
				new IndexDefinition("consltphysacclog1", new ColumnDefinition[] {column6}, DbSpace.dranerel),
            };


            // The column order here must match Columns.All and the map action. column4 through
            // column6 are shifted by one compared with consltphysacc because grantoraccnote is
            // absent.
            return new TableDefinition("consltphysacclog",
                new ColumnDefinition[] {column0, column1, column2, column3, column4, column5, column6},
                indexes, DbSpace.dranerel, typeof (consltphysacclog), "dranerel");
        }

        #endregion

    }
    #endregion
}
