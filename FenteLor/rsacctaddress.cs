/*
 * Maps one row of the rsacctaddress table onto a serializable record object with nineteen backing
 * fields. Each field has a property whose setter hands the field, the new value and the column
 * name to the base class's setFieldIfDifferent. initTableDef builds a single static
 * TableDefinition when the type is initialized; it sets each column's type and width, the primary
 * key and one unique index. GetTableDefinition returns that definition, and the nested Columns
 * class builds typed column objects against it. InitializeColumns registers a map action that
 * binds every field to its column, and SetMaxnumKey fills in the primary key from KeyGenerator
 * while it is still zero.
 */
namespace FenteLor
{
    [global::System.Serializable()]
    public sealed class rsacctaddress : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The constructor sets nothing itself. A new record starts with every long field at 0 and
        /// every string field at the shared default constant, so accountaddrnum begins at 0, which
        /// SetMaxnumKey reads as "no key yet".
        /// </summary>
        public rsacctaddress() :
                base()
        {
        }

        /// <summary>
        /// Backing field for the primary-key column, the only column marked IsPrimary in
        /// initTableDef; 0 means no key has been assigned.
        /// </summary>
        private long _accountaddrnum;
        private long _addresstype;
        /// <summary>
        /// String fields start at the shared default constant rather than null, so a fresh record
        /// already holds a value for every Char column before anything is assigned or mapped.
        /// </summary>
        private string _careofname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rsaddress1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rsaddress2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rscity = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rsstate = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rszipcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rscountry = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rscontactname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The four contact slots each pair a long type, stored as an Integer column, with a string
        /// value, stored as a Char column of width 100; the slots are independent fields, not a
        /// collection.
        /// </summary>
        private long _contacttype1;
        private string _contactvalue1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _contacttype2;
        private string _contactvalue2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _contacttype3;
        private string _contactvalue3 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _contacttype4;
        private string _contactvalue4 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Plain Integer column; in this table definition it is neither primary nor indexed.
        /// </summary>
        private long _rsaccountnum;
        [global::System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Filled lazily by TableName on first read; null until then.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the shared static definition itself, so every instance sees the same object and
        /// any change made to it would affect all records of this type.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Every property follows the same pattern: the getter returns the backing field, and the
        /// setter passes that field by reference so the base class can compare and assign it in one
        /// call. The name string must stay equal to the column name used in initTableDef and
        /// ColumnNames.
        /// </summary>
        public long accountaddrnum
        {
            get
            {
                return _accountaddrnum;
            }

            set
            {
                base.setFieldIfDifferent(ref _accountaddrnum, value, "accountaddrnum");
            }
        }

        public long addresstype
        {
            get
            {
                return _addresstype;
            }

            set
            {
                base.setFieldIfDifferent(ref _addresstype, value, "addresstype");
            }
        }

        public string careofname
        {
            get
            {
                return _careofname;
            }

            set
            {
                base.setFieldIfDifferent(ref _careofname, value, "careofname");
            }
        }

        public string rsaddress1
        {
            get
            {
                return _rsaddress1;
            }

            set
            {
                base.setFieldIfDifferent(ref _rsaddress1, value, "rsaddress1");
            }
        }

        public string rsaddress2
        {
            get
            {
                return _rsaddress2;
            }

            set
            {
                base.setFieldIfDifferent(ref _rsaddress2, value, "rsaddress2");
            }
        }

        public string rscity
        {
            get
            {
                return _rscity;
            }

            set
            {
                base.setFieldIfDifferent(ref _rscity, value, "rscity");
            }
        }

        public string rsstate
        {
            get
            {
                return _rsstate;
            }

            set
            {
                base.setFieldIfDifferent(ref _rsstate, value, "rsstate");
            }
        }

        public string rszipcode
        {
            get
            {
                return _rszipcode;
            }

            set
            {
                base.setFieldIfDifferent(ref _rszipcode, value, "rszipcode");
            }
        }

        public string rscountry
        {
            get
            {
                return _rscountry;
            }

            set
            {
                base.setFieldIfDifferent(ref _rscountry, value, "rscountry");
            }
        }

        public string rscontactname
        {
            get
            {
                return _rscontactname;
            }

            set
            {
                base.setFieldIfDifferent(ref _rscontactname, value, "rscontactname");
            }
        }

        public long contacttype1
        {
            get
            {
                return _contacttype1;
            }

            set
            {
                base.setFieldIfDifferent(ref _contacttype1, value, "contacttype1");
            }
        }

        public string contactvalue1
        {
            get
            {
                return _contactvalue1;
            }

            set
            {
                base.setFieldIfDifferent(ref _contactvalue1, value, "contactvalue1");
            }
        }

        public long contacttype2
        {
            get
            {
                return _contacttype2;
            }

            set
            {
                base.setFieldIfDifferent(ref _contacttype2, value, "contacttype2");
            }
        }

        public string contactvalue2
        {
            get
            {
                return _contactvalue2;
            }

            set
            {
                base.setFieldIfDifferent(ref _contactvalue2, value, "contactvalue2");
            }
        }

        public long contacttype3
        {
            get
            {
                return _contacttype3;
            }

            set
            {
                base.setFieldIfDifferent(ref _contacttype3, value, "contacttype3");
            }
        }

        public string contactvalue3
        {
            get
            {
                return _contactvalue3;
            }

            set
            {
                base.setFieldIfDifferent(ref _contactvalue3, value, "contactvalue3");
            }
        }

        public long contacttype4
        {
            get
            {
                return _contacttype4;
            }

            set
            {
                base.setFieldIfDifferent(ref _contacttype4, value, "contacttype4");
            }
        }

        public string contactvalue4
        {
            get
            {
                return _contactvalue4;
            }

            set
            {
                base.setFieldIfDifferent(ref _contactvalue4, value, "contactvalue4");
            }
        }

        public long rsaccountnum
        {
            get
            {
                return _rsaccountnum;
            }

            set
            {
                base.setFieldIfDifferent(ref _rsaccountnum, value, "rsaccountnum");
            }
        }

        /// <summary>
        /// Computed from the type's own name, which equals the "rsacctaddress" name passed to the
        /// TableDefinition in initTableDef. There is no lock, but every computation yields the same
        /// string, so concurrent first reads only assign the same value twice.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(rsacctaddress).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// The lambda captures this, so the map action reads and writes this instance's fields by
        /// reference. The builder decides when to run it. To add a column, you must add a field, a
        /// property, a MapColumn line here, a Columns entry, a ColumnNames constant and a
        /// ColumnDefinition in initTableDef, all with the same name.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The MapColumn calls follow the same column order as initTableDef and Columns.All.
            // Each one pairs a field with the typed column object of matching kind: long fields
            // with IntegerColumn and string fields with CharColumn.
            builder.SetMapAction((objectMapper) =>
                        {
                            objectMapper.MapColumn(ref this._accountaddrnum, Columns.ACCOUNTADDRNUM);
                            objectMapper.MapColumn(ref this._addresstype, Columns.ADDRESSTYPE);
                            objectMapper.MapColumn(ref this._careofname, Columns.CAREOFNAME);
                            objectMapper.MapColumn(ref this._rsaddress1, Columns.RSADDRESS1);
                            objectMapper.MapColumn(ref this._rsaddress2, Columns.RSADDRESS2);
                            objectMapper.MapColumn(ref this._rscity, Columns.RSCITY);
                            objectMapper.MapColumn(ref this._rsstate, Columns.RSSTATE);
                            objectMapper.MapColumn(ref this._rszipcode, Columns.RSZIPCODE);
                            objectMapper.MapColumn(ref this._rscountry, Columns.RSCOUNTRY);
                            objectMapper.MapColumn(ref this._rscontactname, Columns.RSCONTACTNAME);
                            objectMapper.MapColumn(ref this._contacttype1, Columns.CONTACTTYPE1);
                            objectMapper.MapColumn(ref this._contactvalue1, Columns.CONTACTVALUE1);
                            objectMapper.MapColumn(ref this._contacttype2, Columns.CONTACTTYPE2);
                            objectMapper.MapColumn(ref this._contactvalue2, Columns.CONTACTVALUE2);
                            objectMapper.MapColumn(ref this._contacttype3, Columns.CONTACTTYPE3);
                            objectMapper.MapColumn(ref this._contactvalue3, Columns.CONTACTVALUE3);
                            objectMapper.MapColumn(ref this._contacttype4, Columns.CONTACTTYPE4);
                            objectMapper.MapColumn(ref this._contactvalue4, Columns.CONTACTVALUE4);
                            objectMapper.MapColumn(ref this._rsaccountnum, Columns.RSACCOUNTNUM);
                        });
        }

        /// <summary>
        /// Typed column objects, each created against the shared _tableDef. The first access to any
        /// member here runs this class's static initializer. That reads rsacctaddress._tableDef,
        /// which forces the outer type's initializer, and therefore initTableDef, to run first, so
        /// the definition is never null here.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Integer columns are used for the long fields and Char columns for the string fields,
            /// matching the DataType given to each ColumnDefinition in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ACCOUNTADDRNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("accountaddrnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ADDRESSTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("addresstype", _tableDef);
            public static readonly Meldanix.Data.CharColumn CAREOFNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("careofname", _tableDef);
            public static readonly Meldanix.Data.CharColumn RSADDRESS1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rsaddress1", _tableDef);
            public static readonly Meldanix.Data.CharColumn RSADDRESS2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rsaddress2", _tableDef);
            public static readonly Meldanix.Data.CharColumn RSCITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rscity", _tableDef);
            public static readonly Meldanix.Data.CharColumn RSSTATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rsstate", _tableDef);
            public static readonly Meldanix.Data.CharColumn RSZIPCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rszipcode", _tableDef);
            public static readonly Meldanix.Data.CharColumn RSCOUNTRY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rscountry", _tableDef);
            public static readonly Meldanix.Data.CharColumn RSCONTACTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rscontactname", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CONTACTTYPE1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("contacttype1", _tableDef);
            public static readonly Meldanix.Data.CharColumn CONTACTVALUE1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("contactvalue1", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CONTACTTYPE2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("contacttype2", _tableDef);
            public static readonly Meldanix.Data.CharColumn CONTACTVALUE2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("contactvalue2", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CONTACTTYPE3 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("contacttype3", _tableDef);
            public static readonly Meldanix.Data.CharColumn CONTACTVALUE3 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("contactvalue3", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CONTACTTYPE4 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("contacttype4", _tableDef);
            public static readonly Meldanix.Data.CharColumn CONTACTVALUE4 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("contactvalue4", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RSACCOUNTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rsaccountnum", _tableDef);
            /// <summary>
            /// All must stay below the nineteen fields it lists. Static readonly initializers run
            /// in textual order, so moving it above them would pass null columns to Create.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(ACCOUNTADDRNUM, ADDRESSTYPE, CAREOFNAME, RSADDRESS1, RSADDRESS2, RSCITY, RSSTATE, RSZIPCODE, RSCOUNTRY, RSCONTACTNAME, CONTACTTYPE1, CONTACTVALUE1, CONTACTTYPE2, CONTACTVALUE2, CONTACTTYPE3, CONTACTVALUE3, CONTACTTYPE4, CONTACTVALUE4, RSACCOUNTNUM);
        }

        /// <summary>
        /// Compile-time string constants equal to the names used in the setters, in Columns and in
        /// initTableDef. Because they are const, they can be used where a constant expression is
        /// needed, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string ACCOUNTADDRNUM = "accountaddrnum";
            public const string ADDRESSTYPE = "addresstype";
            public const string CAREOFNAME = "careofname";
            public const string RSADDRESS1 = "rsaddress1";
            public const string RSADDRESS2 = "rsaddress2";
            public const string RSCITY = "rscity";
            public const string RSSTATE = "rsstate";
            public const string RSZIPCODE = "rszipcode";
            public const string RSCOUNTRY = "rscountry";
            public const string RSCONTACTNAME = "rscontactname";
            public const string CONTACTTYPE1 = "contacttype1";
            public const string CONTACTVALUE1 = "contactvalue1";
            public const string CONTACTTYPE2 = "contacttype2";
            public const string CONTACTVALUE2 = "contactvalue2";
            public const string CONTACTTYPE3 = "contacttype3";
            public const string CONTACTVALUE3 = "contactvalue3";
            public const string CONTACTTYPE4 = "contacttype4";
            public const string CONTACTVALUE4 = "contactvalue4";
            public const string RSACCOUNTNUM = "rsaccountnum";
        }

        /// <summary>
        /// Only a zero key is replaced, so a record that was loaded or given a key by the caller
        /// keeps it. For example, a new record has 0, so the first call draws a key; a second call
        /// sees a nonzero value and does nothing. Any nonzero value, including a negative one, is
        /// left as it is.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((this.accountaddrnum == 0L))
            {
                // The key comes from the data source named by the caller under the AccountAddrNum
                // legacy key, so records saved to different data sources draw from their own
                // sources.
                // Assigned through the property rather than the field so the change goes through
                // setFieldIfDifferent like any other edit to the record.
                this.accountaddrnum = global::FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AccountAddrNum);
            }
        }

        /// <summary>
        /// Fixed at false for this type; the key for accountaddrnum is assigned through
        /// SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Runs once, from the static initializer of _tableDef. It builds one ColumnDefinition per
        /// field, in field order, each with a name, a DataType and, for Char columns, a width.
        /// Property holds the backing field's name as a string, so renaming a field without
        /// updating that string breaks the link between column and field.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // accountaddrnum is the only column here with IsPrimary true and a nonzero MaxNumKey;
            // every other column sets MaxNumKey to 0.
            Meldanix.Data.ColumnDefinition _accountaddrnumColumn = new Meldanix.Data.ColumnDefinition("accountaddrnum", Meldanix.Data.DataType.Integer);
            _accountaddrnumColumn.Property = "_accountaddrnum";
            _accountaddrnumColumn.IsPrimary = true;
            // Not an identity column, so the database does not generate this key; the record
            // supplies its own value through SetMaxnumKey.
            _accountaddrnumColumn.IsIdentity = false;
            _accountaddrnumColumn.MaxNumKey = 426;
            Meldanix.Data.ColumnDefinition _addresstypeColumn = new Meldanix.Data.ColumnDefinition("addresstype", Meldanix.Data.DataType.Integer);
            _addresstypeColumn.Property = "_addresstype";
            _addresstypeColumn.IsPrimary = false;
            _addresstypeColumn.IsIdentity = false;
            _addresstypeColumn.MaxNumKey = 0;
            // Char widths differ by column: care-of name 250; address lines, city, contact name
            // and contact values 100; country 75; state 25; zip code 10.
            Meldanix.Data.ColumnDefinition _careofnameColumn = new Meldanix.Data.ColumnDefinition("careofname", Meldanix.Data.DataType.Char, 250);
            _careofnameColumn.Property = "_careofname";
            _careofnameColumn.IsPrimary = false;
            _careofnameColumn.IsIdentity = false;
            _careofnameColumn.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _rsaddress1Column = new Meldanix.Data.ColumnDefinition("rsaddress1", Meldanix.Data.DataType.Char, 100);
            _rsaddress1Column.Property = "_rsaddress1";
            _rsaddress1Column.IsPrimary = false;
            _rsaddress1Column.IsIdentity = false;
            _rsaddress1Column.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _rsaddress2Column = new Meldanix.Data.ColumnDefinition("rsaddress2", Meldanix.Data.DataType.Char, 100);
            _rsaddress2Column.Property = "_rsaddress2";
            _rsaddress2Column.IsPrimary = false;
            _rsaddress2Column.IsIdentity = false;
            _rsaddress2Column.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _rscityColumn = new Meldanix.Data.ColumnDefinition("rscity", Meldanix.Data.DataType.Char, 100);
            _rscityColumn.Property = "_rscity";
            _rscityColumn.IsPrimary = false;
            _rscityColumn.IsIdentity = false;
            _rscityColumn.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _rsstateColumn = new Meldanix.Data.ColumnDefinition("rsstate", Meldanix.Data.DataType.Char, 25);
            _rsstateColumn.Property = "_rsstate";
            _rsstateColumn.IsPrimary = false;
            _rsstateColumn.IsIdentity = false;
            _rsstateColumn.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _rszipcodeColumn = new Meldanix.Data.ColumnDefinition("rszipcode", Meldanix.Data.DataType.Char, 10);
            _rszipcodeColumn.Property = "_rszipcode";
            _rszipcodeColumn.IsPrimary = false;
            _rszipcodeColumn.IsIdentity = false;
            _rszipcodeColumn.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _rscountryColumn = new Meldanix.Data.ColumnDefinition("rscountry", Meldanix.Data.DataType.Char, 75);
            _rscountryColumn.Property = "_rscountry";
            _rscountryColumn.IsPrimary = false;
            _rscountryColumn.IsIdentity = false;
            _rscountryColumn.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _rscontactnameColumn = new Meldanix.Data.ColumnDefinition("rscontactname", Meldanix.Data.DataType.Char, 100);
            _rscontactnameColumn.Property = "_rscontactname";
            _rscontactnameColumn.IsPrimary = false;
            _rscontactnameColumn.IsIdentity = false;
            _rscontactnameColumn.MaxNumKey = 0;
            // Each contact type column is an Integer with no width argument, like the other
            // long-backed columns.
            Meldanix.Data.ColumnDefinition _contacttype1Column = new Meldanix.Data.ColumnDefinition("contacttype1", Meldanix.Data.DataType.Integer);
            _contacttype1Column.Property = "_contacttype1";
            _contacttype1Column.IsPrimary = false;
            _contacttype1Column.IsIdentity = false;
            _contacttype1Column.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _contactvalue1Column = new Meldanix.Data.ColumnDefinition("contactvalue1", Meldanix.Data.DataType.Char, 100);
            _contactvalue1Column.Property = "_contactvalue1";
            _contactvalue1Column.IsPrimary = false;
            _contactvalue1Column.IsIdentity = false;
            _contactvalue1Column.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _contacttype2Column = new Meldanix.Data.ColumnDefinition("contacttype2", Meldanix.Data.DataType.Integer);
            _contacttype2Column.Property = "_contacttype2";
            _contacttype2Column.IsPrimary = false;
            _contacttype2Column.IsIdentity = false;
            _contacttype2Column.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _contactvalue2Column = new Meldanix.Data.ColumnDefinition("contactvalue2", Meldanix.Data.DataType.Char, 100);
            _contactvalue2Column.Property = "_contactvalue2";
            _contactvalue2Column.IsPrimary = false;
            _contactvalue2Column.IsIdentity = false;
            _contactvalue2Column.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _contacttype3Column = new Meldanix.Data.ColumnDefinition("contacttype3", Meldanix.Data.DataType.Integer);
            _contacttype3Column.Property = "_contacttype3";
            _contacttype3Column.IsPrimary = false;
            _contacttype3Column.IsIdentity = false;
            _contacttype3Column.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _contactvalue3Column = new Meldanix.Data.ColumnDefinition("contactvalue3", Meldanix.Data.DataType.Char, 100);
            _contactvalue3Column.Property = "_contactvalue3";
            _contactvalue3Column.IsPrimary = false;
            _contactvalue3Column.IsIdentity = false;
            _contactvalue3Column.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _contacttype4Column = new Meldanix.Data.ColumnDefinition("contacttype4", Meldanix.Data.DataType.Integer);
            _contacttype4Column.Property = "_contacttype4";
            _contacttype4Column.IsPrimary = false;
            _contacttype4Column.IsIdentity = false;
            _contacttype4Column.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition _contactvalue4Column = new Meldanix.Data.ColumnDefinition("contactvalue4", Meldanix.Data.DataType.Char, 100);
            _contactvalue4Column.Property = "_contactvalue4";
            _contactvalue4Column.IsPrimary = false;
            _contactvalue4Column.IsIdentity = false;
            _contactvalue4Column.MaxNumKey = 0;
            // The last column defined; it is also the last in the table's column array, in
            // Columns.All and in the map action.
            Meldanix.Data.ColumnDefinition _rsaccountnumColumn = new Meldanix.Data.ColumnDefinition("rsaccountnum", Meldanix.Data.DataType.Integer);
            _rsaccountnumColumn.Property = "_rsaccountnum";
            _rsaccountnumColumn.IsPrimary = false;
            _rsaccountnumColumn.IsIdentity = false;
            _rsaccountnumColumn.MaxNumKey = 0;
            // One index only, covering the primary-key column alone.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            indexes[0] = new Meldanix.Data.IndexDefinition("rsacctaddress1", new[] {
                _accountaddrnumColumn}, Meldanix.Data.DbSpace.Tables);
            // Marked unique, so two rows cannot share an accountaddrnum value under this
            // definition.
            indexes[0].IsUnique = true;
            // The column array lists the same nineteen definitions in field order. The definition
            // also receives the index array, the Tables space and the record type, which links the
            // table back to this class.
            Meldanix.Data.TableDefinition tableDef = new Meldanix.Data.TableDefinition("rsacctaddress", new[] {
                _accountaddrnumColumn,
                _addresstypeColumn,
                _careofnameColumn,
                _rsaddress1Column,
                _rsaddress2Column,
                _rscityColumn,
                _rsstateColumn,
                _rszipcodeColumn,
                _rscountryColumn,
                _rscontactnameColumn,
                _contacttype1Column,
                _contactvalue1Column,
                _contacttype2Column,
                _contactvalue2Column,
                _contacttype3Column,
                _contactvalue3Column,
                _contacttype4Column,
                _contactvalue4Column,
                _rsaccountnumColumn}, indexes, Meldanix.Data.DbSpace.Tables, typeof(rsacctaddress), "dranerel");
            // The same TableDefinition instance is stored in _tableDef and used by every later
            // call and by every Columns entry.
            return tableDef;
        }
    }
}
