using System;
using System.Linq;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// This class represents a table that lives in the <see cref="dranerel"/> <see cref="DataProvider"/> in one of the domains you are working with. This table does not exist by default in any version of <see cref="OnBaseObjects"/>.
    /// </summary>
    [Serializable]
    public sealed class distributionsvcsettings : DataObject
    {
        /// <summary>
        /// The following fields hold the column names for the table named by '<see cref="distributionsvcsettings"/> '.
        /// </summary>
        /// <remarks>
        /// This class self-documents the design workspace.  It is not meant to be deleted as it is used in coding OnBase applications.
        /// </remarks>
        public static class Columns
        {
            /// <summary>
            /// This field holds the column names for the table column named '<see cref="TEMPCACHENUM"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn TEMPCACHENUM = DatabaseColumn.Create<IntegerColumn>("tempcachenum", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="MAXRETRIES"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn MAXRETRIES = DatabaseColumn.Create<IntegerColumn>("maxretries", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="FLAGS"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="SETTINGID"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn SETTINGID = DatabaseColumn.Create<IntegerColumn>("settingid", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="MAXRECIPS"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn MAXRECIPS = DatabaseColumn.Create<IntegerColumn>("maxrecips", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="SERVERADDRESS"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly CharColumn SERVERADDRESS = DatabaseColumn.Create<CharColumn>("serveraddress", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="PORTNUM"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn PORTNUM = DatabaseColumn.Create<IntegerColumn>("portnum", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="MAILACCTUSERNAME"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly CharColumn MAILACCTUSERNAME = DatabaseColumn.Create<CharColumn>("mailacctusername", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="MAILACCTPASSWORD"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly CharColumn MAILACCTPASSWORD = DatabaseColumn.Create<CharColumn>("mailacctpassword", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="ENCRYPTIONVERSION"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn ENCRYPTIONVERSION = DatabaseColumn.Create<IntegerColumn>("encryptionversion", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="EMAILUSERPART"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly CharColumn EMAILUSERPART = DatabaseColumn.Create<CharColumn>("emailuserpart", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="DOMAIN"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly CharColumn DOMAIN = DatabaseColumn.Create<CharColumn>("domain", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="EMAILDISPLAYNAME"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly CharColumn EMAILDISPLAYNAME = DatabaseColumn.Create<CharColumn>("emaildisplayname", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="SERVERTYPE"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn SERVERTYPE = DatabaseColumn.Create<IntegerColumn>("servertype", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="EMLTRANSFERENCODING"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn EMLTRANSFERENCODING = DatabaseColumn.Create<IntegerColumn>("emltransferencoding", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="POLLINGPERIOD"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly IntegerColumn POLLINGPERIOD = DatabaseColumn.Create<IntegerColumn>("pollingperiod", _tableDef);

            /// <summary>
            /// This field holds the column names for the table column named '<see cref="INITVECTORDATA"/>'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);

            /// <summary>
            /// This field holds the column names for the table named 'distributionsvcsettings'.
            /// </summary>
            /// <remarks>
            /// Used when building arguments for a <see cref="StoredProcedure"/>.
            /// </remarks>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{TEMPCACHENUM,MAXRETRIES,FLAGS,SETTINGID,MAXRECIPS,SERVERADDRESS,PORTNUM,MAILACCTUSERNAME,MAILACCTPASSWORD,ENCRYPTIONVERSION,EMAILUSERPART,DOMAIN,EMAILDISPLAYNAME,SERVERTYPE,EMLTRANSFERENCODING,POLLINGPERIOD,INITVECTORDATA});
        }

        /// <summary>
        /// This class holds the column names for the table named '<see cref="distributionsvcsettings"/>'.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string TEMPCACHENUM = "tempcachenum";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string MAXRETRIES = "maxretries";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string SETTINGID = "settingid";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string MAXRECIPS = "maxrecips";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string SERVERADDRESS = "serveraddress";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string PORTNUM = "portnum";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string MAILACCTUSERNAME = "mailacctusername";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string MAILACCTPASSWORD = "mailacctpassword";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string ENCRYPTIONVERSION = "encryptionversion";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string EMAILUSERPART = "emailuserpart";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string DOMAIN = "domain";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string EMAILDISPLAYNAME = "emaildisplayname";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string SERVERTYPE = "servertype";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string EMLTRANSFERENCODING = "emltransferencoding";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string POLLINGPERIOD = "pollingperiod";
            /// <summary>
            /// Consant field used in the construction of this <see cref="DataObject"/>.
            /// </summary>
            public const string INITVECTORDATA = "initvectordata";
        }

        /// <remarks>
        /// This field is backed by the property <see cref="tempcachenum"/>.
        /// </remarks>
        private long _tempcachenum;

        /// <remarks>
        /// This field is backed by the property <see cref="maxretries"/>.
        /// </remarks>
        private long _maxretries;

        /// <remarks>
        /// This field is backed by the property <see cref="flags"/>.
        /// </remarks>
        private long _flags;

        /// <remarks>
        /// This field is backed by the property <see cref="settingid"/>.
        /// </remarks>
        private long _settingid;

        /// <remarks>
        /// This field is backed by the property <see cref="maxrecips"/>.
        /// </remarks>
        private long _maxrecips;

        /// <remarks>
        /// This field is backed by the property <see cref="serveraddress"/>.
        /// </remarks>
        private string _serveraddress = Common.Default.ONBASE_DEFAULT_STRING;

        /// <remarks>
        /// This field is backed by the property <see cref="portnum"/>.
        /// </remarks>
        private long _portnum;

        /// <remarks>
        /// This field is backed by the property <see cref="mailacctusername"/>.
        /// </remarks>
        private string _mailacctusername = Common.Default.ONBASE_DEFAULT_STRING;

        /// <remarks>
        /// This field is backed by the property <see cref="mailacctpassword"/>.
        /// </remarks>
        private string _mailacctpassword = Common.Default.ONBASE_DEFAULT_STRING;

        /// <remarks>
        /// This field is backed by the property <see cref="encryptionversion"/>.
        /// </remarks>
        private long _encryptionversion;

        /// <remarks>
        /// This field is backed by the property <see cref="emailuserpart"/>.
        /// </remarks>
        private string _emailuserpart = Common.Default.ONBASE_DEFAULT_STRING;

        /// <remarks>
        /// This field is backed by the property <see cref="domain"/>.
        /// </remarks>
        private string _domain = Common.Default.ONBASE_DEFAULT_STRING;

        /// <remarks>
        /// This field is backed by the property <see cref="emaildisplayname"/>.
        /// </remarks>
        private string _emaildisplayname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <remarks>
        /// This field is backed by the property <see cref="servertype"/>.
        /// </remarks>
        private long _servertype;

        /// <remarks>
        /// This field is backed by the property <see cref="emltransferencoding"/>.
        /// </remarks>
        private long _emltransferencoding;

        /// <remarks>
        /// This field is backed by the property <see cref="pollingperiod"/>.
        /// </remarks>
        private long _pollingperiod;

        /// <remarks>
        /// This field is backed by the property <see cref="initvectordata"/>.
        /// </remarks>
        private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;


        /// <summary>
        /// Returns the shared static definition, so every instance reports the same table, columns
        /// and keys. A change to that definition affects all rows of this type at once.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The field starts at zero because a long field is zero-initialized. A new row saved
        /// without setting it writes zero.
        /// </summary>
        public long tempcachenum
        {
            get
            {
                return _tempcachenum;
            }

            set
            {
                // The setter goes through setFieldIfDifferent, so assigning the value the field
                // already holds does not count as a change. Only a differing value is recorded
                // under the name "tempcachenum" for saving.
                setFieldIfDifferent(ref _tempcachenum, value, "tempcachenum");
            }
        }

        public long maxretries
        {
            get
            {
                return _maxretries;
            }

            set
            {
                // The third argument must match the column name "maxretries" exactly. A misspelled
                // name would record the change against a column this table does not have.
                setFieldIfDifferent(ref _maxretries, value, "maxretries");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }

            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// This property is the key of the table. Two rows given the same value would collide on
        /// the primary key.
        /// </summary>
        public long settingid
        {
            get
            {
                return _settingid;
            }

            set
            {
                // settingid is the only column marked as primary key in initTableDef, so this
                // value identifies the row when it is saved. SetMaxnumKey does nothing for this
                // table, so the caller must set this value before a new row is saved.
                setFieldIfDifferent(ref _settingid, value, "settingid");
            }
        }

        public long maxrecips
        {
            get
            {
                return _maxrecips;
            }

            set
            {
                setFieldIfDifferent(ref _maxrecips, value, "maxrecips");
            }
        }

        /// <summary>
        /// The backing field starts as Common.Default.ONBASE_DEFAULT_STRING rather than null, so a
        /// new row reads that default until a value is set.
        /// </summary>
        public string serveraddress
        {
            get
            {
                return _serveraddress;
            }

            set
            {
                // The column holds at most 255 characters, as initTableDef declares. A longer
                // value is passed through here unchecked.
                setFieldIfDifferent(ref _serveraddress, value, "serveraddress");
            }
        }

        public long portnum
        {
            get
            {
                return _portnum;
            }

            set
            {
                setFieldIfDifferent(ref _portnum, value, "portnum");
            }
        }

        public string mailacctusername
        {
            get
            {
                return _mailacctusername;
            }

            set
            {
                setFieldIfDifferent(ref _mailacctusername, value, "mailacctusername");
            }
        }

        /// <summary>
        /// This column is declared as CHAR of at most 255 characters, like the other text columns.
        /// The property reads and writes the stored text as it stands.
        /// </summary>
        public string mailacctpassword
        {
            get
            {
                return _mailacctpassword;
            }

            set
            {
                // The setter applies no transformation: the string given here is the string that
                // is stored, and only a change from the current value is recorded.
                setFieldIfDifferent(ref _mailacctpassword, value, "mailacctpassword");
            }
        }

        /// <summary>
        /// This value is stored beside mailacctpassword and initvectordata. A row should be written
        /// with all three set together so that they stay consistent with one another.
        /// </summary>
        public long encryptionversion
        {
            get
            {
                return _encryptionversion;
            }

            set
            {
                setFieldIfDifferent(ref _encryptionversion, value, "encryptionversion");
            }
        }

        public string emailuserpart
        {
            get
            {
                return _emailuserpart;
            }

            set
            {
                setFieldIfDifferent(ref _emailuserpart, value, "emailuserpart");
            }
        }

        public string domain
        {
            get
            {
                return _domain;
            }

            set
            {
                setFieldIfDifferent(ref _domain, value, "domain");
            }
        }

        public string emaildisplayname
        {
            get
            {
                return _emaildisplayname;
            }

            set
            {
                setFieldIfDifferent(ref _emaildisplayname, value, "emaildisplayname");
            }
        }

        public long servertype
        {
            get
            {
                return _servertype;
            }

            set
            {
                setFieldIfDifferent(ref _servertype, value, "servertype");
            }
        }

        public long emltransferencoding
        {
            get
            {
                return _emltransferencoding;
            }

            set
            {
                setFieldIfDifferent(ref _emltransferencoding, value, "emltransferencoding");
            }
        }

        public long pollingperiod
        {
            get
            {
                return _pollingperiod;
            }

            set
            {
                setFieldIfDifferent(ref _pollingperiod, value, "pollingperiod");
            }
        }

        /// <summary>
        /// initvectordata is stored as text, not as bytes, in a CHAR column of at most 255
        /// characters.
        /// </summary>
        public string initvectordata
        {
            get
            {
                return _initvectordata;
            }

            set
            {
                setFieldIfDifferent(ref _initvectordata, value, "initvectordata");
            }
        }

        /// <summary>
        /// The name is taken from the type name, so it matches the table name
        /// "distributionsvcsettings" in initTableDef only while the class and the table share the
        /// same name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name is computed lazily on first read and cached. A race between two threads
                // is harmless because both compute the same string.
                if(_tableName == null)
                {
                    _tableName = typeof(distributionsvcsettings).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The map action binds each backing field by reference to its column, so loading writes
        /// straight into the fields without going through the setters. A load therefore does not
        /// mark values as changed.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // This method was generated to guarantee faster performance by inlining all mapping to fields.
            // This is inlined for performance reasons over the reflection option.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Every column listed in Columns.All must have a line here. A column left out
                // would be neither loaded nor saved.
                objectMapper.MapColumn(ref _tempcachenum, Columns.TEMPCACHENUM);
                objectMapper.MapColumn(ref _maxretries, Columns.MAXRETRIES);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _settingid, Columns.SETTINGID);
                objectMapper.MapColumn(ref _maxrecips, Columns.MAXRECIPS);
                // The field passed by ref must have the same type as its column: string for
                // CharColumn and long for IntegerColumn.
                objectMapper.MapColumn(ref _serveraddress, Columns.SERVERADDRESS);
                objectMapper.MapColumn(ref _portnum, Columns.PORTNUM);
                objectMapper.MapColumn(ref _mailacctusername, Columns.MAILACCTUSERNAME);
                objectMapper.MapColumn(ref _mailacctpassword, Columns.MAILACCTPASSWORD);
                objectMapper.MapColumn(ref _encryptionversion, Columns.ENCRYPTIONVERSION);
                objectMapper.MapColumn(ref _emailuserpart, Columns.EMAILUSERPART);
                objectMapper.MapColumn(ref _domain, Columns.DOMAIN);
                objectMapper.MapColumn(ref _emaildisplayname, Columns.EMAILDISPLAYNAME);
                objectMapper.MapColumn(ref _servertype, Columns.SERVERTYPE);
                objectMapper.MapColumn(ref _emltransferencoding, Columns.EMLTRANSFERENCODING);
                objectMapper.MapColumn(ref _pollingperiod, Columns.POLLINGPERIOD);
                objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
            });
        }

        /// <remarks>
        /// This does not set anything because this object's management requires no key.
        /// </remarks>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returning false keeps key generation on the standard path. Together with the empty
        /// SetMaxnumKey, this means no key value is produced here.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the definition for the '<see cref="distributionsvcsettings"/>' table.
        /// </summary>
        /// <remarks>
        /// This class self-documents the design workspace. It is not meant to be deleted as it is used in coding OnBase applications.
        /// </remarks>
        internal static TableDefinition initTableDef()
        {
            // The column order here matches the order of Columns.All and of the map action. No
            // indexes are declared, so only the primary key on settingid constrains the rows.
            TableDefinition retVal = new TableDefinition(
                            "distributionsvcsettings", // Table Name
                            new ColumnDefinition[] // Column definition
                                        {
                                            new ColumnDefinition(
                                                "tempcachenum", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                // Property must name the private backing field, with
                                                // its underscore, and not the public property. The
                                                // definition is tied to that field name.
                                                Property = "_tempcachenum", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "maxretries", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_maxretries", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "flags", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_flags", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "settingid", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_settingid", // Property/Field name
                                                IsPrimary = true, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "maxrecips", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_maxrecips", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "serveraddress", // Column Name
                                                DataType.CHAR, // Column Type
                                                255) // Maximum size of the column if non-padded.
                                            {
                                                Property = "_serveraddress", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "portnum", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_portnum", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "mailacctusername", // Column Name
                                                DataType.CHAR, // Column Type
                                                255) // Maximum size of the column if non-padded.
                                            {
                                                Property = "_mailacctusername", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "mailacctpassword", // Column Name
                                                DataType.CHAR, // Column Type
                                                255) // Maximum size of the column if non-padded.
                                            {
                                                Property = "_mailacctpassword", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "encryptionversion", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_encryptionversion", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "emailuserpart", // Column Name
                                                DataType.CHAR, // Column Type
                                                255) // Maximum size of the column if non-padded.
                                            {
                                                Property = "_emailuserpart", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "domain", // Column Name
                                                DataType.CHAR, // Column Type
                                                255) // Maximum size of the column if non-padded.
                                            {
                                                Property = "_domain", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "emaildisplayname", // Column Name
                                                DataType.CHAR, // Column Type
                                                255) // Maximum size of the column if non-padded.
                                            {
                                                Property = "_emaildisplayname", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "servertype", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_servertype", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "emltransferencoding", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_emltransferencoding", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "pollingperiod", // Column Name
                                                DataType.INTEGER) // Column Type
                                            {
                                                Property = "_pollingperiod", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                            ,
                                            new ColumnDefinition(
                                                "initvectordata", // Column Name
                                                DataType.CHAR, // Column Type
                                                255) // Maximum size of the column if non-padded.
                                            {
                                                Property = "_initvectordata", // Property/Field name
                                                IsPrimary = false, // Is Primary Key?
                                                IsIdentity = false, // Is Identity key
                                                MaxNumKey = 0 // Next key for this column.
                                            }
                                        },
                                        new IndexDefinition[]{}, // Index definition.  
                                        DbSpace.PERMDBS, // Default DbSpace from provider.
                                        typeof(distributionsvcsettings) ,// DataObject associated with this table.
                                        "dranerel") // The default DataProvider associated with this table.
                        ;
            // The definition is built once, by the static initializer of _tableDef.
            return retVal;
        }

        /// <summary>
        /// The definition for the '<see cref="distributionsvcsettings"/>' table.
        /// </summary>
        /// <remarks>
        /// This is a static field built when this type of <see cref="DataObject"/> is created and is not subjected to serialization.  It is used for three things: design time edits, record loading and record saving.  
        /// </remarks>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This field is null until TableName is first read.
        /// </summary>
        private static string _tableName;
    } // End of Table distributionsvcsettings
} // End of namespace FenteLor
