/*
 * Represents one row of the ecaccount table in the dranerel schema as a Meldanix.Data DataObject.
 * The row holds an account's name, type, payment terms, bill-to and ship-to addresses, contact
 * names and phones, owner number, access level, flags, display name and create date. Private
 * fields hold the values. Public setters pass each change to setFieldIfDifferent with its column
 * name, while the map action registered in InitializeColumns works on the fields directly. One
 * static TableDefinition, built by initTableDef during static initialisation, supplies 32 column
 * definitions and two indexes, and the nested Columns objects are bound to it. SetMaxnumKey fills
 * the key from a legacy sequence when it is still 0.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// ecaccount DataObject
    /// </summary>
    [Serializable]
    public sealed class ecaccount : DataObject
    {
        #region PrivateDataMembers

        /// <summary>
        /// Left at 0 until a key is assigned; SetMaxnumKey treats 0 as "no key yet".
        /// </summary>
        private long _ecaccountnum;
        /// <summary>
        /// String fields start from the shared default string rather than null. An object never
        /// loaded or set still holds that default in every text column.
        /// </summary>
        private string _ecaccountname	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Number fields take no initializer, so a fresh object holds 0 in ecaccounttype,
        /// paymentterms, accountownernum, accesslvltypenum, flags and deleteditem. Every text
        /// field, by contrast, holds the shared default string, and createdate holds the shared
        /// default date.
        /// </summary>
        private long _ecaccounttype;
        /// <summary>
        /// Payment terms are held as a long number rather than text. Nothing in this class gives
        /// the numbers a meaning or limits them to a set of values.
        /// </summary>
        private long _paymentterms;
        private string _ecbilltoaddress1	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecbilltoaddress2	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecbilltoaddress3	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecbilltocity	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecbilltostate	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecbilltozipcode	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecbilltocountry	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The ship-to fields repeat the bill-to set name for name, with shipto in place of billto.
        /// Nothing in the class copies one block into the other, so the two addresses are stored
        /// and changed independently.
        /// </summary>
        private string _ecshiptoaddress1	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecshiptoaddress2	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecshiptoaddress3	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecshiptocity	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecshiptostate	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecshiptozipcode	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecshiptocountry	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Backs accountownernum, an Integer column in slot 18. Apart from the key, it is the only
        /// column with an index of its own, ecaccount2.
        /// </summary>
        private long _accountownernum;
        /// <summary>
        /// Starts from the shared default date rather than DateTime.MinValue, so an unsaved account
        /// carries that default in createdate.
        /// </summary>
        private DateTime _createdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Billing contact fields: first, middle and last name, then phone. They sit after
        /// createdate in every list in the class, apart from the bill-to address fields they go
        /// with.
        /// </summary>
        private string _ecbilltofirstname	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecbilltomiddlename	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecbilltolastname	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecbilltophone	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Shipping contact fields mirror the billing contact fields one for one. They occupy slots
        /// 24 to 27, directly after the billing slots 20 to 23.
        /// </summary>
        private string _ecshiptofirstname	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecshiptomiddlename	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecshiptolastname	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecshiptophone	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Backs accesslvltypenum as a plain number. The class stores whatever value it receives
        /// and performs no access check with it.
        /// </summary>
        private long _accesslvltypenum;
        /// <summary>
        /// The whole flags value lives in one long. No member here reads, sets or tests single
        /// bits, so any meaning of individual bits is up to the code that uses the property.
        /// </summary>
        private long _flags;
        /// <summary>
        /// Backs ecnamedisplay, stored as its own column. No code here builds it from ecaccountname
        /// or the contact names, so it changes only when it is set or loaded, and it can differ
        /// from them.
        /// </summary>
        private string _ecnamedisplay	= FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Declared last, matching the last entry in Columns.All, the last ColumnNames constant,
        /// the last MapColumn call and slot 31 of tableColumns.
        /// </summary>
        private long _deleteditem;

        #endregion PrivateDataMembers

        #region Constructors

        /// <summary>
        /// Does no work of its own. A new object takes its state from the field initializers: key
        /// 0, the shared default in every text field and in createdate, and 0 in every other
        /// number, until values are set or loaded.
        /// </summary>
        public ecaccount()
        {
        }

        #endregion Constructors
        #region Overrides

        /// <summary>
        /// Returns the single static definition shared by all instances.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Reading a static field makes the runtime finish the class's static initialisers
            // first if they have not run. By the time this returns, initTableDef has built and
            // stored the definition.
            return _tableDef;
        }

        #endregion Overrides
        #region PublicProperties

        /// <summary>
        /// Primary-key property. Key writes take the same setter path as other columns, including
        /// the write SetMaxnumKey makes when it draws a new number.
        /// </summary>
        public long ecaccountnum
        {
            get
            {
                return _ecaccountnum;
            }
            set
            {
                // Passes the column name with the value. That name must match
                // ColumnNames.ECACCOUNTNUM.
                setFieldIfDifferent(ref _ecaccountnum, value, "ecaccountnum");
            }
        }

        /// <summary>
        /// Account name property. Its setter does no length check: the 50-character limit is
        /// declared only in the column definition in initTableDef, so longer text reaches
        /// setFieldIfDifferent unchanged.
        /// </summary>
        public string ecaccountname
        {
            get
            {
                return _ecaccountname;
            }
            set
            {
                // Passes the field with ref so the helper can assign the stored field itself.
                // Passing the value alone would hand over a copy and leave _ecaccountname as it
                // was.
                setFieldIfDifferent(ref _ecaccountname, value, "ecaccountname");
            }
        }

        public long ecaccounttype
        {
            get
            {
                return _ecaccounttype;
            }
            set
            {
                // Account type is a plain long with no range or list check here. Any value,
                // negative ones included, is handed to setFieldIfDifferent.
                setFieldIfDifferent(ref _ecaccounttype, value, "ecaccounttype");
            }
        }

        public long paymentterms
        {
            get
            {
                return _paymentterms;
            }
            set
            {
                setFieldIfDifferent(ref _paymentterms, value, "paymentterms");
            }
        }

        public string ecbilltoaddress1
        {
            get
            {
                return _ecbilltoaddress1;
            }
            set
            {
                // Address setters do no null, trimming or length check. Whatever the caller passes
                // goes straight to setFieldIfDifferent together with the column name.
                setFieldIfDifferent(ref _ecbilltoaddress1, value, "ecbilltoaddress1");
            }
        }

        public string ecbilltoaddress2
        {
            get
            {
                return _ecbilltoaddress2;
            }
            set
            {
                setFieldIfDifferent(ref _ecbilltoaddress2, value, "ecbilltoaddress2");
            }
        }

        public string ecbilltoaddress3
        {
            get
            {
                return _ecbilltoaddress3;
            }
            set
            {
                setFieldIfDifferent(ref _ecbilltoaddress3, value, "ecbilltoaddress3");
            }
        }

        public string ecbilltocity
        {
            get
            {
                return _ecbilltocity;
            }
            set
            {
                setFieldIfDifferent(ref _ecbilltocity, value, "ecbilltocity");
            }
        }

        public string ecbilltostate
        {
            get
            {
                return _ecbilltostate;
            }
            set
            {
                // The 30-character limit that initTableDef declares for state is not checked in
                // this setter, the same as for every other text property in the class.
                setFieldIfDifferent(ref _ecbilltostate, value, "ecbilltostate");
            }
        }

        public string ecbilltozipcode
        {
            get
            {
                return _ecbilltozipcode;
            }
            set
            {
                // The zip code is kept as text, so a value such as "01234" keeps its leading zero
                // and a hyphenated value keeps its hyphen, which a number column could not hold.
                setFieldIfDifferent(ref _ecbilltozipcode, value, "ecbilltozipcode");
            }
        }

        public string ecbilltocountry
        {
            get
            {
                return _ecbilltocountry;
            }
            set
            {
                setFieldIfDifferent(ref _ecbilltocountry, value, "ecbilltocountry");
            }
        }

        public string ecshiptoaddress1
        {
            get
            {
                return _ecshiptoaddress1;
            }
            set
            {
                // Ship-to setters follow the bill-to pattern and touch only their own field.
                // Setting a bill-to value never changes the matching ship-to value.
                setFieldIfDifferent(ref _ecshiptoaddress1, value, "ecshiptoaddress1");
            }
        }

        public string ecshiptoaddress2
        {
            get
            {
                return _ecshiptoaddress2;
            }
            set
            {
                setFieldIfDifferent(ref _ecshiptoaddress2, value, "ecshiptoaddress2");
            }
        }

        public string ecshiptoaddress3
        {
            get
            {
                return _ecshiptoaddress3;
            }
            set
            {
                setFieldIfDifferent(ref _ecshiptoaddress3, value, "ecshiptoaddress3");
            }
        }

        public string ecshiptocity
        {
            get
            {
                return _ecshiptocity;
            }
            set
            {
                setFieldIfDifferent(ref _ecshiptocity, value, "ecshiptocity");
            }
        }

        public string ecshiptostate
        {
            get
            {
                return _ecshiptostate;
            }
            set
            {
                setFieldIfDifferent(ref _ecshiptostate, value, "ecshiptostate");
            }
        }

        public string ecshiptozipcode
        {
            get
            {
                return _ecshiptozipcode;
            }
            set
            {
                setFieldIfDifferent(ref _ecshiptozipcode, value, "ecshiptozipcode");
            }
        }

        public string ecshiptocountry
        {
            get
            {
                return _ecshiptocountry;
            }
            set
            {
                setFieldIfDifferent(ref _ecshiptocountry, value, "ecshiptocountry");
            }
        }

        public long accountownernum
        {
            get
            {
                return _accountownernum;
            }
            set
            {
                // The owner number is stored as given. Nothing here checks that it refers to an
                // existing owner, and 0, the starting value, is accepted like any other number.
                setFieldIfDifferent(ref _accountownernum, value, "accountownernum");
            }
        }

        public DateTime createdate
        {
            get
            {
                // Until a value is set or loaded, this returns
                // FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME. A result equal to that constant
                // may therefore mean that no date was set or loaded.
                return _createdate;
            }
            set
            {
                // Nothing in the class fills createdate on its own, neither the constructor nor
                // SetMaxnumKey. The stored value is whatever the caller assigned, or the shared
                // default.
                setFieldIfDifferent(ref _createdate, value, "createdate");
            }
        }

        public string ecbilltofirstname
        {
            get
            {
                return _ecbilltofirstname;
            }
            set
            {
                // Each name part is stored separately. Setting the first name leaves the middle
                // and last names as they were, and no code here joins the parts into one name.
                setFieldIfDifferent(ref _ecbilltofirstname, value, "ecbilltofirstname");
            }
        }

        public string ecbilltomiddlename
        {
            get
            {
                return _ecbilltomiddlename;
            }
            set
            {
                setFieldIfDifferent(ref _ecbilltomiddlename, value, "ecbilltomiddlename");
            }
        }

        public string ecbilltolastname
        {
            get
            {
                return _ecbilltolastname;
            }
            set
            {
                setFieldIfDifferent(ref _ecbilltolastname, value, "ecbilltolastname");
            }
        }

        public string ecbilltophone
        {
            get
            {
                return _ecbilltophone;
            }
            set
            {
                // Phone setters neither format nor validate the text. Spaces, brackets and dashes
                // are passed on exactly as given.
                setFieldIfDifferent(ref _ecbilltophone, value, "ecbilltophone");
            }
        }

        public string ecshiptofirstname
        {
            get
            {
                return _ecshiptofirstname;
            }
            set
            {
                setFieldIfDifferent(ref _ecshiptofirstname, value, "ecshiptofirstname");
            }
        }

        public string ecshiptomiddlename
        {
            get
            {
                return _ecshiptomiddlename;
            }
            set
            {
                setFieldIfDifferent(ref _ecshiptomiddlename, value, "ecshiptomiddlename");
            }
        }

        public string ecshiptolastname
        {
            get
            {
                return _ecshiptolastname;
            }
            set
            {
                setFieldIfDifferent(ref _ecshiptolastname, value, "ecshiptolastname");
            }
        }

        public string ecshiptophone
        {
            get
            {
                return _ecshiptophone;
            }
            set
            {
                setFieldIfDifferent(ref _ecshiptophone, value, "ecshiptophone");
            }
        }

        public long accesslvltypenum
        {
            get
            {
                return _accesslvltypenum;
            }
            set
            {
                setFieldIfDifferent(ref _accesslvltypenum, value, "accesslvltypenum");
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
                // Stored as a single number in the flags column.
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public string ecnamedisplay
        {
            get
            {
                return _ecnamedisplay;
            }
            set
            {
                setFieldIfDifferent(ref _ecnamedisplay, value, "ecnamedisplay");
            }
        }

        public long deleteditem
        {
            get
            {
                return _deleteditem;
            }
            set
            {
                // Kept as a number column. Nothing in this class reads it.
                setFieldIfDifferent(ref _deleteditem, value, "deleteditem");
            }
        }

        #endregion PublicProperties
        #region PublicConstants

        /// <summary>
        /// Filled lazily from the class name, so the table is named "ecaccount". Renaming the class
        /// renames the table.
        /// </summary>
        private static string _tableName;

        /// The name of the database table the DataObject is based on
        public static string TableName
        {
            get
            {
                // Two threads arriving here together may both assign the field. Both write the
                // same string, so the result does not change.
                if (_tableName == null)
                {
                    // Type.Name returns the simple class name without the FenteLor namespace, so
                    // the result is the bare name and needs no further trimming.
                    _tableName = typeof(ecaccount).Name;
                }

                // _tableName has no field initializer, so the value stored when initTableDef calls
                // TableName during static initialisation is not reset afterwards. Every later call
                // returns that cached string.
                return _tableName;
            }
        }

        // subclass for holding column names
        public static class Columns
        {
            /// <summary>
            /// Each column object is created against _tableDef by name. The name must match a
            /// ColumnDefinition name in initTableDef.
            /// </summary>
            public static readonly IntegerColumn ECACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("ecaccountnum", _tableDef);
            /// <summary>
            /// Each column's class follows the DataType given for the same name in initTableDef:
            /// CharColumn for Char, IntegerColumn for Integer and DateTimeColumn for DateTime.
            /// </summary>
            public static readonly CharColumn ECACCOUNTNAME = DatabaseColumn.Create<CharColumn>("ecaccountname", _tableDef);
            /// <summary>
            /// IntegerColumn objects stand for columns whose fields are C# long values. The class
            /// has seven of them, counting ECACCOUNTNUM.
            /// </summary>
            public static readonly IntegerColumn ECACCOUNTTYPE = DatabaseColumn.Create<IntegerColumn>("ecaccounttype", _tableDef);
            public static readonly IntegerColumn PAYMENTTERMS = DatabaseColumn.Create<IntegerColumn>("paymentterms", _tableDef);
            public static readonly CharColumn ECBILLTOADDRESS1 = DatabaseColumn.Create<CharColumn>("ecbilltoaddress1", _tableDef);
            public static readonly CharColumn ECBILLTOADDRESS2 = DatabaseColumn.Create<CharColumn>("ecbilltoaddress2", _tableDef);
            public static readonly CharColumn ECBILLTOADDRESS3 = DatabaseColumn.Create<CharColumn>("ecbilltoaddress3", _tableDef);
            public static readonly CharColumn ECBILLTOCITY = DatabaseColumn.Create<CharColumn>("ecbilltocity", _tableDef);
            public static readonly CharColumn ECBILLTOSTATE = DatabaseColumn.Create<CharColumn>("ecbilltostate", _tableDef);
            public static readonly CharColumn ECBILLTOZIPCODE = DatabaseColumn.Create<CharColumn>("ecbilltozipcode", _tableDef);
            public static readonly CharColumn ECBILLTOCOUNTRY = DatabaseColumn.Create<CharColumn>("ecbilltocountry", _tableDef);
            public static readonly CharColumn ECSHIPTOADDRESS1 = DatabaseColumn.Create<CharColumn>("ecshiptoaddress1", _tableDef);
            public static readonly CharColumn ECSHIPTOADDRESS2 = DatabaseColumn.Create<CharColumn>("ecshiptoaddress2", _tableDef);
            public static readonly CharColumn ECSHIPTOADDRESS3 = DatabaseColumn.Create<CharColumn>("ecshiptoaddress3", _tableDef);
            public static readonly CharColumn ECSHIPTOCITY = DatabaseColumn.Create<CharColumn>("ecshiptocity", _tableDef);
            public static readonly CharColumn ECSHIPTOSTATE = DatabaseColumn.Create<CharColumn>("ecshiptostate", _tableDef);
            public static readonly CharColumn ECSHIPTOZIPCODE = DatabaseColumn.Create<CharColumn>("ecshiptozipcode", _tableDef);
            public static readonly CharColumn ECSHIPTOCOUNTRY = DatabaseColumn.Create<CharColumn>("ecshiptocountry", _tableDef);
            /// <summary>
            /// ACCOUNTOWNERNUM is created from the same name that the ecaccount2 index covers
            /// through tableColumns[18].
            /// </summary>
            public static readonly IntegerColumn ACCOUNTOWNERNUM = DatabaseColumn.Create<IntegerColumn>("accountownernum", _tableDef);
            /// <summary>
            /// CREATEDATE is the only DateTimeColumn, paired with the only DateTime field,
            /// _createdate.
            /// </summary>
            public static readonly DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);
            public static readonly CharColumn ECBILLTOFIRSTNAME = DatabaseColumn.Create<CharColumn>("ecbilltofirstname", _tableDef);
            public static readonly CharColumn ECBILLTOMIDDLENAME = DatabaseColumn.Create<CharColumn>("ecbilltomiddlename", _tableDef);
            public static readonly CharColumn ECBILLTOLASTNAME = DatabaseColumn.Create<CharColumn>("ecbilltolastname", _tableDef);
            public static readonly CharColumn ECBILLTOPHONE = DatabaseColumn.Create<CharColumn>("ecbilltophone", _tableDef);
            public static readonly CharColumn ECSHIPTOFIRSTNAME = DatabaseColumn.Create<CharColumn>("ecshiptofirstname", _tableDef);
            public static readonly CharColumn ECSHIPTOMIDDLENAME = DatabaseColumn.Create<CharColumn>("ecshiptomiddlename", _tableDef);
            public static readonly CharColumn ECSHIPTOLASTNAME = DatabaseColumn.Create<CharColumn>("ecshiptolastname", _tableDef);
            public static readonly CharColumn ECSHIPTOPHONE = DatabaseColumn.Create<CharColumn>("ecshiptophone", _tableDef);
            public static readonly IntegerColumn ACCESSLVLTYPENUM = DatabaseColumn.Create<IntegerColumn>("accesslvltypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn ECNAMEDISPLAY = DatabaseColumn.Create<CharColumn>("ecnamedisplay", _tableDef);
            /// <summary>
            /// Static readonly fields are initialised in textual order, so All has to stay below
            /// every column field. Placed above them, it would collect fields that are still null.
            /// </summary>
            public static readonly IntegerColumn DELETEDITEM = DatabaseColumn.Create<IntegerColumn>("deleteditem", _tableDef);

            /// <summary>
            /// Lists every column in the same order as the fields and as tableColumns. Code that
            /// walks All sees the columns in this sequence.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                ECACCOUNTNUM,
                ECACCOUNTNAME,
                ECACCOUNTTYPE,
                PAYMENTTERMS,
                ECBILLTOADDRESS1,
                ECBILLTOADDRESS2,
                ECBILLTOADDRESS3,
                ECBILLTOCITY,
                ECBILLTOSTATE,
                ECBILLTOZIPCODE,
                ECBILLTOCOUNTRY,
                ECSHIPTOADDRESS1,
                ECSHIPTOADDRESS2,
                ECSHIPTOADDRESS3,
                ECSHIPTOCITY,
                ECSHIPTOSTATE,
                ECSHIPTOZIPCODE,
                ECSHIPTOCOUNTRY,
                ACCOUNTOWNERNUM,
                CREATEDATE,
                ECBILLTOFIRSTNAME,
                ECBILLTOMIDDLENAME,
                ECBILLTOLASTNAME,
                ECBILLTOPHONE,
                ECSHIPTOFIRSTNAME,
                ECSHIPTOMIDDLENAME,
                ECSHIPTOLASTNAME,
                ECSHIPTOPHONE,
                ACCESSLVLTYPENUM,
                FLAGS,
                ECNAMEDISPLAY,
                DELETEDITEM});
        }

        // subclass for holding column names
        public static class ColumnNames
        {
            /// <summary>
            /// Plain string names for places that need a constant rather than a column object. Each
            /// value must stay equal to the matching name in Columns and in initTableDef.
            /// </summary>
            public const string ECACCOUNTNUM = "ecaccountnum";
            /// <summary>
            /// Being const, these strings are copied into calling code when it compiles. A changed
            /// value reaches another assembly only after that assembly is rebuilt.
            /// </summary>
            public const string ECACCOUNTNAME = "ecaccountname";
            public const string ECACCOUNTTYPE = "ecaccounttype";
            public const string PAYMENTTERMS = "paymentterms";
            public const string ECBILLTOADDRESS1 = "ecbilltoaddress1";
            public const string ECBILLTOADDRESS2 = "ecbilltoaddress2";
            public const string ECBILLTOADDRESS3 = "ecbilltoaddress3";
            public const string ECBILLTOCITY = "ecbilltocity";
            public const string ECBILLTOSTATE = "ecbilltostate";
            public const string ECBILLTOZIPCODE = "ecbilltozipcode";
            public const string ECBILLTOCOUNTRY = "ecbilltocountry";
            public const string ECSHIPTOADDRESS1 = "ecshiptoaddress1";
            public const string ECSHIPTOADDRESS2 = "ecshiptoaddress2";
            public const string ECSHIPTOADDRESS3 = "ecshiptoaddress3";
            public const string ECSHIPTOCITY = "ecshiptocity";
            public const string ECSHIPTOSTATE = "ecshiptostate";
            public const string ECSHIPTOZIPCODE = "ecshiptozipcode";
            public const string ECSHIPTOCOUNTRY = "ecshiptocountry";
            public const string ACCOUNTOWNERNUM = "accountownernum";
            public const string CREATEDATE = "createdate";
            public const string ECBILLTOFIRSTNAME = "ecbilltofirstname";
            public const string ECBILLTOMIDDLENAME = "ecbilltomiddlename";
            public const string ECBILLTOLASTNAME = "ecbilltolastname";
            public const string ECBILLTOPHONE = "ecbilltophone";
            public const string ECSHIPTOFIRSTNAME = "ecshiptofirstname";
            public const string ECSHIPTOMIDDLENAME = "ecshiptomiddlename";
            public const string ECSHIPTOLASTNAME = "ecshiptolastname";
            public const string ECSHIPTOPHONE = "ecshiptophone";
            public const string ACCESSLVLTYPENUM = "accesslvltypenum";
            public const string FLAGS = "flags";
            public const string ECNAMEDISPLAY = "ecnamedisplay";
            /// <summary>
            /// Last of the 32 constants, in the same order as the column objects in Columns.
            /// </summary>
            public const string DELETEDITEM = "deleteditem";
        }

        #endregion

        #region DataObject Options

        /// <summary>
        /// Binds each private field to its column by reference. The map action reads and writes the
        /// fields directly, bypassing the property setters. Every column in Columns.All needs a
        /// line here, or that column is not carried between the row and the object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this object, so every MapColumn call works on this instance's
            // own fields. Each field is passed by ref so the mapper reaches the field itself, not
            // a copy.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                // Every field appears exactly once in this list, in the same order as Columns.All,
                // beginning with the key.
                objectMapper.MapColumn(ref _ecaccountnum, ecaccount.Columns.ECACCOUNTNUM);
                objectMapper.MapColumn(ref _ecaccountname, ecaccount.Columns.ECACCOUNTNAME);
                objectMapper.MapColumn(ref _ecaccounttype, ecaccount.Columns.ECACCOUNTTYPE);
                objectMapper.MapColumn(ref _paymentterms, ecaccount.Columns.PAYMENTTERMS);
                objectMapper.MapColumn(ref _ecbilltoaddress1, ecaccount.Columns.ECBILLTOADDRESS1);
                objectMapper.MapColumn(ref _ecbilltoaddress2, ecaccount.Columns.ECBILLTOADDRESS2);
                objectMapper.MapColumn(ref _ecbilltoaddress3, ecaccount.Columns.ECBILLTOADDRESS3);
                objectMapper.MapColumn(ref _ecbilltocity, ecaccount.Columns.ECBILLTOCITY);
                objectMapper.MapColumn(ref _ecbilltostate, ecaccount.Columns.ECBILLTOSTATE);
                objectMapper.MapColumn(ref _ecbilltozipcode, ecaccount.Columns.ECBILLTOZIPCODE);
                objectMapper.MapColumn(ref _ecbilltocountry, ecaccount.Columns.ECBILLTOCOUNTRY);
                objectMapper.MapColumn(ref _ecshiptoaddress1, ecaccount.Columns.ECSHIPTOADDRESS1);
                objectMapper.MapColumn(ref _ecshiptoaddress2, ecaccount.Columns.ECSHIPTOADDRESS2);
                objectMapper.MapColumn(ref _ecshiptoaddress3, ecaccount.Columns.ECSHIPTOADDRESS3);
                objectMapper.MapColumn(ref _ecshiptocity, ecaccount.Columns.ECSHIPTOCITY);
                objectMapper.MapColumn(ref _ecshiptostate, ecaccount.Columns.ECSHIPTOSTATE);
                objectMapper.MapColumn(ref _ecshiptozipcode, ecaccount.Columns.ECSHIPTOZIPCODE);
                objectMapper.MapColumn(ref _ecshiptocountry, ecaccount.Columns.ECSHIPTOCOUNTRY);
                objectMapper.MapColumn(ref _accountownernum, ecaccount.Columns.ACCOUNTOWNERNUM);
                // The only DateTime mapping. Each of the other 31 calls pairs a long field with an
                // IntegerColumn or a string field with a CharColumn.
                objectMapper.MapColumn(ref _createdate, ecaccount.Columns.CREATEDATE);
                objectMapper.MapColumn(ref _ecbilltofirstname, ecaccount.Columns.ECBILLTOFIRSTNAME);
                objectMapper.MapColumn(ref _ecbilltomiddlename, ecaccount.Columns.ECBILLTOMIDDLENAME);
                objectMapper.MapColumn(ref _ecbilltolastname, ecaccount.Columns.ECBILLTOLASTNAME);
                objectMapper.MapColumn(ref _ecbilltophone, ecaccount.Columns.ECBILLTOPHONE);
                objectMapper.MapColumn(ref _ecshiptofirstname, ecaccount.Columns.ECSHIPTOFIRSTNAME);
                objectMapper.MapColumn(ref _ecshiptomiddlename, ecaccount.Columns.ECSHIPTOMIDDLENAME);
                objectMapper.MapColumn(ref _ecshiptolastname, ecaccount.Columns.ECSHIPTOLASTNAME);
                objectMapper.MapColumn(ref _ecshiptophone, ecaccount.Columns.ECSHIPTOPHONE);
                objectMapper.MapColumn(ref _accesslvltypenum, ecaccount.Columns.ACCESSLVLTYPENUM);
                objectMapper.MapColumn(ref _flags, ecaccount.Columns.FLAGS);
                objectMapper.MapColumn(ref _ecnamedisplay, ecaccount.Columns.ECNAMEDISPLAY);
                // A new column needs every list changed together: a field, a property, a Columns
                // entry and its place in All, a ColumnNames constant, a MapColumn line here, and a
                // slot in initTableDef with the array size raised.
                objectMapper.MapColumn(ref _deleteditem, ecaccount.Columns.DELETEDITEM);
            });
        }

        /// <summary>
        /// Draws a number from the ECAccountNum legacy key sequence only while ecaccountnum is
        /// still 0. A number the caller already set is kept. A second call after a key was assigned
        /// does not draw another one, so sequence values are not consumed twice for one object.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means "no key yet". An account can therefore never be stored under key 0
            // through this path.
            if (this.ecaccountnum == 0)
            {
                // Goes through the property setter rather than the field, so the new key is
                // recorded through setFieldIfDifferent like any other change.
                this.ecaccountnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.ECAccountNum);
            }
        }

        /// <summary>
        /// Returning false keeps key assignment on the standard path, which uses SetMaxnumKey
        /// above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

#endregion DataObject Options
        #region DataObject TableDefinition

        /// <summary>
        /// Initialised once, during static initialisation, and shared by every instance and every
        /// Columns object. Because initTableDef reads TableName, _tableName is filled as a side
        /// effect of this initializer.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds the table definition once, when the type's statics are first initialised. The
        /// nested Columns class reads _tableDef in its own static fields, so this method must not
        /// touch Columns: _tableDef is still null while this method runs.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The size 32 must equal the number of columns filled in below. Any slot left unfilled
            // stays null inside the table definition.
            ColumnDefinition[] tableColumns = new ColumnDefinition[32];
            // This is the only column marked primary, and the only one with a non-zero MaxNumKey.
            // Every other column carries 0.
            tableColumns[0] = new ColumnDefinition("ecaccountnum", DataType.Integer)
                {
                    Property = "_ecaccountnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 480,
                };
            // Holds at most 50 characters. Longer account names do not fit the column.
            tableColumns[1] = new ColumnDefinition("ecaccountname", DataType.Char, 50)
                {
                    Property = "_ecaccountname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // Integer and DateTime columns take no size argument; only the 24 Char columns pass
            // one.
            tableColumns[2] = new ColumnDefinition("ecaccounttype", DataType.Integer)
                {
                    Property = "_ecaccounttype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // paymentterms is the fourth field and the fourth entry in Columns.All, and it sits in
            // slot 3 here. The same match between position and slot holds for every column.
            tableColumns[3] = new ColumnDefinition("paymentterms", DataType.Integer)
                {
                    Property = "_paymentterms",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // The three address lines hold 80 characters each, while city and country hold 75.
            tableColumns[4] = new ColumnDefinition("ecbilltoaddress1", DataType.Char, 80)
                {
                    Property = "_ecbilltoaddress1",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // Every slot except 0 repeats IsPrimary false, IsIdentity false and MaxNumKey 0. No
            // column is marked as identity, which fits the key being drawn by SetMaxnumKey.
            tableColumns[5] = new ColumnDefinition("ecbilltoaddress2", DataType.Char, 80)
                {
                    Property = "_ecbilltoaddress2",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // Each Property value names the private field, not the public property. It is plain
            // text, so renaming a field leaves this string pointing at the old name.
            tableColumns[6] = new ColumnDefinition("ecbilltoaddress3", DataType.Char, 80)
                {
                    Property = "_ecbilltoaddress3",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // City takes 75 characters, five fewer than each address line above it.
            tableColumns[7] = new ColumnDefinition("ecbilltocity", DataType.Char, 75)
                {
                    Property = "_ecbilltocity",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // Holds at most 30 characters, so a spelled-out state or region name must fit within
            // 30.
            tableColumns[8] = new ColumnDefinition("ecbilltostate", DataType.Char, 30)
                {
                    Property = "_ecbilltostate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // Zip codes are limited to 10 characters, and the ship-to zip code below has the same
            // limit. A value such as "12345-6789" uses all 10.
            tableColumns[9] = new ColumnDefinition("ecbilltozipcode", DataType.Char, 10)
                {
                    Property = "_ecbilltozipcode",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // Country closes the bill-to block; slot 11 opens the ship-to block.
            tableColumns[10] = new ColumnDefinition("ecbilltocountry", DataType.Char, 75)
                {
                    Property = "_ecbilltocountry",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // Slots 11 to 17 repeat slots 4 to 10 column for column, with the same types and sizes
            // and only billto changed to shipto in each name.
            tableColumns[11] = new ColumnDefinition("ecshiptoaddress1", DataType.Char, 80)
                {
                    Property = "_ecshiptoaddress1",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[12] = new ColumnDefinition("ecshiptoaddress2", DataType.Char, 80)
                {
                    Property = "_ecshiptoaddress2",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[13] = new ColumnDefinition("ecshiptoaddress3", DataType.Char, 80)
                {
                    Property = "_ecshiptoaddress3",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[14] = new ColumnDefinition("ecshiptocity", DataType.Char, 75)
                {
                    Property = "_ecshiptocity",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[15] = new ColumnDefinition("ecshiptostate", DataType.Char, 30)
                {
                    Property = "_ecshiptostate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[16] = new ColumnDefinition("ecshiptozipcode", DataType.Char, 10)
                {
                    Property = "_ecshiptozipcode",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[17] = new ColumnDefinition("ecshiptocountry", DataType.Char, 75)
                {
                    Property = "_ecshiptocountry",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[18] = new ColumnDefinition("accountownernum", DataType.Integer)
                {
                    Property = "_accountownernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // createdate sits in slot 19, between the owner number and the billing contact names,
            // matching its place among the fields.
            tableColumns[19] = new ColumnDefinition("createdate", DataType.DateTime)
                {
                    Property = "_createdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // First, middle and last names, for both billing and shipping, each hold up to 40
            // characters.
            tableColumns[20] = new ColumnDefinition("ecbilltofirstname", DataType.Char, 40)
                {
                    Property = "_ecbilltofirstname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[21] = new ColumnDefinition("ecbilltomiddlename", DataType.Char, 40)
                {
                    Property = "_ecbilltomiddlename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[22] = new ColumnDefinition("ecbilltolastname", DataType.Char, 40)
                {
                    Property = "_ecbilltolastname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // Phone numbers are stored as text of up to 30 characters, not as numbers, so
            // formatting characters are kept.
            tableColumns[23] = new ColumnDefinition("ecbilltophone", DataType.Char, 30)
                {
                    Property = "_ecbilltophone",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[24] = new ColumnDefinition("ecshiptofirstname", DataType.Char, 40)
                {
                    Property = "_ecshiptofirstname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[25] = new ColumnDefinition("ecshiptomiddlename", DataType.Char, 40)
                {
                    Property = "_ecshiptomiddlename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[26] = new ColumnDefinition("ecshiptolastname", DataType.Char, 40)
                {
                    Property = "_ecshiptolastname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[27] = new ColumnDefinition("ecshiptophone", DataType.Char, 30)
                {
                    Property = "_ecshiptophone",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // accesslvltypenum, flags and deleteditem, together with slots 0, 2, 3 and 18, make up
            // the seven Integer columns.
            tableColumns[28] = new ColumnDefinition("accesslvltypenum", DataType.Integer)
                {
                    Property = "_accesslvltypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            tableColumns[29] = new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // Holds up to 50 characters, the same size as ecaccountname.
            tableColumns[30] = new ColumnDefinition("ecnamedisplay", DataType.Char, 50)
                {
                    Property = "_ecnamedisplay",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
            // Slot 31 is the last position in the 32-element array. Adding a column beyond it
            // without enlarging the array makes this assignment throw IndexOutOfRangeException
            // during static initialisation, which surfaces as a TypeInitializationException.
            tableColumns[31] = new ColumnDefinition("deleteditem", DataType.Integer)
                {
                    Property = "_deleteditem",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };

            // The indexes refer to columns by array position: ecaccount1 uses slot 0
            // (ecaccountnum) and ecaccount2 uses slot 18 (accountownernum). Reordering
            // tableColumns without updating these positions would silently index the wrong
            // columns.
            var tableIndexes = new IndexDefinition[]
            {
                new IndexDefinition("ecaccount1", new ColumnDefinition[] { tableColumns[0] }, Meldanix.Data.DbSpace.Data)
                    {
                        // Only the primary key index is unique. Many accounts may share one owner
                        // number under ecaccount2.
                        IsUnique = true,
                    },
                new IndexDefinition("ecaccount2", new ColumnDefinition[] { tableColumns[18] }, Meldanix.Data.DbSpace.Data),
            };

            // Places the table in the "dranerel" schema and data space. dataObjectType ties the
            // definition back to this class.
    		return new TableDefinition(TableName,
                schemaName: "dranerel",
                columns: tableColumns,
                indexes: tableIndexes,
                dbspace: Meldanix.Data.DbSpace.Data,
                dataObjectType: typeof(ecaccount));
        }

        #endregion DataObject TableDefinition
    }
}
