/*
 * Defines a serializable data object for one row of the m2wuserpromptconfig table, holding
 * nineteen typed fields that are each exposed through a property whose setter calls
 * setFieldIfDifferent with the column's name. A static TableDefinition, built once by
 * initTableDef, describes each column's type and length, the primary key and a unique index.
 * GetTableDefinition hands that definition to the base class, and the nested Columns class builds
 * typed column objects against it. InitializeColumns registers a callback that binds every backing
 * field by ref to its column. SetMaxnumKey fills in the primary key only while userpromptnum is
 * still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Each instance keeps one row's values in private fields. The table definition, column objects
    /// and cached table name are static, so every instance shares them.
    /// </summary>
    [Serializable]
    public sealed class m2wuserpromptconfig : DataObject
    {
        /// <summary>
        /// Returns the one static definition built by initTableDef, so every instance reports the
        /// same object instead of building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key column. Zero means no key has been assigned yet, and that is exactly what
        /// SetMaxnumKey tests.
        /// </summary>
        public long userpromptnum
        {
            get
            {
                return _userpromptnum;
            }

            set
            {
                // Every setter has this shape: the backing field by ref plus a column name spelled
                // the same as the matching ColumnNames constant. Assigning the private field
                // directly skips the setFieldIfDifferent call.
                setFieldIfDifferent(ref _userpromptnum, value, "userpromptnum");
            }
        }

        public long datatypecode
        {
            get
            {
                return _datatypecode;
            }

            set
            {
                setFieldIfDifferent(ref _datatypecode, value, "datatypecode");
            }
        }

        public string calendardefaulttext
        {
            get
            {
                return _calendardefaulttext;
            }

            set
            {
                setFieldIfDifferent(ref _calendardefaulttext, value, "calendardefaulttext");
            }
        }

        public string errormsg
        {
            get
            {
                return _errormsg;
            }

            set
            {
                setFieldIfDifferent(ref _errormsg, value, "errormsg");
            }
        }

        public string datavalidationexp
        {
            get
            {
                return _datavalidationexp;
            }

            set
            {
                setFieldIfDifferent(ref _datavalidationexp, value, "datavalidationexp");
            }
        }

        public long minvalue
        {
            get
            {
                return _minvalue;
            }

            set
            {
                setFieldIfDifferent(ref _minvalue, value, "minvalue");
            }
        }

        public long maxvalue
        {
            get
            {
                return _maxvalue;
            }

            set
            {
                setFieldIfDifferent(ref _maxvalue, value, "maxvalue");
            }
        }

        public long validationtypecode
        {
            get
            {
                return _validationtypecode;
            }

            set
            {
                setFieldIfDifferent(ref _validationtypecode, value, "validationtypecode");
            }
        }

        public string dateinputformat
        {
            get
            {
                return _dateinputformat;
            }

            set
            {
                setFieldIfDifferent(ref _dateinputformat, value, "dateinputformat");
            }
        }

        /// <summary>
        /// DateTime is a value type, so this column can never be null on the object. A fresh
        /// instance holds the shared default date until a value is loaded or set.
        /// </summary>
        public System.DateTime dateinputmaxvalue
        {
            get
            {
                return _dateinputmaxvalue;
            }

            set
            {
                setFieldIfDifferent(ref _dateinputmaxvalue, value, "dateinputmaxvalue");
            }
        }

        public System.DateTime dateinputminvalue
        {
            get
            {
                return _dateinputminvalue;
            }

            set
            {
                setFieldIfDifferent(ref _dateinputminvalue, value, "dateinputminvalue");
            }
        }

        public string dictionaryname
        {
            get
            {
                return _dictionaryname;
            }

            set
            {
                setFieldIfDifferent(ref _dictionaryname, value, "dictionaryname");
            }
        }

        /// <summary>
        /// The definition declares this column one character wide, and the setter accepts any
        /// string regardless of that width.
        /// </summary>
        public string itemseperator
        {
            get
            {
                return _itemseperator;
            }

            set
            {
                setFieldIfDifferent(ref _itemseperator, value, "itemseperator");
            }
        }

        public string formatstring
        {
            get
            {
                return _formatstring;
            }

            set
            {
                setFieldIfDifferent(ref _formatstring, value, "formatstring");
            }
        }

        public string promptlabel
        {
            get
            {
                return _promptlabel;
            }

            set
            {
                setFieldIfDifferent(ref _promptlabel, value, "promptlabel");
            }
        }

        public string tooltip
        {
            get
            {
                return _tooltip;
            }

            set
            {
                setFieldIfDifferent(ref _tooltip, value, "tooltip");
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

        public long mwdictnum
        {
            get
            {
                return _mwdictnum;
            }

            set
            {
                setFieldIfDifferent(ref _mwdictnum, value, "mwdictnum");
            }
        }

        public long seqnum
        {
            get
            {
                return _seqnum;
            }

            set
            {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }

        /// <summary>
        /// Integer fields start at zero. For _userpromptnum that zero is the marker SetMaxnumKey
        /// reads as "no key yet".
        /// </summary>
        private long _userpromptnum;
        private long _datatypecode;
        /// <summary>
        /// String fields start at the shared default string constant instead of null, and the date
        /// fields below start at the shared default date. As a result, a fresh object already has a
        /// value in every column before anything is loaded.
        /// </summary>
        private string _calendardefaulttext = Common.Default.ONBASE_DEFAULT_STRING;
        private string _errormsg = Common.Default.ONBASE_DEFAULT_STRING;
        private string _datavalidationexp = Common.Default.ONBASE_DEFAULT_STRING;
        private long _minvalue;
        private long _maxvalue;
        private long _validationtypecode;
        private string _dateinputformat = Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _dateinputmaxvalue = Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _dateinputminvalue = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _dictionaryname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _itemseperator = Common.Default.ONBASE_DEFAULT_STRING;
        private string _formatstring = Common.Default.ONBASE_DEFAULT_STRING;
        private string _promptlabel = Common.Default.ONBASE_DEFAULT_STRING;
        private string _tooltip = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _mwdictnum;
        private long _seqnum;
        /// <summary>
        /// Cache for TableName, which stays null until TableName is first read.
        /// </summary>
        static private string _tableName = null;

        /// <summary>
        /// Built when the type's static initializers run. _tableName is declared earlier and is set
        /// in textual order, and initTableDef reads neither field.
        /// </summary>
        [NonSerialized]
        static private Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Compile-time string constants for the column names, usable in attributes or switch
        /// cases. Each one must match the name used in initTableDef and in the property setters.
        /// </summary>
        static public class ColumnNames
        {
            public const string USERPROMPTNUM = "userpromptnum";
            public const string DATATYPECODE = "datatypecode";
            public const string CALENDARDEFAULTTEXT = "calendardefaulttext";
            public const string ERRORMSG = "errormsg";
            public const string DATAVALIDATIONEXP = "datavalidationexp";
            public const string MINVALUE = "minvalue";
            public const string MAXVALUE = "maxvalue";
            public const string VALIDATIONTYPECODE = "validationtypecode";
            public const string DATEINPUTFORMAT = "dateinputformat";
            public const string DATEINPUTMAXVALUE = "dateinputmaxvalue";
            public const string DATEINPUTMINVALUE = "dateinputminvalue";
            public const string DICTIONARYNAME = "dictionaryname";
            public const string ITEMSEPERATOR = "itemseperator";
            public const string FORMATSTRING = "formatstring";
            public const string PROMPTLABEL = "promptlabel";
            public const string TOOLTIP = "tooltip";
            public const string FLAGS = "flags";
            public const string MWDICTNUM = "mwdictnum";
            public const string SEQNUM = "seqnum";
        }

        /// <summary>
        /// Typed column objects bound to _tableDef. Reading _tableDef from here runs the outer
        /// type's static initializers first, so the definition already exists when these objects
        /// are created. For the same reason, initTableDef must not touch Columns, or it would see
        /// these fields before they are assigned.
        /// </summary>
        static public class Columns
        {
            /// <summary>
            /// The column class follows the declared data type: AutoIntNotNull pairs with
            /// IntegerColumn over a long field, VarChar with CharColumn over a string, and DateTime
            /// with DateTimeColumn over a DateTime.
            /// </summary>
            public static readonly IntegerColumn USERPROMPTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERPROMPTNUM, _tableDef);
            public static readonly IntegerColumn DATATYPECODE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.DATATYPECODE, _tableDef);
            public static readonly CharColumn CALENDARDEFAULTTEXT = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.CALENDARDEFAULTTEXT, _tableDef);
            public static readonly CharColumn ERRORMSG = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.ERRORMSG, _tableDef);
            public static readonly CharColumn DATAVALIDATIONEXP = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.DATAVALIDATIONEXP, _tableDef);
            public static readonly IntegerColumn MINVALUE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.MINVALUE, _tableDef);
            public static readonly IntegerColumn MAXVALUE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXVALUE, _tableDef);
            public static readonly IntegerColumn VALIDATIONTYPECODE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.VALIDATIONTYPECODE, _tableDef);
            public static readonly CharColumn DATEINPUTFORMAT = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.DATEINPUTFORMAT, _tableDef);
            public static readonly DateTimeColumn DATEINPUTMAXVALUE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEINPUTMAXVALUE, _tableDef);
            public static readonly DateTimeColumn DATEINPUTMINVALUE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEINPUTMINVALUE, _tableDef);
            public static readonly CharColumn DICTIONARYNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.DICTIONARYNAME, _tableDef);
            public static readonly CharColumn ITEMSEPERATOR = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.ITEMSEPERATOR, _tableDef);
            public static readonly CharColumn FORMATSTRING = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.FORMATSTRING, _tableDef);
            public static readonly CharColumn PROMPTLABEL = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.PROMPTLABEL, _tableDef);
            public static readonly CharColumn TOOLTIP = Meldanix.Data.DatabaseColumn.Create<CharColumn>(ColumnNames.TOOLTIP, _tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn MWDICTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.MWDICTNUM, _tableDef);
            public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            /// <summary>
            /// Lists all nineteen columns in the same order as initTableDef. A new column needs an
            /// entry here as well as a constant, a definition, a field, a property and a line in
            /// the map action.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { USERPROMPTNUM, DATATYPECODE, CALENDARDEFAULTTEXT, ERRORMSG, DATAVALIDATIONEXP, MINVALUE, MAXVALUE, VALIDATIONTYPECODE, DATEINPUTFORMAT, DATEINPUTMAXVALUE, DATEINPUTMINVALUE, DICTIONARYNAME, ITEMSEPERATOR, FORMATSTRING, PROMPTLABEL, TOOLTIP, FLAGS, MWDICTNUM, SEQNUM });
        }

        /// <summary>
        /// Returns the class name through reflection, which equals the table name literal passed to
        /// TableDefinition. Renaming the class would change this value but not that literal.
        /// </summary>
        static public string TableName
        {
            // Caches the result in _tableName. Concurrent first reads can at worst compute the
            // same string twice.
            get { return 
                _tableName ?? (_tableName = typeof(FenteLor.m2wuserpromptconfig).Name);
            }
        }
        /// <summary>
        /// Registers a callback instead of mapping right away, leaving the builder to decide when
        /// to run it.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call receives the field itself by ref, so the mapper can read or
            // write it without going through the property setter. The list covers the same
            // nineteen columns, in the same order, as Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _userpromptnum, Columns.USERPROMPTNUM);
                objectMapper.MapColumn(ref _datatypecode, Columns.DATATYPECODE);
                objectMapper.MapColumn(ref _calendardefaulttext, Columns.CALENDARDEFAULTTEXT);
                objectMapper.MapColumn(ref _errormsg, Columns.ERRORMSG);
                objectMapper.MapColumn(ref _datavalidationexp, Columns.DATAVALIDATIONEXP);
                objectMapper.MapColumn(ref _minvalue, Columns.MINVALUE);
                objectMapper.MapColumn(ref _maxvalue, Columns.MAXVALUE);
                objectMapper.MapColumn(ref _validationtypecode, Columns.VALIDATIONTYPECODE);
                objectMapper.MapColumn(ref _dateinputformat, Columns.DATEINPUTFORMAT);
                objectMapper.MapColumn(ref _dateinputmaxvalue, Columns.DATEINPUTMAXVALUE);
                objectMapper.MapColumn(ref _dateinputminvalue, Columns.DATEINPUTMINVALUE);
                objectMapper.MapColumn(ref _dictionaryname, Columns.DICTIONARYNAME);
                objectMapper.MapColumn(ref _itemseperator, Columns.ITEMSEPERATOR);
                objectMapper.MapColumn(ref _formatstring, Columns.FORMATSTRING);
                objectMapper.MapColumn(ref _promptlabel, Columns.PROMPTLABEL);
                objectMapper.MapColumn(ref _tooltip, Columns.TOOLTIP);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _mwdictnum, Columns.MWDICTNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }
        /// <summary>
        /// Assigns a primary key only to an object that lacks one. For example, a new object has
        /// userpromptnum 0, so the first call stores the generated value. A second call then sees a
        /// nonzero key and does nothing, and an object whose key was set to 42 beforehand keeps 42.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (userpromptnum == 0)
            {
                // The key comes from the generator for the named data source. A key drawn for one
                // source says nothing about free values in another.
                // This goes through the property setter rather than the field, so the change is
                // recorded like any other edit and gets written on save.
                userpromptnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UserPromptNum);
            }

        }

        /// <summary>
        /// Always false. No column in initTableDef is marked as an identity, so the table
        /// definition asks for no database-generated values, and userpromptnum has to come from
        /// SetMaxnumKey or from the caller.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Builds the schema in one pass: nineteen column definitions, one unique index on the
        /// first column, the storage space for the index and table, the mapped type, and a final
        /// name argument passed through as given.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Each Property string names a private backing field, so renaming a field means
            // updating its string here as well. Only userpromptnum is marked primary and carries a
            // nonzero MaxNumKey. The VarChar lengths bound the text columns, from one character
            // for itemseperator up to 255 for errormsg and tooltip, and no property setter checks
            // them.
            Meldanix.Data.ColumnDefinition[] columns = new[] {
         new Meldanix.Data.ColumnDefinition("userpromptnum", Meldanix.Data.DataType.AutoIntNotNull) { Property = "_userpromptnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 506 },
         new Meldanix.Data.ColumnDefinition("datatypecode", Meldanix.Data.DataType.AutoIntNotNull) { Property = "_datatypecode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("calendardefaulttext", Meldanix.Data.DataType.VarChar, 50) { Property = "_calendardefaulttext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("errormsg", Meldanix.Data.DataType.VarChar, 255) { Property = "_errormsg", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("datavalidationexp", Meldanix.Data.DataType.VarChar, 100) { Property = "_datavalidationexp", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("minvalue", Meldanix.Data.DataType.AutoIntNotNull) { Property = "_minvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("maxvalue", Meldanix.Data.DataType.AutoIntNotNull) { Property = "_maxvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("validationtypecode", Meldanix.Data.DataType.AutoIntNotNull) { Property = "_validationtypecode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("dateinputformat", Meldanix.Data.DataType.VarChar, 20) { Property = "_dateinputformat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("dateinputmaxvalue", Meldanix.Data.DataType.DateTime) { Property = "_dateinputmaxvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("dateinputminvalue", Meldanix.Data.DataType.DateTime) { Property = "_dateinputminvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("dictionaryname", Meldanix.Data.DataType.VarChar, 50) { Property = "_dictionaryname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("itemseperator", Meldanix.Data.DataType.VarChar, 1) { Property = "_itemseperator", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("formatstring", Meldanix.Data.DataType.VarChar, 20) { Property = "_formatstring", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("promptlabel", Meldanix.Data.DataType.VarChar, 100) { Property = "_promptlabel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("tooltip", Meldanix.Data.DataType.VarChar, 255) { Property = "_tooltip", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.AutoIntNotNull) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("mwdictnum", Meldanix.Data.DataType.AutoIntNotNull) { Property = "_mwdictnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
         new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.AutoIntNotNull) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 };
            // The index is built from columns[0], which relies on userpromptnum staying first in
            // the array; moving another definition to the front would put the unique index on that
            // column. With IsUnique set, two rows can never share a userpromptnum value, which is
            // why SetMaxnumKey must hand out distinct keys per data source.
            return new Meldanix.Data.TableDefinition(
           "m2wuserpromptconfig", columns, new[] { new Meldanix.Data.IndexDefinition("m2wuserpromptconfig1", new[] { columns[0] }, Meldanix.Data.DbSpace.Index) { IsUnique = true } }, Meldanix.Data.DbSpace.Index, typeof(FenteLor.m2wuserpromptconfig), "dranerel");
        }
    }
}
