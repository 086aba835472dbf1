namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using Meldanix.Data.SqlServer;

    [Serializable()]
    public sealed class rcmdmconfig : Meldanix.Data.DataObject
    {

        // Fields
        private long _flags;
        private long _schedtasknum;
        /// <summary>
        /// Both dates start at the shared default date rather than DateTime.MinValue, so an unset
        /// date is recognised by that default.
        /// </summary>
        private System.DateTime _startdate = FenteLor.Common.Default.BELVIZA_DEFAULT_DATETIME;
        private System.DateTime _enddate = FenteLor.Common.Default.BELVIZA_DEFAULT_DATETIME;
        [NonSerialized()]
        private static TableDefinition _tableDef = rcmdmconfig.initTableDef();
        private static string _tableName;

        /// <summary>
        /// This method returns the static TableDefinition object for the class.
        /// </summary>
        /// <returns>The TableDefinition of the class.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // Properties
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        public long schedtasknum
        {
            get
            {
                return this._schedtasknum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._schedtasknum, value, "schedtasknum");
            }
        }

        public System.DateTime startdate
        {
            get
            {
                return this._startdate;
            }
            set
            {
                this.setFieldIfDifferent<System.DateTime>(ref this._startdate, value, "startdate");
            }
        }

        public System.DateTime enddate
        {
            get
            {
                return this._enddate;
            }
            set
            {
                this.setFieldIfDifferent<System.DateTime>(ref this._enddate, value, "enddate");
            }
        }

        /// <summary>
        /// The table name corresponding to this object.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // This is the type name, which matches the table name "rcmdmconfig" only while
                    // the class keeps that name.
                    _tableName = typeof(rcmdmconfig).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are bound by reference in the order of the column definitions.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._schedtasknum, Columns.SCHEDTASKNUM);
                objectMapper.MapColumn(ref this._startdate, Columns.STARTDATE);
                objectMapper.MapColumn(ref this._enddate, Columns.ENDDATE);
            });
        }

        /// <summary>
        /// This method sets the MAXNUM.TAPEINDEX from the ADCU database that matches the given data source name to
        /// the key that is given to each table row in the database.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source in ADCU that maps to the applicable MAXNUM</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// States whether or not this object requires key generation that is not performed by the DataEngine.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// <para>This initalizes the table definition.</para>
        /// </summary>
        /// <returns>Returns a table definition </returns>
        internal static TableDefinition initTableDef()
        {
            // No column is primary, identity or key-generated, so rows have no engine-assigned key
            // and SetMaxnumKey does nothing.
            ColumnDefinition[] _columns = new ColumnDefinition[] { new ColumnDefinition("flags", DataType.Integer), new ColumnDefinition("schedtasknum", DataType.Integer), new ColumnDefinition("startdate", DataType.DateTime), new ColumnDefinition("enddate", DataType.DateTime) };
            _columns[0].Property = "_flags";
            _columns[0].IsPrimary = false;
            _columns[0].IsIdentity = false;
            _columns[0].MaxNumKey = 0;
            _columns[1].Property = "_schedtasknum";
            _columns[1].IsPrimary = false;
            _columns[1].IsIdentity = false;
            _columns[1].MaxNumKey = 0;
            _columns[2].Property = "_startdate";
            _columns[2].IsPrimary = false;
            _columns[2].IsIdentity = false;
            _columns[2].MaxNumKey = 0;
            _columns[3].Property = "_enddate";
            _columns[3].IsPrimary = false;
            _columns[3].IsIdentity = false;
            _columns[3].MaxNumKey = 0;
            // The table has no indexes, so an empty array is passed rather than null.
            IndexDefinition[] _indexes = new IndexDefinition[0];
            // Unlike the other tables, this one is placed in the dranerel space, not the
            // application space.
            return new TableDefinition("rcmdmconfig", _columns, _indexes, DbSpace.dranerel, typeof(rcmdmconfig), "dranerel");
        }


        /// <summary>
        /// This creates a class of database column files for RCMDMCONFIG.
        /// </summary>
        public static class Columns
        {

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", rcmdmconfig._tableDef);

            public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", rcmdmconfig._tableDef);

            public static readonly DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>("startdate", rcmdmconfig._tableDef);

            public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>("enddate", rcmdmconfig._tableDef);

            /// <summary>
            /// All is built from the fields above and must follow them in declaration order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FLAGS, SCHEDTASKNUM, STARTDATE, ENDDATE });
        }


        /// <summary>
        /// This class contains strings that map to the column names in the 
        /// Object Service tables.
        /// </summary>
        public static class ColumnNames
        {


            public const string FLAGS = "flags";

            public const string SCHEDTASKNUM = "schedtasknum";

            public const string STARTDATE = "startdate";

            public const string ENDDATE = "enddate";
        }
    }
}
