/*
 * Maps one dctemplate table row to an object with nineteen columns: a key, a name of up to 200
 * characters, numeric references and option fields, three 255-character email strings and a
 * message body of up to 64000 characters. initTableDef runs during type initialization, and its
 * result feeds both GetTableDefinition and the Columns helpers. InitializeColumns uses those
 * helpers to bind each private field by reference. Every setter routes its change through
 * setFieldIfDifferent with the column name. SetMaxnumKey assigns a legacy key only to a template
 * whose key is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    /// <summary>
    /// Document Composition Template
    /// </summary>
    [Serializable()]
    public sealed class dctemplate : DataObject
    {
        /// <summary>
        /// There is one backing field per column, each bound in InitializeColumns and named by
        /// string in the Property of its ColumnDefinition, so renaming a field means editing that
        /// string as well.
        /// </summary>
        private long _dctemplatenum;
        /// <summary>
        /// The five string fields start at the shared default string constant instead of null, so a
        /// fresh template already holds that value in every text column before any setter or load
        /// runs.
        /// </summary>
        private string _dctemplatename = Default.ONBASE_DEFAULT_STRING;
        private long _itemnum;
        private long _destdoctypenum;
        private long _flags;
        private long _fontnum;
        private long _templatetype;
        private long _templatedisabled;
        private string _emailto = Default.ONBASE_DEFAULT_STRING;
        private string _emailfrom = Default.ONBASE_DEFAULT_STRING;
        private string _emailsubject = Default.ONBASE_DEFAULT_STRING;
        private string _mailmessagetext = Default.ONBASE_DEFAULT_STRING;
        private long _vbscriptnum;
        private long _testingsourcenum;
        private long _testingsourcetype;
        private long _maxfragmentid;
        private long _imageoptions;
        private long _obblobnum;
        private long _pdfoptions;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one shared definition rather than building a new one per call.
            return _tableDef;
        }

        /// <summary>
        /// primary key
        /// </summary>
        public long dctemplatenum
        {
            get { return _dctemplatenum; }
            // Each setter hands setFieldIfDifferent the field by reference together with the
            // column name string, the same string used in initTableDef, Columns and ColumnNames.
            set { setFieldIfDifferent(ref _dctemplatenum, value, "dctemplatenum"); }
        }

        /// <summary>
        /// The name of the template that was printed.
        /// </summary>
        public string dctemplatename
        {
            get { return _dctemplatename; }
            // Declared in initTableDef as Char with length 200, shorter than the 255 used for the
            // email strings.
            set { setFieldIfDifferent(ref _dctemplatename, value, "dctemplatename"); }
        }

        /// <summary>
        /// The associate key for a Document Composition Template definition or printing template definition--either the mailing template or the fax template printed.
        /// </summary>
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        /// <summary>
        /// The document type used for new documents
        /// </summary>
        public long destdoctypenum
        {
            get { return _destdoctypenum; }
            set { setFieldIfDifferent(ref _destdoctypenum, value, "destdoctypenum"); }
        }

        /// <summary>
        /// Add Pages to Document.
        /// Correct Page Orientation/Borders.
        /// Attach to Existing Document .
        /// Use Default Template.
        /// Overlay Letterhead.
        /// Rollback on Failure .
        /// Rotate 180.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Font for this template.
        /// </summary>
        public long fontnum
        {
            get { return _fontnum; }
            set { setFieldIfDifferent(ref _fontnum, value, "fontnum"); }
        }

        /// <summary>
        /// Type of template: (HTML or Text)
        /// </summary>
        public long templatetype
        {
            get { return _templatetype; }
            set { setFieldIfDifferent(ref _templatetype, value, "templatetype"); }
        }

        /// <summary>
        /// Determines if the template may be deleted.
        /// </summary>
        public long templatedisabled
        {
            get { return _templatedisabled; }
            set { setFieldIfDifferent(ref _templatedisabled, value, "templatedisabled"); }
        }

        /// <summary>
        ///The email address to route the document to.
        /// </summary>
        public string emailto
        {
            get { return _emailto; }
            set { setFieldIfDifferent(ref _emailto, value, "emailto"); }
        }

        /// <summary>
        ///The reply address used to send the document.
        /// </summary>
        public string emailfrom
        {
            get { return _emailfrom; }
            set { setFieldIfDifferent(ref _emailfrom, value, "emailfrom"); }
        }

        /// <summary>
        ///The email subject.
        /// </summary>
        public string emailsubject
        {
            get { return _emailsubject; }
            set { setFieldIfDifferent(ref _emailsubject, value, "emailsubject"); }
        }

        /// <summary>
        /// The email message body text.
        /// </summary>
        public string mailmessagetext
        {
            get { return _mailmessagetext; }
            // Stored in the table's only Varchar column, declared with length 64000, while the
            // other text columns are fixed Char.
            set { setFieldIfDifferent(ref _mailmessagetext, value, "mailmessagetext"); }
        }

        /// <summary>
        /// The foreign key to a VBScriptnum.
        /// Optional prerender script to set some data that can be referenced while merging.
        /// </summary>
        public long vbscriptnum
        {
            get { return _vbscriptnum; }
            set { setFieldIfDifferent(ref _vbscriptnum, value, "vbscriptnum"); }
        }

        /// <summary>
        /// The test data source number.
        /// </summary>
        public long testingsourcenum
        {
            get { return _testingsourcenum; }
            set { setFieldIfDifferent(ref _testingsourcenum, value, "testingsourcenum"); }
        }

        /// <summary>
        /// The test data source type.
        /// </summary>
        public long testingsourcetype
        {
            get { return _testingsourcetype; }
            set { setFieldIfDifferent(ref _testingsourcetype, value, "testingsourcetype"); }
        }

        /// <summary>
        /// Legacy data for old versions.
        /// </summary>
        public long maxfragmentid
        {
            get { return _maxfragmentid; }
            set { setFieldIfDifferent(ref _maxfragmentid, value, "maxfragmentid"); }
        }

        /// <summary>
        /// Image specific options for image-capable databases
        /// </summary>
        public long imageoptions
        {
            get { return _imageoptions; }
            set { setFieldIfDifferent(ref _imageoptions, value, "imageoptions"); }
        }

        /// <summary>
        /// If this template has an intro or outro fragment, this has the blob key of that blob for easy access.
        /// This is populated lazily on merge time and cleared on modify.
        /// </summary>
        public long obblobnum
        {
            get { return _obblobnum; }
            set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
        }

        /// <summary>
        /// Options that have been set for the PDF that is created.  This is a bit field that we
        /// can add additional options to in the future.
        /// </summary>
        public long pdfoptions
        {
            get { return _pdfoptions; }
            set { setFieldIfDifferent(ref _pdfoptions, value, "pdfoptions"); }
        }

        public static string TableName
        {
            get
            {
                // Filled on first read from typeof(dctemplate).Name. That matches the separate
                // string literal given to TableDefinition, so renaming the class would make the
                // two differ.
                if (_tableName == null)
                {
                    _tableName = typeof(dctemplate).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds all nineteen fields in table order. Each ref gives the mapper direct access to the
        /// private field, which is why the backing fields are fields and not properties: C# cannot
        /// pass a property by ref.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _dctemplatenum, Columns.DCTEMPLATENUM);
                objectMapper.MapColumn(ref _dctemplatename, Columns.DCTEMPLATENAME);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _destdoctypenum, Columns.DESTDOCTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _fontnum, Columns.FONTNUM);
                objectMapper.MapColumn(ref _templatetype, Columns.TEMPLATETYPE);
                objectMapper.MapColumn(ref _templatedisabled, Columns.TEMPLATEDISABLED);
                objectMapper.MapColumn(ref _emailto, Columns.EMAILTO);
                objectMapper.MapColumn(ref _emailfrom, Columns.EMAILFROM);
                objectMapper.MapColumn(ref _emailsubject, Columns.EMAILSUBJECT);
                objectMapper.MapColumn(ref _mailmessagetext, Columns.MAILMESSAGETEXT);
                objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
                objectMapper.MapColumn(ref _testingsourcenum, Columns.TESTINGSOURCENUM);
                objectMapper.MapColumn(ref _testingsourcetype, Columns.TESTINGSOURCETYPE);
                objectMapper.MapColumn(ref _maxfragmentid, Columns.MAXFRAGMENTID);
                objectMapper.MapColumn(ref _imageoptions, Columns.IMAGEOPTIONS);
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _pdfoptions, Columns.PDFOPTIONS);
            });
        }

        /// <summary>
        /// Set the legacy maxnum key if the primary key is unset
        /// </summary>
        /// <param name="dataSourceName"> The data source to use when determining the key </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the only value treated as unset. A template loaded with key 12 keeps it,
            // while a new one at 0 gets the result of GenerateLegacyKey for the given data source
            // under LegacyKeys.DCTemplateNum.
            if (dctemplatenum == 0)
            {
                dctemplatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DCTemplateNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // This is the only primary column and the only one with a nonzero MaxNumKey; no column
            // is identity, so the key value comes through SetMaxnumKey.
            var dctemplatenum =     new ColumnDefinition("dctemplatenum",     DataType.Long) { Property = "_dctemplatenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 278 };
            // Text widths are name 200, the three email strings 255 each as Char, and the message
            // body 64000 as Varchar; CharColumn and VarcharColumn in Columns match these types.
            var dctemplatename =    new ColumnDefinition("dctemplatename",    DataType.Char, 200) { Property = "_dctemplatename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var itemnum =           new ColumnDefinition("itemnum",           DataType.Long) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var destdoctypenum =    new ColumnDefinition("destdoctypenum",    DataType.Long) { Property = "_destdoctypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var flags =             new ColumnDefinition("flags",             DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var fontnum =           new ColumnDefinition("fontnum",           DataType.Long) { Property = "_fontnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var templatetype =      new ColumnDefinition("templatetype",      DataType.Long) { Property = "_templatetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var templatedisabled =  new ColumnDefinition("templatedisabled",  DataType.Long) { Property = "_templatedisabled", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var emailto =           new ColumnDefinition("emailto",           DataType.Char, 255) { Property = "_emailto", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var emailfrom =         new ColumnDefinition("emailfrom",         DataType.Char, 255) { Property = "_emailfrom", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var emailsubject =      new ColumnDefinition("emailsubject",      DataType.Char, 255) { Property = "_emailsubject", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var mailmessagetext =   new ColumnDefinition("mailmessagetext",   DataType.Varchar, 64000) { Property = "_mailmessagetext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var vbscriptnum =       new ColumnDefinition("vbscriptnum",       DataType.Long) { Property = "_vbscriptnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var testingsourcenum =  new ColumnDefinition("testingsourcenum",  DataType.Long) { Property = "_testingsourcenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var testingsourcetype = new ColumnDefinition("testingsourcetype", DataType.Long) { Property = "_testingsourcetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var maxfragmentid =     new ColumnDefinition("maxfragmentid",     DataType.Long) { Property = "_maxfragmentid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var imageoptions =      new ColumnDefinition("imageoptions",      DataType.Long) { Property = "_imageoptions", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var obblobnum =         new ColumnDefinition("obblobnum",         DataType.Long) { Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var pdfoptions =        new ColumnDefinition("pdfoptions",        DataType.Long) { Property = "_pdfoptions", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // A single index on the key column alone, placed in DbSpace.Template like the table
            // itself.
            var indices = new IndexDefinition[]
            {
                     new IndexDefinition("dctemplate1", new ColumnDefinition[] { dctemplatenum }, DbSpace.Template),
            };

            // The order of this column array is the table order, which InitializeColumns and
            // Columns.All follow; the type argument links the definition back to dctemplate.
            return new TableDefinition("dctemplate", new ColumnDefinition[] { dctemplatenum, dctemplatename, itemnum, destdoctypenum, flags, fontnum, templatetype, templatedisabled, emailto, emailfrom, emailsubject, mailmessagetext, vbscriptnum, testingsourcenum, testingsourcetype, maxfragmentid, imageoptions, obblobnum, pdfoptions }, indices, DbSpace.Template, typeof(dctemplate), "dranerel");
        }

        /// <summary>
        /// Numeric fields start at the default 0, so a new template's key counts as unset for
        /// SetMaxnumKey.
        /// </summary>
        public dctemplate() : base()
        {
        }

        public static class Columns
        {
            /// <summary>
            /// Each column kind matches the DataType in initTableDef: IntegerColumn for Long,
            /// CharColumn for Char and VarcharColumn for Varchar. Reading _tableDef here makes the
            /// outer static initializer complete first.
            /// </summary>
            public static readonly IntegerColumn DCTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("dctemplatenum", _tableDef);
            public static readonly CharColumn DCTEMPLATENAME = DatabaseColumn.Create<CharColumn>("dctemplatename", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn DESTDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("destdoctypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn FONTNUM = DatabaseColumn.Create<IntegerColumn>("fontnum", _tableDef);
            public static readonly IntegerColumn TEMPLATETYPE = DatabaseColumn.Create<IntegerColumn>("templatetype", _tableDef);
            public static readonly IntegerColumn TEMPLATEDISABLED = DatabaseColumn.Create<IntegerColumn>("templatedisabled", _tableDef);
            public static readonly CharColumn EMAILTO = DatabaseColumn.Create<CharColumn>("emailto", _tableDef);
            public static readonly CharColumn EMAILFROM = DatabaseColumn.Create<CharColumn>("emailfrom", _tableDef);
            public static readonly CharColumn EMAILSUBJECT = DatabaseColumn.Create<CharColumn>("emailsubject", _tableDef);
            public static readonly VarcharColumn MAILMESSAGETEXT = DatabaseColumn.Create<VarcharColumn>("mailmessagetext", _tableDef);
            public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("vbscriptnum", _tableDef);
            public static readonly IntegerColumn TESTINGSOURCENUM = DatabaseColumn.Create<IntegerColumn>("testingsourcenum", _tableDef);
            public static readonly IntegerColumn TESTINGSOURCETYPE = DatabaseColumn.Create<IntegerColumn>("testingsourcetype", _tableDef);
            public static readonly IntegerColumn MAXFRAGMENTID = DatabaseColumn.Create<IntegerColumn>("maxfragmentid", _tableDef);
            public static readonly IntegerColumn IMAGEOPTIONS = DatabaseColumn.Create<IntegerColumn>("imageoptions", _tableDef);
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly IntegerColumn PDFOPTIONS = DatabaseColumn.Create<IntegerColumn>("pdfoptions", _tableDef);

            /// <summary>
            /// Lists the nineteen columns in the same order as the TableDefinition array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(DCTEMPLATENUM, DCTEMPLATENAME, ITEMNUM, DESTDOCTYPENUM, FLAGS, FONTNUM, TEMPLATETYPE, TEMPLATEDISABLED, EMAILTO, EMAILFROM, EMAILSUBJECT, MAILMESSAGETEXT, VBSCRIPTNUM, TESTINGSOURCENUM, TESTINGSOURCETYPE, MAXFRAGMENTID, IMAGEOPTIONS, OBBLOBNUM, PDFOPTIONS);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the column names. Reading them needs no table definition and
            /// does not start type initialization, so they fit constant contexts such as attribute
            /// arguments or switch cases.
            /// </summary>
            public const string DCTEMPLATENUM = "dctemplatenum";
            public const string DCTEMPLATENAME = "dctemplatename";
            public const string ITEMNUM = "itemnum";
            public const string DESTDOCTYPENUM = "destdoctypenum";
            public const string FLAGS = "flags";
            public const string FONTNUM = "fontnum";
            public const string TEMPLATETYPE = "templatetype";
            public const string TEMPLATEDISABLED = "templatedisabled";
            public const string EMAILTO = "emailto";
            public const string EMAILFROM = "emailfrom";
            public const string EMAILSUBJECT = "emailsubject";
            public const string MAILMESSAGETEXT = "mailmessagetext";
            public const string VBSCRIPTNUM = "vbscriptnum";
            public const string TESTINGSOURCENUM = "testingsourcenum";
            public const string TESTINGSOURCETYPE = "testingsourcetype";
            public const string MAXFRAGMENTID = "maxfragmentid";
            public const string IMAGEOPTIONS = "imageoptions";
            public const string OBBLOBNUM = "obblobnum";
            public const string PDFOPTIONS = "pdfoptions";
        }
    }
}
