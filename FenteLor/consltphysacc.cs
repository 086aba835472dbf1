using System;
using Meldanix.Data;

namespace FenteLor
{
    #region class consltphysacc
    /// <summary>
    ///  This is the generated class to use.
    /// </summary>
    [Serializable()]
    public sealed class consltphysacc : DataObject    
    {   

        /// <summary>
        ///  public constructor
        /// </summary>
        public consltphysacc()
        {
        }


        #region Private Properties

        private long _consultphysnum;
        /// <summary>
        /// Date and string fields start at the shared schema defaults, not at null or
        /// DateTime.MinValue, so a new row that never sets them still writes the same default
        /// values as other tables. The long fields stay 0.
        /// </summary>
        private DateTime _accessexpiredate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _grantingusernum;
        private DateTime _granteddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _grantoraccnote = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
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
        /// Every instance returns the same shared definition. Changing it at run time would affect
        /// all rows of this type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #region Column Names

        public static class Columns
        {
            /// <summary>
            /// Each column string here must match the name given in initTableDef exactly, because
            /// the column is looked up in _tableDef by that name.
            /// </summary>
            public static readonly IntegerColumn CONSULTPHYSNUM = DatabaseColumn.Create<IntegerColumn>("consultphysnum", consltphysacc._tableDef);
            public static readonly DateTimeColumn ACCESSEXPIREDATE = DatabaseColumn.Create<DateTimeColumn>("accessexpiredate", consltphysacc._tableDef);
            public static readonly IntegerColumn GRANTINGUSERNUM = DatabaseColumn.Create<IntegerColumn>("grantingusernum", consltphysacc._tableDef);
            public static readonly DateTimeColumn GRANTEDDATE = DatabaseColumn.Create<DateTimeColumn>("granteddate", consltphysacc._tableDef);
            public static readonly CharColumn GRANTORACCNOTE = DatabaseColumn.Create<CharColumn>("grantoraccnote", consltphysacc._tableDef);
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", consltphysacc._tableDef);
            public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>("mrnum", consltphysacc._tableDef);
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", consltphysacc._tableDef);

            /// <summary>
            /// This lists every mapped column in the same order as initTableDef. Keep both lists in
            /// step when adding or removing a column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                CONSULTPHYSNUM,
                ACCESSEXPIREDATE,
                GRANTINGUSERNUM,
                GRANTEDDATE,
                GRANTORACCNOTE,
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
            /// grantoraccnote
            ///</summary>		
            public const string GRANTORACCNOTE = "grantoraccnote";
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
            // Passing ColumnNames.CONSULTPHYSNUM ties the change to the right column. Using a
            // different constant would record the change against another column.
            set { setFieldIfDifferent<long>(ref _consultphysnum, value, ColumnNames.CONSULTPHYSNUM); }
        }

        ///<summary>
        /// This property provides access to the getter and setter of the field by the same name.
        ///</summary>
        public System.DateTime accessexpiredate
        {
            get { return _accessexpiredate; }
            // accessexpiredate is the second and last key of the index consltphysacc1 and the last
            // key of consltphysacc2. Both indexes can range-scan on it once the leading columns
            // are fixed.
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
        public string grantoraccnote
        {
            get { return _grantoraccnote; }
            // The value is stored in a fixed-length Char column of 255, so longer text does not
            // fit the column as defined.
            set { setFieldIfDifferent<string>(ref _grantoraccnote, value, ColumnNames.GRANTORACCNOTE); }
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
            // chtnum is the second key of consltphysacc1 and the first key of consltphysacc2.
            // Lookups by chart alone can use consltphysacc2.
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
        /// This is false, so the standard key path is used. SetMaxnumKey assigns nothing here
        /// because no column has a MaxNumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

		///<summary>
		/// TableName as a static so it can be used without accessing an instance. 
		///</summary>
        private static string _tableName;
        /// <summary>
        /// The name comes from the class name, which equals the table name passed to
        /// TableDefinition. Renaming the class would change this value but not the table
        /// definition.
        /// </summary>
        public static string TableName
        {
            get 
            {
                // The check and assignment are not locked. Two threads can both compute the name,
                // but they get the same string, so the result does not change.
                if ( _tableName == null ) 
                    _tableName = typeof(consltphysacc).Name;
                return _tableName;
            }
        }

        // Map our properties to our general database columns.
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call uses a ref to the backing field, so the mapper reads and writes
            // the field directly and skips the property setters.
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref this._consultphysnum, Columns.CONSULTPHYSNUM);
                    objectMapper.MapColumn(ref this._accessexpiredate, Columns.ACCESSEXPIREDATE);
                    objectMapper.MapColumn(ref this._grantingusernum, Columns.GRANTINGUSERNUM);
                    objectMapper.MapColumn(ref this._granteddate, Columns.GRANTEDDATE);
                    objectMapper.MapColumn(ref this._grantoraccnote, Columns.GRANTORACCNOTE);
                    objectMapper.MapColumn(ref this._mpinum, Columns.MPINUM);
                    objectMapper.MapColumn(ref this._mrnum, Columns.MRNUM);
                    objectMapper.MapColumn(ref this._chtnum, Columns.CHTNUM);
                }
            );
        }

        internal static TableDefinition initTableDef()
        {
            // None of these columns is primary, identity or key-generated, so the table has no
            // single-column key. Uniqueness, if any, is not enforced by this definition.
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
            // The length 255 here bounds grantoraccnote. It is the only sized column in this
            // table.
            ColumnDefinition column4 = new ColumnDefinition("grantoraccnote", DataType.Char, 255)
            {
                Property = "_grantoraccnote",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column5 = new ColumnDefinition("mpinum", DataType.Integer)
            {
                Property = "_mpinum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column6 = new ColumnDefinition("mrnum", DataType.Integer)
            {
                Property = "_mrnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };
            ColumnDefinition column7 = new ColumnDefinition("chtnum", DataType.Integer)
            {
                Property = "_chtnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0
            };

            // consltphysacc1 leads with consultphysnum, then chtnum, then accessexpiredate.
            // consltphysacc2 drops the physician column so queries by chart and expiry also have
            // an index.
            IndexDefinition[] indexes = {
				new IndexDefinition("consltphysacc1", new ColumnDefinition[] {column0, column7, column1}, DbSpace.dranerel),
				new IndexDefinition("consltphysacc2", new ColumnDefinition[] {column7, column1}, DbSpace.dranerel),
            };


            // The column array order sets column0 through column7. The Columns.All list and the
            // map action follow the same order.
            return new TableDefinition("consltphysacc",
                new ColumnDefinition[] {column0, column1, column2, column3, column4, column5, column6, column7},
                indexes, DbSpace.dranerel, typeof (consltphysacc), "dranerel");
        }

        #endregion

    }
    #endregion
}
