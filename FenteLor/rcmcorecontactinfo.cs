/*
 * Maps one row of the fifteen-column rcmcorecontactinfo table onto a serializable DataObject: a
 * long key, twelve fixed-length character fields, and three more integer values. initTableDef
 * describes the columns, their lengths and a unique index on the key, and stores the result once
 * in a static TableDefinition. The nested Columns class binds each name from ColumnNames to that
 * definition as a typed column. InitializeColumns registers a delegate that ties every backing
 * field to its column. Before a new row is saved, SetMaxnumKey can fill a zero key from the legacy
 * key generator, so callers may leave the key unset.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Data object to be used with the <see cref="IDataContext"/>
    /// </summary>
    [Serializable]
    public sealed class rcmcorecontactinfo : DataObject
    { 
        #region Static Variables 
        /// <summary>
        /// Created once by initTableDef when the type is initialized; GetTableDefinition returns
        /// this same instance for every object, and the Columns class binds to it as well.
        /// </summary>
        [NonSerialized]
        private static TableDefinition  _tableDef = initTableDef();
        /// <summary>
        /// Gets TableDefinition instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// A value of 0 means no key has been assigned yet; SetMaxnumKey tests for exactly that
        /// value before generating one.
        /// </summary>
        private long _rcmcorecntinfonum;
        /// <summary>
        /// All twelve character fields start at the shared default string rather than null, so a
        /// freshly constructed object already holds a value for every character column.
        /// </summary>
        private string _rcmaddress = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmaddress2 = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmcity = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmstate = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmzip1 = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmhomephone = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmmobilephone = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmworkphone = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmemail = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmtitle = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmzip2 = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// These three integer columns have no key generation and no special handling in this
        /// class; they start at 0 and change only when set through their properties or filled by
        /// the mapper.
        /// </summary>
        private long _flags;
        private long _originalbatchnum;
        private long _lastbatchnum;

        public long rcmcorecntinfonum
        {
            get { return _rcmcorecntinfonum; }
            // Every setter in this class passes its backing field by ref to the base class helper
            // instead of assigning it directly, so writes go through the DataObject logic.
            set { setFieldIfDifferent(ref _rcmcorecntinfonum, value); }
        }

        public string rcmaddress
        {
            get { return _rcmaddress; }
            set { setFieldIfDifferent(ref _rcmaddress, value); }
        }

        public string rcmaddress2
        {
            get { return _rcmaddress2; }
            set { setFieldIfDifferent(ref _rcmaddress2, value); }
        }

        public string rcmcity
        {
            get { return _rcmcity; }
            set { setFieldIfDifferent(ref _rcmcity, value); }
        }

        public string rcmstate
        {
            get { return _rcmstate; }
            set { setFieldIfDifferent(ref _rcmstate, value); }
        }

        public string rcmzip1
        {
            get { return _rcmzip1; }
            set { setFieldIfDifferent(ref _rcmzip1, value); }
        }

        public string rcmhomephone
        {
            get { return _rcmhomephone; }
            set { setFieldIfDifferent(ref _rcmhomephone, value); }
        }

        public string rcmmobilephone
        {
            get { return _rcmmobilephone; }
            set { setFieldIfDifferent(ref _rcmmobilephone, value); }
        }

        public string rcmworkphone
        {
            get { return _rcmworkphone; }
            set { setFieldIfDifferent(ref _rcmworkphone, value); }
        }

        public string rcmemail
        {
            get { return _rcmemail; }
            set { setFieldIfDifferent(ref _rcmemail, value); }
        }

        public string rcmtitle
        {
            get { return _rcmtitle; }
            set { setFieldIfDifferent(ref _rcmtitle, value); }
        }

        public string rcmzip2
        {
            get { return _rcmzip2; }
            set { setFieldIfDifferent(ref _rcmzip2, value); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value); }
        }

        public long originalbatchnum
        {
            get { return _originalbatchnum; }
            set { setFieldIfDifferent(ref _originalbatchnum, value); }
        }

        public long lastbatchnum
        {
            get { return _lastbatchnum; }
            set { setFieldIfDifferent(ref _lastbatchnum, value); }
        }

        private static string _tableName;
        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Computed on first access and cached in _tableName; the class name matches the
                // table name string used in initTableDef.
                if( _tableName == null)
                {
                    _tableName = typeof(rcmcorecontactinfo).Name;
                }
                return _tableName;
            }
        }
 
        #endregion // Static Variables

        #region Column Initialization and Instance Binding
        /// <summary>
        /// Initialize the <see cref="DatabaseColumnBuilder"/> object.
        /// </summary>
        /// <param name="builder">Instance of <see cref="DatabaseColumnBuilder"/></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate is stored for later use and makes one MapColumn call per column,
            // fifteen in all, matching initTableDef. Adding a column means adding a field, a
            // property, a ColumnDefinition, a Columns entry, a ColumnNames constant, an entry in
            // All and a MapColumn call here.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _rcmcorecntinfonum, Columns.RCMCORECNTINFONUM);
                objectMapper.MapColumn(ref _rcmaddress, Columns.RCMADDRESS);
                objectMapper.MapColumn(ref _rcmaddress2, Columns.RCMADDRESS2);
                objectMapper.MapColumn(ref _rcmcity, Columns.RCMCITY);
                objectMapper.MapColumn(ref _rcmstate, Columns.RCMSTATE);
                objectMapper.MapColumn(ref _rcmzip1, Columns.RCMZIP1);
                objectMapper.MapColumn(ref _rcmhomephone, Columns.RCMHOMEPHONE);
                objectMapper.MapColumn(ref _rcmmobilephone, Columns.RCMMOBILEPHONE);
                objectMapper.MapColumn(ref _rcmworkphone, Columns.RCMWORKPHONE);
                objectMapper.MapColumn(ref _rcmemail, Columns.RCMEMAIL);
                objectMapper.MapColumn(ref _rcmtitle, Columns.RCMTITLE);
                objectMapper.MapColumn(ref _rcmzip2, Columns.RCMZIP2);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _originalbatchnum, Columns.ORIGINALBATCHNUM);
                objectMapper.MapColumn(ref _lastbatchnum, Columns.LASTBATCHNUM);
            });
        }
        #endregion // Column Initialization and Instance Binding

        #region MaxnumKey Generation
        /// <summary>
        /// Sets the key column from the legacy key generator for the given data source if it is still zero.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            #region rcmcorecntinfonum
            // Only a zero key is replaced. A new object whose rcmcorecntinfonum is still 0 gets a
            // generated key; one already set to 42 keeps 42, so calling this again after a key
            // exists changes nothing.
            if (this.rcmcorecntinfonum == 0)
            {
                // The generated key is written through the property setter, so it passes through
                // the same base class helper as any other write.
                this.rcmcorecntinfonum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementContactInformation);
            }
            #endregion rcmcorecntinfonum
        }
        /// <summary>
        /// Fixed at false for every instance; this does not depend on the object's state or on
        /// whether a key has been set.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion // MaxnumKey Generation

        #region Constructors
        /// <summary>
        /// Constructor provided for serialization
        /// </summary>
        public rcmcorecontactinfo()
        {
        }
        #endregion //Constructors

        /// <summary>
        /// Returns a table definition composed with columns
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The declared size of 15 must equal the number of entries, or C# rejects the
            // initializer. Character columns are sized 50 for the address and email fields, 30 for
            // the city, 20 for the state, phone and title fields, and 10 for each zip field.
            ColumnDefinition[] columns = new ColumnDefinition[15]{
                /* RCMCORECNTINFONUM */
                new ColumnDefinition("rcmcorecntinfonum", DataType.Integer) {
                    // rcmcorecntinfonum is the only primary column and the only one with a nonzero
                    // MaxNumKey; every other column uses 0.
                    Property  = "_rcmcorecntinfonum",
                    IsPrimary = true,
                    IsIdentity= false,
                    MaxNumKey = 1053
                },

                /* RCMADDRESS */
                new ColumnDefinition("rcmaddress", DataType.Char, 50) {
                    Property  = "_rcmaddress",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* RCMADDRESS2 */
                new ColumnDefinition("rcmaddress2", DataType.Char, 50) {
                    Property  = "_rcmaddress2",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* RCMCITY */
                new ColumnDefinition("rcmcity", DataType.Char, 30) {
                    Property  = "_rcmcity",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* RCMSTATE */
                new ColumnDefinition("rcmstate", DataType.Char, 20) {
                    Property  = "_rcmstate",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* RCMZIP1 */
                new ColumnDefinition("rcmzip1", DataType.Char, 10) {
                    Property  = "_rcmzip1",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* RCMHOMEPHONE */
                new ColumnDefinition("rcmhomephone", DataType.Char, 20) {
                    Property  = "_rcmhomephone",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* RCMMOBILEPHONE */
                new ColumnDefinition("rcmmobilephone", DataType.Char, 20) {
                    Property  = "_rcmmobilephone",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* RCMWORKPHONE */
                new ColumnDefinition("rcmworkphone", DataType.Char, 20) {
                    Property  = "_rcmworkphone",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* RCMEMAIL */
                new ColumnDefinition("rcmemail", DataType.Char, 50) {
                    Property  = "_rcmemail",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* RCMTITLE */
                new ColumnDefinition("rcmtitle", DataType.Char, 20) {
                    Property  = "_rcmtitle",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* RCMZIP2 */
                new ColumnDefinition("rcmzip2", DataType.Char, 10) {
                    Property  = "_rcmzip2",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* FLAGS */
                new ColumnDefinition("flags", DataType.Integer) {
                    Property  = "_flags",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* ORIGINALBATCHNUM */
                new ColumnDefinition("originalbatchnum", DataType.Integer) {
                    Property  = "_originalbatchnum",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },

                /* LASTBATCHNUM */
                new ColumnDefinition("lastbatchnum", DataType.Integer) {
                    Property  = "_lastbatchnum",
                    IsPrimary = false,
                    IsIdentity= false,
                    MaxNumKey = 0
                },
            };

            // The index refers to columns[0] by position, so moving the key column from the first
            // slot would change which column the index covers.
            IndexDefinition[] indexes = new IndexDefinition[1] {
                /* Index on RCMCORECNTINFONUM */
                new IndexDefinition("rcmcorecontactinfo1", columns[0], DbSpace.Document) {
                    // The unique index duplicates the primary key's guarantee, so two rows with
                    // the same rcmcorecntinfonum are rejected.
                    IsUnique = true
                },
            };
            
            // Both the table and its index are placed in DbSpace.Document.
            return new TableDefinition("rcmcorecontactinfo", columns, indexes, DbSpace.Document, typeof(rcmcorecontactinfo), "dranerel");
        }

        /// <summary>
        /// Column objects of the table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each field is created from its ColumnNames constant and the shared _tableDef; the
            /// column type (IntegerColumn or CharColumn) follows the DataType given in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn RCMCORECNTINFONUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMCORECNTINFONUM, _tableDef);
            public static readonly CharColumn RCMADDRESS = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMADDRESS, _tableDef);
            public static readonly CharColumn RCMADDRESS2 = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMADDRESS2, _tableDef);
            public static readonly CharColumn RCMCITY = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMCITY, _tableDef);
            public static readonly CharColumn RCMSTATE = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMSTATE, _tableDef);
            public static readonly CharColumn RCMZIP1 = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMZIP1, _tableDef);
            public static readonly CharColumn RCMHOMEPHONE = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMHOMEPHONE, _tableDef);
            public static readonly CharColumn RCMMOBILEPHONE = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMMOBILEPHONE, _tableDef);
            public static readonly CharColumn RCMWORKPHONE = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMWORKPHONE, _tableDef);
            public static readonly CharColumn RCMEMAIL = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMEMAIL, _tableDef);
            public static readonly CharColumn RCMTITLE = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMTITLE, _tableDef);
            public static readonly CharColumn RCMZIP2 = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMZIP2, _tableDef);
            /// <summary>
            /// FLAGS and the two batch numbers are Integer columns, matching their long backing
            /// fields.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn ORIGINALBATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ORIGINALBATCHNUM, _tableDef);
            public static readonly IntegerColumn LASTBATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LASTBATCHNUM, _tableDef);
            /// <summary>
            /// All lists the fifteen columns in definition order. Because static initializers run
            /// top to bottom, it must stay after every field it references, or those entries would
            /// be null.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                RCMCORECNTINFONUM, RCMADDRESS, RCMADDRESS2, RCMCITY, RCMSTATE, RCMZIP1, RCMHOMEPHONE, RCMMOBILEPHONE,
                RCMWORKPHONE, RCMEMAIL, RCMTITLE, RCMZIP2, FLAGS, ORIGINALBATCHNUM, LASTBATCHNUM });
        }

        /// <summary>
        /// Column names of the table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Each constant must match the first argument of its ColumnDefinition in initTableDef,
            /// since Columns uses these strings to create the column objects.
            /// </summary>
            public const string RCMCORECNTINFONUM = "rcmcorecntinfonum";
            public const string RCMADDRESS = "rcmaddress";
            public const string RCMADDRESS2 = "rcmaddress2";
            public const string RCMCITY = "rcmcity";
            public const string RCMSTATE = "rcmstate";
            public const string RCMZIP1 = "rcmzip1";
            public const string RCMHOMEPHONE = "rcmhomephone";
            public const string RCMMOBILEPHONE = "rcmmobilephone";
            public const string RCMWORKPHONE = "rcmworkphone";
            public const string RCMEMAIL = "rcmemail";
            public const string RCMTITLE = "rcmtitle";
            public const string RCMZIP2 = "rcmzip2";
            public const string FLAGS = "flags";
            public const string ORIGINALBATCHNUM = "originalbatchnum";
            public const string LASTBATCHNUM = "lastbatchnum";
        }
    }
}
