/*
 * Maps rows of the rcmdetailvalstatus table to objects holding five integer values and a
 * 128-character error message. initTableDef builds the column and index layout once, when the type
 * is first initialized, and every instance returns that same definition from GetTableDefinition.
 * The nested Columns class turns each column name into a typed column object tied to that
 * definition. InitializeColumns binds each private field to its column by reference, so the mapper
 * works on the fields themselves. Property setters pass new values through setFieldIfDifferent
 * along with the column name, and this class generates no key: no column is primary and
 * SetMaxnumKey does nothing.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    using Meldanix.Data.SqlServer;

    [Serializable()]
    public sealed class rcmdetailvalstatus : Meldanix.Data.DataObject
    {

        // Fields
        private long _batchnum;
        private long _rcmeobchecknum;
        private long _rcmdetailnum;
        private long _rcmvalstatnum;
        private long _rcmgrdcolenum;
        /// <summary>
        /// Starts from the shared default string rather than null, so a new object that never sets
        /// a message still holds that default; initTableDef declares the column with length 128.
        /// </summary>
        private string _rcmerrormsg = FenteLor.Common.Default.BELVIZA_DEFAULT_STRING;
        /// <summary>
        /// Filled by initTableDef during static initialization; the nested Columns class reads this
        /// field in its own static initializers, so initTableDef must not touch Columns or those
        /// initializers would see null.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = rcmdetailvalstatus.initTableDef();
        private static string _tableName;

        /// <summary>
        /// This method returns the static TableDefinition object for the class.
        /// </summary>
        /// <returns>The TableDefinition of the class.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static object built by initTableDef, never a
            // per-instance definition.
            return _tableDef;
        }

        // Properties
        public long batchnum
        {
            get
            {
                return this._batchnum;
            }
            set
            {
                // The third argument is the column name and matches ColumnNames.BATCHNUM; the
                // other setters follow the same pattern with their own names.
                this.setFieldIfDifferent<long>(ref this._batchnum, value, "batchnum");
            }
        }

        public long rcmeobchecknum
        {
            get
            {
                return this._rcmeobchecknum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._rcmeobchecknum, value, "rcmeobchecknum");
            }
        }

        public long rcmdetailnum
        {
            get
            {
                return this._rcmdetailnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._rcmdetailnum, value, "rcmdetailnum");
            }
        }

        public long rcmvalstatnum
        {
            get
            {
                return this._rcmvalstatnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._rcmvalstatnum, value, "rcmvalstatnum");
            }
        }

        public long rcmgrdcolenum
        {
            get
            {
                return this._rcmgrdcolenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._rcmgrdcolenum, value, "rcmgrdcolenum");
            }
        }

        public string rcmerrormsg
        {
            get
            {
                return this._rcmerrormsg;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._rcmerrormsg, value, "rcmerrormsg");
            }
        }

        /// <summary>
        /// The table name corresponding to this object.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The first call stores the class name, rcmdetailvalstatus, which matches the
                // table name given in initTableDef; later calls return the cached string, and two
                // racing first calls would both store the same value.
                if (null == _tableName)
                {
                    _tableName = typeof(rcmdetailvalstatus).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance, so each object registers its own fields, and
            // MapColumn takes each field by ref so the mapper reaches the field itself rather than
            // its property.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Each field mapped here also appears, under the same column name, in
                // initTableDef, Columns and ColumnNames, so adding a column means updating all
                // four places.
                objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref this._rcmeobchecknum, Columns.RCMEOBCHECKNUM);
                objectMapper.MapColumn(ref this._rcmdetailnum, Columns.RCMDETAILNUM);
                objectMapper.MapColumn(ref this._rcmvalstatnum, Columns.RCMVALSTATNUM);
                objectMapper.MapColumn(ref this._rcmgrdcolenum, Columns.RCMGRDCOLENUM);
                objectMapper.MapColumn(ref this._rcmerrormsg, Columns.RCMERRORMSG);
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
                // Returns false, so key generation is left to the DataEngine; with the empty
                // SetMaxnumKey and no primary column, this class assigns no key itself.
                return false;
            }
        }


        /// <summary>
        /// <para>This initalizes the table definition.</para>
        /// </summary>
        /// <returns>Returns a table definition </returns>
        internal static TableDefinition initTableDef()
        {
            // Six columns in a fixed order; positions 0 to 5 are used below to set each column's
            // backing field name and flags, and positions 0 and 2 are reused to build the indexes.
            ColumnDefinition[] _columns = new ColumnDefinition[] { new ColumnDefinition("batchnum", DataType.Integer), new ColumnDefinition("rcmeobchecknum", DataType.Integer), new ColumnDefinition("rcmdetailnum", DataType.Integer), new ColumnDefinition("rcmvalstatnum", DataType.Integer), new ColumnDefinition("rcmgrdcolenum", DataType.Integer), new ColumnDefinition("rcmerrormsg", DataType.Char, 128) };
            // Property holds the private field's name, with its leading underscore, not the public
            // property name.
            _columns[0].Property = "_batchnum";
            _columns[0].IsPrimary = false;
            _columns[0].IsIdentity = false;
            // Every column here is neither primary nor identity and has MaxNumKey 0, which agrees
            // with SetMaxnumKey doing nothing for this table.
            _columns[0].MaxNumKey = 0;
            _columns[1].Property = "_rcmeobchecknum";
            _columns[1].IsPrimary = false;
            _columns[1].IsIdentity = false;
            _columns[1].MaxNumKey = 0;
            _columns[2].Property = "_rcmdetailnum";
            _columns[2].IsPrimary = false;
            _columns[2].IsIdentity = false;
            _columns[2].MaxNumKey = 0;
            _columns[3].Property = "_rcmvalstatnum";
            _columns[3].IsPrimary = false;
            _columns[3].IsIdentity = false;
            _columns[3].MaxNumKey = 0;
            _columns[4].Property = "_rcmgrdcolenum";
            _columns[4].IsPrimary = false;
            _columns[4].IsIdentity = false;
            _columns[4].MaxNumKey = 0;
            _columns[5].Property = "_rcmerrormsg";
            _columns[5].IsPrimary = false;
            _columns[5].IsIdentity = false;
            _columns[5].MaxNumKey = 0;
            // Two single-column indexes, on batchnum (position 0) and rcmdetailnum (position 2);
            // neither is marked unique here.
            IndexDefinition[] _indexes = new IndexDefinition[] { new IndexDefinition("rcmdetailvalstatus1", new ColumnDefinition[] { _columns[0] }, DbSpace.application), new IndexDefinition("rcmdetailvalstatus2", new ColumnDefinition[] { _columns[2] }, DbSpace.application) };
            // The table and its indexes are placed in the application space, under the dranerel
            // schema name.
            return new TableDefinition("rcmdetailvalstatus", _columns, _indexes, DbSpace.application, typeof(rcmdetailvalstatus), "dranerel");
        }


        /// <summary>
        /// This creates a class of database column files for RCMDETAILVALSTATUS.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// Reading rcmdetailvalstatus._tableDef here triggers the outer type's static
            /// initialization if it has not run, so the definition exists before these columns are
            /// created.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", rcmdetailvalstatus._tableDef);

            public static readonly IntegerColumn RCMEOBCHECKNUM = DatabaseColumn.Create<IntegerColumn>("rcmeobchecknum", rcmdetailvalstatus._tableDef);

            public static readonly IntegerColumn RCMDETAILNUM = DatabaseColumn.Create<IntegerColumn>("rcmdetailnum", rcmdetailvalstatus._tableDef);

            public static readonly IntegerColumn RCMVALSTATNUM = DatabaseColumn.Create<IntegerColumn>("rcmvalstatnum", rcmdetailvalstatus._tableDef);

            public static readonly IntegerColumn RCMGRDCOLENUM = DatabaseColumn.Create<IntegerColumn>("rcmgrdcolenum", rcmdetailvalstatus._tableDef);

            public static readonly CharColumn RCMERRORMSG = DatabaseColumn.Create<CharColumn>("rcmerrormsg", rcmdetailvalstatus._tableDef);

            /// <summary>
            /// Groups the six columns, in the same order as the definition array, into one set
            /// covering every column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BATCHNUM, RCMEOBCHECKNUM, RCMDETAILNUM, RCMVALSTATNUM, RCMGRDCOLENUM, RCMERRORMSG });
        }


        /// <summary>
        /// This class contains strings that map to the column names in the 
        /// Object Service tables.
        /// </summary>
        public static class ColumnNames
        {


            /// <summary>
            /// Compile-time string constants with the same values as the names in initTableDef and
            /// Columns, usable where a constant is required, such as attribute arguments or switch
            /// labels.
            /// </summary>
            public const string BATCHNUM = "batchnum";

            public const string RCMEOBCHECKNUM = "rcmeobchecknum";

            public const string RCMDETAILNUM = "rcmdetailnum";

            public const string RCMVALSTATNUM = "rcmvalstatnum";

            public const string RCMGRDCOLENUM = "rcmgrdcolenum";

            public const string RCMERRORMSG = "rcmerrormsg";
        }
    }
}
