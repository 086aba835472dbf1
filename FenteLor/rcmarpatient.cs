using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This class defines the structure of the rcmarpatient data object.
    /// </summary>
    [Serializable]
    public sealed class rcmarpatient : DataObject
    {
        /// <summary>
        /// This class defines the columns for the Keys field of the table rcmarpatient.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// This column represents the rcmarpatientnum field.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMARPATIENTNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.RCMARPATIENTNUM, _tableDef );
            /// <summary>
            /// This column represents the rcmhostsystemnum field.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.RCMHOSTSYSTEMNUM, _tableDef );
            /// <summary>
            /// This column represents the rcmpatientnum field.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMPATIENTNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.RCMPATIENTNUM, _tableDef );
            /// <summary>
            /// This column represents the rcmcorecontactinfonum field.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMCORECONTACTINFONUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.RCMCORECONTACTINFONUM, _tableDef );
            /// <summary>
            /// This column represents the rcmpatlastname field.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RCMPATLASTNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>( ColumnNames.RCMPATLASTNAME, _tableDef );
            /// <summary>
            /// This column represents the rcmpatfirstname field.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RCMPATFIRSTNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>( ColumnNames.RCMPATFIRSTNAME, _tableDef );
            /// <summary>
            /// This column represents the rcmpatmi field.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RCMPATMI = DatabaseColumn.Create<Meldanix.Data.CharColumn>( ColumnNames.RCMPATMI, _tableDef );
            /// <summary>
            /// This column represents the gender field.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn GENDER = DatabaseColumn.Create<Meldanix.Data.CharColumn>( ColumnNames.GENDER, _tableDef );
            /// <summary>
            /// This column represents the dateofbirth field.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn DATEOFBIRTH = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>( ColumnNames.DATEOFBIRTH, _tableDef );
            /// <summary>
            /// This column represents the rcmmrn field.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RCMMRN = DatabaseColumn.Create<Meldanix.Data.CharColumn>( ColumnNames.RCMMRN, _tableDef );
            /// <summary>
            /// This column represents the rcmssn field.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RCMSSN = DatabaseColumn.Create<Meldanix.Data.CharColumn>( ColumnNames.RCMSSN, _tableDef );
            /// <summary>
            /// This column represents the rcmmaritalstatus field.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMMARITALSTATUS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.RCMMARITALSTATUS, _tableDef );
            /// <summary>
            /// This column represents the creditrating field.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CREDITRATING = DatabaseColumn.Create<Meldanix.Data.CharColumn>( ColumnNames.CREDITRATING, _tableDef );
            /// <summary>
            /// This column represents all of the columns in the table.
            /// </summary>   
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[]
             { 
                 RCMARPATIENTNUM,
                 RCMHOSTSYSTEMNUM,
                 RCMPATIENTNUM,
                 RCMCORECONTACTINFONUM,
                 RCMPATLASTNAME,
                 RCMPATFIRSTNAME,
                 RCMPATMI,
                 GENDER,
                 DATEOFBIRTH,
                 RCMMRN,
                 RCMSSN,
                 RCMMARITALSTATUS,
                 CREDITRATING
             } );
        }
        /// <summary>
        /// This class defines the column names for this data object in the database.
        /// </summary>   
        public static class ColumnNames
        {
            public const string RCMARPATIENTNUM = "rcmarpatientnum";
            public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
            public const string RCMPATIENTNUM = "rcmpatientnum";
            public const string RCMCORECONTACTINFONUM = "rcmcorecontactinfonum";
            public const string RCMPATLASTNAME = "rcmpatlastname";
            public const string RCMPATFIRSTNAME = "rcmpatfirstname";
            public const string RCMPATMI = "rcmpatmi";
            public const string GENDER = "gender";
            public const string DATEOFBIRTH = "dateofbirth";
            public const string RCMMRN = "rcmmrn";
            public const string RCMSSN = "rcmssn";
            public const string RCMMARITALSTATUS = "rcmmaritalstatus";
            public const string CREDITRATING = "creditrating";
        }
        #region Private Properties

        private long _rcmarpatientnum;
        private long _rcmhostsystemnum;
        private long _rcmpatientnum;
        private long _rcmcorecontactinfonum;
        /// <summary>
        /// Text and date fields start at the shared default constants rather than null, so unset
        /// values have a fixed value until they are assigned or mapped.
        /// </summary>
        private string _rcmpatlastname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmpatfirstname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmpatmi = Common.Default.ONBASE_DEFAULT_STRING;
        private string _gender = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _dateofbirth = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _rcmmrn = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmssn = Common.Default.ONBASE_DEFAULT_STRING;
        private long _rcmmaritalstatus;
        private string _creditrating = Common.Default.ONBASE_DEFAULT_STRING;

        [NonSerialized] private static string _tableName;

        #endregion

        /// <returns>The TableDefinition for this DataObject</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Public Properties

        /// <summary>
        /// Property to access the _rcmarpatientnum private property.
        /// </summary>
        public long rcmarpatientnum
        {
            get => _rcmarpatientnum;
            // The column name passed here names the field being set; it must belong to the same
            // column as the backing field.
            set => setFieldIfDifferent<long>( ref _rcmarpatientnum, value, Columns.RCMARPATIENTNUM.Name );
        }
        /// <summary>
        /// Property to access the _rcmhostsystemnum private property.
        /// </summary>
        public long rcmhostsystemnum
        {
            get => _rcmhostsystemnum;
            set => setFieldIfDifferent<long>( ref _rcmhostsystemnum, value, Columns.RCMHOSTSYSTEMNUM.Name );
        }
        /// <summary>
        /// Property to access the _rcmpatientnum private property.
        /// </summary>
        public long rcmpatientnum
        {
            get => _rcmpatientnum;
            set => setFieldIfDifferent<long>( ref _rcmpatientnum, value, Columns.RCMPATIENTNUM.Name );
        }
        /// <summary>
        /// Property to access the _rcmcorecontactinfonum private property.
        /// </summary>
        public long rcmcorecontactinfonum
        {
            get => _rcmcorecontactinfonum;
            set => setFieldIfDifferent<long>( ref _rcmcorecontactinfonum, value, Columns.RCMCORECONTACTINFONUM.Name );
        }
        /// <summary>
        /// Property to access the _rcmpatlastname private property.
        /// </summary>
        public string rcmpatlastname
        {
            get => _rcmpatlastname;
            set => setFieldIfDifferent<string>( ref _rcmpatlastname, value, Columns.RCMPATLASTNAME.Name );
        }
        /// <summary>
        /// Property to access the _rcmpatfirstname private property.
        /// </summary>
        public string rcmpatfirstname
        {
            get => _rcmpatfirstname;
            set => setFieldIfDifferent<string>( ref _rcmpatfirstname, value, Columns.RCMPATFIRSTNAME.Name );
        }
        /// <summary>
        /// Property to access the _rcmpatmi private property.
        /// </summary>
        public string rcmpatmi
        {
            get => _rcmpatmi;
            set => setFieldIfDifferent<string>( ref _rcmpatmi, value, Columns.RCMPATMI.Name );
        }
        /// <summary>
        /// Property to access the _gender private property.
        /// </summary>
        public string gender
        {
            get => _gender;
            set => setFieldIfDifferent<string>( ref _gender, value, Columns.GENDER.Name );
        }
        /// <summary>
        /// Property to access the _dateofbirth private property.
        /// </summary>
        public DateTime dateofbirth
        {
            get => _dateofbirth;
            set => setFieldIfDifferent<DateTime>( ref _dateofbirth, value, Columns.DATEOFBIRTH.Name );
        }
        /// <summary>
        /// Property to access the _rcmmrn private property.
        /// </summary>
        public string rcmmrn
        {
            get => _rcmmrn;
            set => setFieldIfDifferent<string>( ref _rcmmrn, value, Columns.RCMMRN.Name );
        }
        /// <summary>
        /// Property to access the _rcmssn private property.
        /// </summary>
        public string rcmssn
        {
            get => _rcmssn;
            set => setFieldIfDifferent<string>( ref _rcmssn, value, Columns.RCMSSN.Name );
        }
        /// <summary>
        /// Property to access the _rcmmaritalstatus private property.
        /// </summary>
        public long rcmmaritalstatus
        {
            get => _rcmmaritalstatus;
            set => setFieldIfDifferent<long>( ref _rcmmaritalstatus, value, Columns.RCMMARITALSTATUS.Name );
        }
        /// <summary>
        /// Property to access the _creditrating private property.
        /// </summary>
        public string creditrating
        {
            get => _creditrating;
            set => setFieldIfDifferent<string>( ref _creditrating, value, Columns.CREDITRATING.Name );
        }
        
        /// <returns>The name of this DataObject</returns>
        public static string TableName
        {
            get
            {
                // The name is built once from the type name, so renaming the class changes this
                // value. It matches "rcmarpatient" in initTableDef only while both are spelled the
                // same.
                if ( _tableName == null )
                    _tableName = typeof(rcmarpatient).Name;
                return _tableName;
            }
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// This method is used to initialize the property table, which contains a reference to all of the columns.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Each MapColumn pairs a backing field with its column by reference. The order follows
            // the column array, and a field left out here is not moved between the object and its
            // column.
            builder.SetMapAction( ( objectMapper ) =>
            {
                objectMapper.MapColumn( ref _rcmarpatientnum, Columns.RCMARPATIENTNUM );
                objectMapper.MapColumn( ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM );
                objectMapper.MapColumn( ref _rcmpatientnum, Columns.RCMPATIENTNUM );
                objectMapper.MapColumn( ref _rcmcorecontactinfonum, Columns.RCMCORECONTACTINFONUM );
                objectMapper.MapColumn( ref _rcmpatlastname, Columns.RCMPATLASTNAME );
                objectMapper.MapColumn( ref _rcmpatfirstname, Columns.RCMPATFIRSTNAME );
                objectMapper.MapColumn( ref _rcmpatmi, Columns.RCMPATMI );
                objectMapper.MapColumn( ref _gender, Columns.GENDER );
                objectMapper.MapColumn( ref _dateofbirth, Columns.DATEOFBIRTH );
                objectMapper.MapColumn( ref _rcmmrn, Columns.RCMMRN );
                objectMapper.MapColumn( ref _rcmssn, Columns.RCMSSN );
                objectMapper.MapColumn( ref _rcmmaritalstatus, Columns.RCMMARITALSTATUS );
                objectMapper.MapColumn( ref _creditrating, Columns.CREDITRATING );
            } );
        }
        
        public override void SetMaxnumKey( string dataSourceName )
        {
            // A value of 0 means the key is not yet assigned. A nonzero key set by the caller is
            // kept, so a key is drawn only once per object.
            if (rcmarpatientnum == 0)
            {
                // The key comes from the legacy counter named RCMARPatientNum for the given data
                // source. This ties the table to the MaxNumKey set on colDef[0].
                rcmarpatientnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMARPatientNum);
            }
        }
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// This class defines the table definition for this data object. It contains the database name, the columns,
        /// and the indexes. It should be identical to the database table definition.
        /// </summary>
        [NonSerialized]
        static private TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This method initializes the table definition
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the 13 columns defined below. Each Property string must
            // spell the backing field exactly as declared.
            ColumnDefinition[] colDef = new ColumnDefinition[13];

            colDef[0] = new ColumnDefinition( "rcmarpatientnum", DataType.Integer );
            colDef[0].Property = "_rcmarpatientnum";
            // rcmarpatientnum is the only primary column. It is not an identity, so its values
            // come from SetMaxnumKey rather than the database.
            colDef[0].IsPrimary = true;
            colDef[0].IsIdentity = false;
            colDef[0].MaxNumKey = 1309;
            colDef[1] = new ColumnDefinition( "rcmhostsystemnum", DataType.Integer );
            colDef[1].Property = "_rcmhostsystemnum";
            colDef[1].IsPrimary = false;
            colDef[1].IsIdentity = false;
            colDef[1].MaxNumKey = 0;
            colDef[2] = new ColumnDefinition( "rcmpatientnum", DataType.Integer );
            colDef[2].Property = "_rcmpatientnum";
            colDef[2].IsPrimary = false;
            colDef[2].IsIdentity = false;
            colDef[2].MaxNumKey = 0;
            colDef[3] = new ColumnDefinition( "rcmcorecontactinfonum", DataType.Integer );
            colDef[3].Property = "_rcmcorecontactinfonum";
            colDef[3].IsPrimary = false;
            colDef[3].IsIdentity = false;
            colDef[3].MaxNumKey = 0;
            // These lengths set the widths of the text columns. For example, gender holds one
            // character and rcmssn holds 11 characters.
            colDef[4] = new ColumnDefinition( "rcmpatlastname", DataType.Char, 60 );
            colDef[4].Property = "_rcmpatlastname";
            colDef[4].IsPrimary = false;
            colDef[4].IsIdentity = false;
            colDef[4].MaxNumKey = 0;
            colDef[5] = new ColumnDefinition( "rcmpatfirstname", DataType.Char, 35 );
            colDef[5].Property = "_rcmpatfirstname";
            colDef[5].IsPrimary = false;
            colDef[5].IsIdentity = false;
            colDef[5].MaxNumKey = 0;
            colDef[6] = new ColumnDefinition( "rcmpatmi", DataType.Char, 20 );
            colDef[6].Property = "_rcmpatmi";
            colDef[6].IsPrimary = false;
            colDef[6].IsIdentity = false;
            colDef[6].MaxNumKey = 0;
            colDef[7] = new ColumnDefinition( "gender", DataType.Char, 1 );
            colDef[7].Property = "_gender";
            colDef[7].IsPrimary = false;
            colDef[7].IsIdentity = false;
            colDef[7].MaxNumKey = 0;
            // This is the only date column. An unset value holds the default date constant
            // assigned to _dateofbirth.
            colDef[8] = new ColumnDefinition( "dateofbirth", DataType.DateTime );
            colDef[8].Property = "_dateofbirth";
            colDef[8].IsPrimary = false;
            colDef[8].IsIdentity = false;
            colDef[8].MaxNumKey = 0;
            colDef[9] = new ColumnDefinition( "rcmmrn", DataType.Char, 40 );
            colDef[9].Property = "_rcmmrn";
            colDef[9].IsPrimary = false;
            colDef[9].IsIdentity = false;
            colDef[9].MaxNumKey = 0;
            colDef[10] = new ColumnDefinition( "rcmssn", DataType.Char, 11 );
            colDef[10].Property = "_rcmssn";
            colDef[10].IsPrimary = false;
            colDef[10].IsIdentity = false;
            colDef[10].MaxNumKey = 0;
            colDef[11] = new ColumnDefinition( "rcmmaritalstatus", DataType.Integer );
            colDef[11].Property = "_rcmmaritalstatus";
            colDef[11].IsPrimary = false;
            colDef[11].IsIdentity = false;
            colDef[11].MaxNumKey = 0;
            colDef[12] = new ColumnDefinition( "creditrating", DataType.Char, 30 );
            colDef[12].Property = "_creditrating";
            colDef[12].IsPrimary = false;
            colDef[12].IsIdentity = false;
            colDef[12].MaxNumKey = 0;

            // The array size must equal the three indexes defined below.
            IndexDefinition[] indDef = new IndexDefinition[3];
            indDef[0] = new IndexDefinition( "rcmarpatient1", new ColumnDefinition[] { colDef[0] }, DbSpace.Default );
            // Only the key index is unique. This is what keeps rcmarpatientnum values distinct at
            // the storage layer.
            indDef[0].IsUnique = true;
            // This index covers rcmhostsystemnum, then rcmmrn, then rcmpatlastname, in that order.
            // It is not unique, so the same combination may appear in more than one row.
            indDef[1] = new IndexDefinition( "rcmarpatient2", new ColumnDefinition[] { colDef[1], colDef[9], colDef[4] }, DbSpace.Default );
            // This index covers rcmmrn alone and is also not unique.
            indDef[2] = new IndexDefinition( "rcmarpatient3", new ColumnDefinition[] { colDef[9] }, DbSpace.Default );

            return new TableDefinition( "rcmarpatient", colDef, indDef, DbSpace.Default,typeof(rcmarpatient), "dranerel" );
        }

        #endregion
    }
}
