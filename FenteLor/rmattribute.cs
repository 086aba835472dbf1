/*
 * Maps one row of the rmattribute table onto a serializable data object built on
 * Meldanix.Data.DataObject. The type initializer runs initTableDef once to build a shared table
 * definition with 26 columns and a unique index on attributeid. The nested Columns class then
 * creates typed column handles bound to that definition, and ColumnNames repeats the same names as
 * constants. Each column has a private field that a property getter reads and that
 * setFieldIfDifferent writes, while InitializeColumns hands the same fields by reference to the
 * mapper. Column names appear as literals in Columns, ColumnNames, the property setters, the map
 * action and initTableDef, so a rename must touch every one of them.
 */
namespace FenteLor {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Only instance fields travel with a serialized object; the static table definition and the
    /// column handles are rebuilt by the type initializers in each process that loads the type.
    /// </summary>
    [Serializable]
    public sealed class rmattribute : Meldanix.Data.DataObject {

        /// <summary>
        /// Leaves every long field at 0 and every string field at
        /// Common.Default.ONBASE_DEFAULT_STRING, so attributeid stays 0 until a caller or the
        /// mapper sets it.
        /// </summary>
        public rmattribute() {
        }

        /// <summary>
        /// Numbers of the datatype column that callers name: the configuration repository (017)
        /// alters a RealNumber (high precision decimal) column's precision when its length changes.
        /// </summary>
        public static class datatypesEnum {
            /// <summary>
            /// Declared as long so it compares directly against the long datatype property without
            /// a cast; this is the only datatype number named in this class.
            /// </summary>
            public const long RealNumber = 15;
        }

        #region Static Table Definition Stuff

        /// <summary>
        /// Static initializers run in textual order and the nested Columns class reads this field,
        /// so the definition must exist before any column handle is created; first use of Columns
        /// reads a static field of rmattribute, which runs this initializer first.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Typed column handles, one per column of initTableDef, each created from the shared
        /// _tableDef with its lowercase column name; that name string is the only link between a
        /// handle and its column definition.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Long fields pair with IntegerColumn handles and string fields with CharColumn or
            /// VarcharColumn, following the DataType given for the same name in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ATTRIBUTEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("attributeid", rmattribute._tableDef);
            public static readonly Meldanix.Data.CharColumn ATTRIBUTENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("attributename", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn BPARENTMUSTEXIST = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("bparentmustexist", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn BTRACKCHANGES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("btrackchanges", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn DATASETID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("datasetid", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn DATALENGTH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("datalength", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn DATATYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("datatype", rmattribute._tableDef);
            public static readonly Meldanix.Data.CharColumn DEFAULTVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("defaultvalue", rmattribute._tableDef);
            /// <summary>
            /// One of the two Varchar handles: rmdescription and sourcespec are both defined as
            /// Varchar 1024, while every other text column is a Char column.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn RMDESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("rmdescription", rmattribute._tableDef);
            public static readonly Meldanix.Data.CharColumn DISPLAYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("displayname", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn EXTAPPFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extappflags", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn EXTAPPID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extappid", rmattribute._tableDef);
            public static readonly Meldanix.Data.CharColumn EXTCOLUMNNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("extcolumnname", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn INDEXTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("indextype", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn MASKFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maskflags", rmattribute._tableDef);
            public static readonly Meldanix.Data.CharColumn MASKPATTERN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("maskpattern", rmattribute._tableDef);
            public static readonly Meldanix.Data.CharColumn MASKSTATICS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("maskstatics", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn RELATEDCLASSID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("relatedclassid", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn TRANSIENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("transienttype", rmattribute._tableDef);
            public static readonly Meldanix.Data.VarcharColumn SOURCESPEC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("sourcespec", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn RMMASKID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rmmaskid", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn LCID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lcid", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn CURRENCYFORMATNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("currencyformatnum", rmattribute._tableDef);
            public static readonly Meldanix.Data.CharColumn INITVECTORDATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("initvectordata", rmattribute._tableDef);
            public static readonly Meldanix.Data.IntegerColumn ENCRYPTIONTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("encryptiontype", rmattribute._tableDef);
            /// <summary>
            /// Must stay below the individual handles, because static initializers run top to
            /// bottom and moving it up would capture null entries. The cast makes the array bind to
            /// the Create overload that takes a sequence of columns, and the array lists all 26
            /// handles in definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { ATTRIBUTEID, ATTRIBUTENAME, BPARENTMUSTEXIST, BTRACKCHANGES, DATASETID, DATALENGTH, DATATYPE, DEFAULTVALUE, RMDESCRIPTION, DISPLAYNAME, EXTAPPFLAGS, EXTAPPID, EXTCOLUMNNAME, INDEXTYPE, MASKFLAGS, MASKPATTERN, MASKSTATICS, RELATEDCLASSID, TRANSIENTTYPE, SOURCESPEC, RMMASKID, FLAGS, LCID, CURRENCYFORMATNUM, INITVECTORDATA, ENCRYPTIONTYPE });
        }

        /// <summary>
        /// Compile-time constants with the same names as Columns, usable where only a constant
        /// string is allowed, such as attribute arguments or switch labels; nothing checks them
        /// against initTableDef.
        /// </summary>
        public static class ColumnNames {
            public const string ATTRIBUTEID = "attributeid";
            public const string ATTRIBUTENAME = "attributename";
            public const string BPARENTMUSTEXIST = "bparentmustexist";
            public const string BTRACKCHANGES = "btrackchanges";
            public const string DATASETID = "datasetid";
            public const string DATALENGTH = "datalength";
            public const string DATATYPE = "datatype";
            public const string DEFAULTVALUE = "defaultvalue";
            public const string RMDESCRIPTION = "rmdescription";
            public const string DISPLAYNAME = "displayname";
            public const string EXTAPPFLAGS = "extappflags";
            public const string EXTAPPID = "extappid";
            public const string EXTCOLUMNNAME = "extcolumnname";
            public const string INDEXTYPE = "indextype";
            public const string MASKFLAGS = "maskflags";
            public const string MASKPATTERN = "maskpattern";
            public const string MASKSTATICS = "maskstatics";
            public const string RELATEDCLASSID = "relatedclassid";
            public const string TRANSIENTTYPE = "transienttype";
            public const string SOURCESPEC = "sourcespec";
            public const string RMMASKID = "rmmaskid";
            public const string FLAGS = "flags";
            public const string LCID = "lcid";
            public const string CURRENCYFORMATNUM = "currencyformatnum";
            public const string INITVECTORDATA = "initvectordata";
            public const string ENCRYPTIONTYPE = "encryptiontype";
        }
        #endregion

        #region Fields

        /// <summary>
        /// Primary key field; no initializer assigns it and SetMaxnumKey leaves it alone, so a new
        /// object holds 0 here.
        /// </summary>
        private long _attributeid;
        /// <summary>
        /// String fields start at the shared default string rather than null, so every getter on a
        /// fresh object returns that value.
        /// </summary>
        private string _attributename = Common.Default.ONBASE_DEFAULT_STRING;
        private long _bparentmustexist;
        private long _btrackchanges;
        private long _datasetid;
        private long _datalength;
        private long _datatype;
        private string _defaultvalue = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Backs a Varchar 1024 column, unlike the Char 255 text fields such as attributename and
        /// displayname.
        /// </summary>
        private string _rmdescription = Common.Default.ONBASE_DEFAULT_STRING;
        private string _displayname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _extappflags;
        private long _extappid;
        /// <summary>
        /// Backs one of the three Char 101 columns; maskpattern and maskstatics are the other two.
        /// </summary>
        private string _extcolumnname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _indextype;
        private long _maskflags;
        private string _maskpattern = Common.Default.ONBASE_DEFAULT_STRING;
        private string _maskstatics = Common.Default.ONBASE_DEFAULT_STRING;
        private long _relatedclassid;
        private long _transienttype;
        private string _sourcespec = Common.Default.ONBASE_DEFAULT_STRING;
        private long _rmmaskid;
        private long _flags;
        private long _lcid;
        private long _currencyformatnum;
        private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;
        private long _encryptiontype;

        #endregion

        #region Properties

        /// <summary>
        /// Every property follows this shape: the getter returns the field, and the setter passes
        /// the field by reference, the new value and the column name literal to setFieldIfDifferent
        /// from the base class. The literal has to equal the ColumnNames constant, and a typo there
        /// is not caught by the compiler.
        /// </summary>
        public long attributeid {
            get { return _attributeid; }
            // Passing the field by ref hands the base method the field itself, not a copy, so the
            // method can replace the stored value in place.
            set { setFieldIfDifferent(ref _attributeid, value, "attributeid"); }
        }
        public string attributename {
            get { return _attributename; }
            set { setFieldIfDifferent(ref _attributename, value, "attributename"); }
        }
        public long bparentmustexist {
            get { return _bparentmustexist; }
            set { setFieldIfDifferent(ref _bparentmustexist, value, "bparentmustexist"); }
        }
        public long btrackchanges {
            get { return _btrackchanges; }
            set { setFieldIfDifferent(ref _btrackchanges, value, "btrackchanges"); }
        }
        public long datasetid {
            get { return _datasetid; }
            set { setFieldIfDifferent(ref _datasetid, value, "datasetid"); }
        }
        public long datalength {
            get { return _datalength; }
            set { setFieldIfDifferent(ref _datalength, value, "datalength"); }
        }
        public long datatype {
            get { return _datatype; }
            set { setFieldIfDifferent(ref _datatype, value, "datatype"); }
        }
        public string defaultvalue {
            get { return _defaultvalue; }
            set { setFieldIfDifferent(ref _defaultvalue, value, "defaultvalue"); }
        }
        public string rmdescription {
            get { return _rmdescription; }
            set { setFieldIfDifferent(ref _rmdescription, value, "rmdescription"); }
        }
        public string displayname {
            get { return _displayname; }
            set { setFieldIfDifferent(ref _displayname, value, "displayname"); }
        }
        public long extappflags {
            get { return _extappflags; }
            set { setFieldIfDifferent(ref _extappflags, value, "extappflags"); }
        }
        public long extappid {
            get { return _extappid; }
            set { setFieldIfDifferent(ref _extappid, value, "extappid"); }
        }
        public string extcolumnname {
            get { return _extcolumnname; }
            set { setFieldIfDifferent(ref _extcolumnname, value, "extcolumnname"); }
        }
        public long indextype {
            get { return _indextype; }
            set { setFieldIfDifferent(ref _indextype, value, "indextype"); }
        }
        public long maskflags {
            get { return _maskflags; }
            set { setFieldIfDifferent(ref _maskflags, value, "maskflags"); }
        }
        public string maskpattern {
            get { return _maskpattern; }
            set { setFieldIfDifferent(ref _maskpattern, value, "maskpattern"); }
        }
        public string maskstatics {
            get { return _maskstatics; }
            set { setFieldIfDifferent(ref _maskstatics, value, "maskstatics"); }
        }
        public long relatedclassid {
            get { return _relatedclassid; }
            set { setFieldIfDifferent(ref _relatedclassid, value, "relatedclassid"); }
        }
        public long transienttype {
            get { return _transienttype; }
            set { setFieldIfDifferent(ref _transienttype, value, "transienttype"); }
        }
        public string sourcespec {
            get { return _sourcespec; }
            set { setFieldIfDifferent(ref _sourcespec, value, "sourcespec"); }
        }
        public long rmmaskid {
            get { return _rmmaskid; }
            set { setFieldIfDifferent(ref _rmmaskid, value, "rmmaskid"); }
        }
        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        public long lcid {
            get { return _lcid; }
            set { setFieldIfDifferent(ref _lcid, value, "lcid"); }
        }
        public long currencyformatnum {
            get { return _currencyformatnum; }
            set { setFieldIfDifferent(ref _currencyformatnum, value, "currencyformatnum"); }
        }
        public string initvectordata {
            get { return _initvectordata; }
            set { setFieldIfDifferent(ref _initvectordata, value, "initvectordata"); }
        }
        public long encryptiontype {
            get { return _encryptiontype; }
            set { setFieldIfDifferent(ref _encryptiontype, value, "encryptiontype"); }
        }

        #endregion

        #region Table, Column, Index and Object overrides

        /// <summary>
        /// Cache for TableName; it stays null until the first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Derived from the class name, so it yields "rmattribute", the same text that initTableDef
        /// passes as the table name; renaming the class would make the two differ.
        /// </summary>
        public static string TableName {
            get {
                // There is no lock, so two first readers can both assign, but both store the same
                // string and return the same result.
                if(_tableName == null) {
                    // typeof(...).Name gives the simple class name without the FenteLor namespace.
                    _tableName = typeof(rmattribute).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Returns the one static definition, so every instance reports the same columns and index.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Registers the mapping as a delegate over this instance's fields. Because the fields are
        /// passed by ref, the mapper reads and writes them directly, and any write it makes
        /// bypasses the property setters and setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            // The anonymous delegate captures this instance, so the builder keeps a reference to
            // the object for as long as it holds the delegate.
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                        // Order follows Columns and initTableDef, and each of the 26 columns
                        // appears exactly once; a column dropped from this list would get no field
                        // passed for it.
                        objectMapper.MapColumn(ref _attributeid, Columns.ATTRIBUTEID);
                        objectMapper.MapColumn(ref _attributename, Columns.ATTRIBUTENAME);
                        objectMapper.MapColumn(ref _bparentmustexist, Columns.BPARENTMUSTEXIST);
                        objectMapper.MapColumn(ref _btrackchanges, Columns.BTRACKCHANGES);
                        objectMapper.MapColumn(ref _datasetid, Columns.DATASETID);
                        objectMapper.MapColumn(ref _datalength, Columns.DATALENGTH);
                        objectMapper.MapColumn(ref _datatype, Columns.DATATYPE);
                        objectMapper.MapColumn(ref _defaultvalue, Columns.DEFAULTVALUE);
                        objectMapper.MapColumn(ref _rmdescription, Columns.RMDESCRIPTION);
                        objectMapper.MapColumn(ref _displayname, Columns.DISPLAYNAME);
                        objectMapper.MapColumn(ref _extappflags, Columns.EXTAPPFLAGS);
                        objectMapper.MapColumn(ref _extappid, Columns.EXTAPPID);
                        objectMapper.MapColumn(ref _extcolumnname, Columns.EXTCOLUMNNAME);
                        objectMapper.MapColumn(ref _indextype, Columns.INDEXTYPE);
                        objectMapper.MapColumn(ref _maskflags, Columns.MASKFLAGS);
                        objectMapper.MapColumn(ref _maskpattern, Columns.MASKPATTERN);
                        objectMapper.MapColumn(ref _maskstatics, Columns.MASKSTATICS);
                        objectMapper.MapColumn(ref _relatedclassid, Columns.RELATEDCLASSID);
                        objectMapper.MapColumn(ref _transienttype, Columns.TRANSIENTTYPE);
                        objectMapper.MapColumn(ref _sourcespec, Columns.SOURCESPEC);
                        objectMapper.MapColumn(ref _rmmaskid, Columns.RMMASKID);
                        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                        objectMapper.MapColumn(ref _lcid, Columns.LCID);
                        objectMapper.MapColumn(ref _currencyformatnum, Columns.CURRENCYFORMATNUM);
                        objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
                        objectMapper.MapColumn(ref _encryptiontype, Columns.ENCRYPTIONTYPE);
                    });
        }

        /// <summary>
        /// Empty override: for any data source name, including null, the call returns without
        /// touching attributeid or any other state.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// True for every instance; the key column in initTableDef is likewise declared with
        /// IsIdentity false and MaxNumKey 0.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return true;
            }
        }

        /// <summary>
        /// Builds 26 column definitions, one index and the table definition. Each call creates new
        /// objects, and the class keeps only the one produced by its static initializer.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // Array positions matter because the index below takes columns[0], so attributeid must
            // remain first. Text lengths are 255 or 101 for Char and 1024 for Varchar, as listed
            // per column, and Integer columns carry no length.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
                new Meldanix.Data.ColumnDefinition("attributeid", Meldanix.Data.DataType.Integer) {
                    // Property names the private backing field as a string, so renaming the field
                    // leaves this value stale without a compile error; this is the only column
                    // with IsPrimary set to true.
                    Property = "_attributeid",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("attributename", Meldanix.Data.DataType.Char, 255) {
                    Property = "_attributename",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("bparentmustexist", Meldanix.Data.DataType.Integer) {
                    Property = "_bparentmustexist",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("btrackchanges", Meldanix.Data.DataType.Integer) {
                    Property = "_btrackchanges",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("datasetid", Meldanix.Data.DataType.Integer) {
                    Property = "_datasetid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("datalength", Meldanix.Data.DataType.Integer) {
                    Property = "_datalength",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("datatype", Meldanix.Data.DataType.Integer) {
                    Property = "_datatype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("defaultvalue", Meldanix.Data.DataType.Char, 255) {
                    Property = "_defaultvalue",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("rmdescription", Meldanix.Data.DataType.Varchar, 1024) {
                    Property = "_rmdescription",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("displayname", Meldanix.Data.DataType.Char, 255) {
                    Property = "_displayname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("extappflags", Meldanix.Data.DataType.Integer) {
                    Property = "_extappflags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("extappid", Meldanix.Data.DataType.Integer) {
                    Property = "_extappid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("extcolumnname", Meldanix.Data.DataType.Char, 101) {
                    Property = "_extcolumnname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("indextype", Meldanix.Data.DataType.Integer) {
                    Property = "_indextype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("maskflags", Meldanix.Data.DataType.Integer) {
                    Property = "_maskflags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("maskpattern", Meldanix.Data.DataType.Char, 101) {
                    Property = "_maskpattern",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("maskstatics", Meldanix.Data.DataType.Char, 101) {
                    Property = "_maskstatics",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("relatedclassid", Meldanix.Data.DataType.Integer) {
                    Property = "_relatedclassid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("transienttype", Meldanix.Data.DataType.Integer) {
                    Property = "_transienttype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("sourcespec", Meldanix.Data.DataType.Varchar, 1024) {
                    Property = "_sourcespec",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("rmmaskid", Meldanix.Data.DataType.Integer) {
                    Property = "_rmmaskid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("lcid", Meldanix.Data.DataType.Integer) {
                    Property = "_lcid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("currencyformatnum", Meldanix.Data.DataType.Integer) {
                    Property = "_currencyformatnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("initvectordata", Meldanix.Data.DataType.Char, 255) {
                    Property = "_initvectordata",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("encryptiontype", Meldanix.Data.DataType.Integer) {
                    Property = "_encryptiontype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // A single index on attributeid, named as the table name plus 1 and placed in default
            // storage like the table.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
                new Meldanix.Data.IndexDefinition("rmattribute1", new Meldanix.Data.ColumnDefinition[] {
                    columns[0]}, Meldanix.Data.DbSpace.DefaultStorage
                ) {
                    // Two rows with the same attributeid cannot both satisfy this index; two new
                    // objects both left at 0 are an example.
                    IsUnique = true
                }
            };
            // Ties the definition to the table name, the columns and index built above, default
            // storage and this class's type; the final string argument is the same literal
            // rmattributecontextmapping passes.
            return new Meldanix.Data.TableDefinition("rmattribute", columns, indexes, Meldanix.Data.DbSpace.DefaultStorage, typeof(FenteLor.rmattribute), "dranerel");
        }
        #endregion
    }
}
