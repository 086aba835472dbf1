/*
 * Maps five database tables onto serializable DataObject subclasses, one class per table, each
 * with typed column handles, column-name constants and change-routed properties. Each class builds
 * its TableDefinition once, in its static initializer, by calling initTableDef. GetTableDefinition
 * and every Columns handle share that single static definition. InitializeColumns registers a map
 * action that binds each private backing field by ref to its column handle, so the mapper reads
 * and writes fields rather than going through the properties. Only medpophostedcontent fills in
 * its own key in SetMaxnumKey; the other four leave every column value to the caller.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Meldanix.Types;
using Meldanix.ADCU;
using Meldanix.ADCU.Common;

namespace FenteLor {
    /// <summary>
    /// One row of medpophostcontentxuserg, made of three integer columns. None of them is marked
    /// primary or identity, so the shown definition gives this row no key column of its own.
    /// </summary>
    [Serializable]  
    public sealed class medpophostcontentxuserg : DataObject {

        /// <summary>
        /// Typed column handles used to build queries. Each is created against the outer class's
        /// _tableDef, so touching Columns first forces the outer type's static initializer, and
        /// with it initTableDef, to finish before these fields are assigned.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn HOSTEDCONTENTNUM = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpophostcontentxuserg.ColumnNames.HOSTEDCONTENTNUM, _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpophostcontentxuserg.ColumnNames.USERGROUPNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpophostcontentxuserg.ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// All lists the handles in the same order as colDefs and the map action. Keep all
            /// three lists in step when a column is added, removed or moved.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
HOSTEDCONTENTNUM,USERGROUPNUM,FLAGS});
        }
        /// <summary>
        /// Column names are compile-time constants, so initTableDef can read them without starting
        /// the Columns initializer. If initTableDef read a Columns field instead, that initializer
        /// would run mid-construction, read _tableDef while it is still null, and bind every handle
        /// to null.
        /// </summary>
        public static class ColumnNames {
            public const string HOSTEDCONTENTNUM = "hostedcontentnum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Every Integer column in this file is held in a long field.
        /// </summary>
        private long _hostedcontentnum;
        public long hostedcontentnum {
            get { return _hostedcontentnum; }
            // The setter hands the field by ref to the base helper instead of assigning it. It
            // also passes the property name as a string literal, which the compiler does not tie
            // to the property, so a rename must update the literal too.
            set { this.setFieldIfDifferent<long>(ref _hostedcontentnum, value, "hostedcontentnum"); }
        }
        private long _usergroupnum;
        public long usergroupnum {
            get { return _usergroupnum; }
            set { this.setFieldIfDifferent<long>(ref _usergroupnum, value, "usergroupnum"); }
        }
        private long _flags;
        public long flags {
            get { return _flags; }
            set { this.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Hands back the shared static definition, so every instance of the class returns the same
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        /// <summary>
        /// The field initializer runs initTableDef exactly once per type. The Columns handles read
        /// this field during their own initialization, so moving the assignment out of the
        /// initializer would leave them bound to null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Filled lazily from the CLR type name on first read. Two threads reading at once may each
        /// compute it, but both store the same string, so the race only repeats work. The result
        /// equals the table name given to TableDefinition only because the class and the table are
        /// spelled alike.
        /// </summary>
        private static string _tableName = null;
        public static string TableName {
            get { return _tableName ?? (_tableName = typeof(medpophostcontentxuserg).Name); }
        }

        /// <summary>
        /// The map action pairs each backing field, passed by ref, with its column handle. Because
        /// the mapper writes fields directly, loaded values do not pass through the property
        /// setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _hostedcontentnum, Columns.HOSTEDCONTENTNUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Returns at once. No column here is primary or has a MaxNumKey, so there is nothing to
        /// generate, and every value, including zeros, is left as the caller set it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            return;
        }

        /// <summary>
        /// All five classes return false here, so each one uses the standard key path, which for
        /// this class does nothing.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

        /// <summary>
        /// Builds the columns first, then indexes that refer to those columns by their position in
        /// colDefs. Reordering colDefs therefore silently moves each index to a different column.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] colDefs = new ColumnDefinition[] {
                new ColumnDefinition(ColumnNames.HOSTEDCONTENTNUM, DataType.Integer) {
                    // Property holds the backing field's name as plain text, which the compiler
                    // never checks against the field. IsPrimary is false on all three columns, and
                    // MaxNumKey is 0 on all three.
                    Property = "_hostedcontentnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.USERGROUPNUM, DataType.Integer) {
                    Property = "_usergroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) {
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    }
            };
            // Two separate single-column indexes, on colDefs[0] (hostedcontentnum) and colDefs[1]
            // (usergroupnum), both placed in DbSpace.Index. Neither sets IsUnique, unlike the
            // single index on medpophostedcontent.
            IndexDefinition[] indexDefs = new IndexDefinition[] {
                new IndexDefinition("medpophostcontentxuserg1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Index),
                new IndexDefinition("medpophostcontentxuserg2", new ColumnDefinition[] { colDefs[1] }, DbSpace.Index)
            };
            // Arguments in order: the table name, the columns, the indexes, the table's space, the
            // mapped type, and a trailing string that every definition in this file passes
            // unchanged.
            return new TableDefinition("medpophostcontentxuserg", colDefs, indexDefs, DbSpace.Index, typeof(medpophostcontentxuserg), "dranerel");
        }
    }

    /// <summary>
    /// One row of medpophostedcontent. hostedcontentnum is its primary column, and this is the only
    /// class here whose SetMaxnumKey generates a value.
    /// </summary>
    [Serializable]  
    public sealed class medpophostedcontent : DataObject {

        /// <summary>
        /// Handle types follow each column's DataType in colDefs: IntegerColumn for Integer,
        /// CharColumn for the fixed Char columns, and VarcharColumn for meddocpopurl. Changing a
        /// column's DataType means changing its handle type here as well.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn HOSTEDCONTENTNUM = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpophostedcontent.ColumnNames.HOSTEDCONTENTNUM, _tableDef);
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>(FenteLor.medpophostedcontent.ColumnNames.DESCRIPTION, _tableDef);
            public static readonly IntegerColumn ENABLED = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpophostedcontent.ColumnNames.ENABLED, _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpophostedcontent.ColumnNames.SEQNUM, _tableDef);
            public static readonly CharColumn TOOLTIP = DatabaseColumn.Create<CharColumn>(FenteLor.medpophostedcontent.ColumnNames.TOOLTIP, _tableDef);
            public static readonly IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpophostedcontent.ColumnNames.ICONNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpophostedcontent.ColumnNames.FLAGS, _tableDef);
            public static readonly VarcharColumn MEDDOCPOPURL = DatabaseColumn.Create<VarcharColumn>(FenteLor.medpophostedcontent.ColumnNames.MEDDOCPOPURL, _tableDef);
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
HOSTEDCONTENTNUM,DESCRIPTION,ENABLED,SEQNUM,TOOLTIP,ICONNUM,FLAGS,MEDDOCPOPURL});
        }
        public static class ColumnNames {
            public const string HOSTEDCONTENTNUM = "hostedcontentnum";
            public const string DESCRIPTION = "description";
            public const string ENABLED = "enabled";
            public const string SEQNUM = "seqnum";
            public const string TOOLTIP = "tooltip";
            public const string ICONNUM = "iconnum";
            public const string FLAGS = "flags";
            public const string MEDDOCPOPURL = "meddocpopurl";
        }
        private long _hostedcontentnum;
        public long hostedcontentnum {
            get { return _hostedcontentnum; }
            set { this.setFieldIfDifferent<long>(ref _hostedcontentnum, value, "hostedcontentnum"); }
        }
        /// <summary>
        /// String fields start at the shared default constant rather than null, so a fresh instance
        /// holds that constant in description until something sets it. tooltip and meddocpopurl
        /// start the same way.
        /// </summary>
        private string _description = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string description {
            get { return _description; }
            set { this.setFieldIfDifferent<string>(ref _description, value, "description"); }
        }
        private long _enabled;
        public long enabled {
            get { return _enabled; }
            set { this.setFieldIfDifferent<long>(ref _enabled, value, "enabled"); }
        }
        private long _seqnum;
        public long seqnum {
            get { return _seqnum; }
            set { this.setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
        }
        private string _tooltip = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string tooltip {
            get { return _tooltip; }
            set { this.setFieldIfDifferent<string>(ref _tooltip, value, "tooltip"); }
        }
        private long _iconnum;
        public long iconnum {
            get { return _iconnum; }
            set { this.setFieldIfDifferent<long>(ref _iconnum, value, "iconnum"); }
        }
        private long _flags;
        public long flags {
            get { return _flags; }
            set { this.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }
        private string _meddocpopurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string meddocpopurl {
            get { return _meddocpopurl; }
            set { this.setFieldIfDifferent<string>(ref _meddocpopurl, value, "meddocpopurl"); }
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;
        public static string TableName {
            get { return _tableName ?? (_tableName = typeof(medpophostedcontent).Name); }
        }

        /// <summary>
        /// Binds the eight fields in the same order as All and colDefs. A column left out of this
        /// action would not be read into or written from its field.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _hostedcontentnum, Columns.HOSTEDCONTENTNUM);
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
                objectMapper.MapColumn(ref _enabled, Columns.ENABLED);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _tooltip, Columns.TOOLTIP);
                objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _meddocpopurl, Columns.MEDDOCPOPURL);
            });
        }

        /// <summary>
        /// Fills the key only while hostedcontentnum is still 0. A new object that was never given
        /// a key reads 0 and receives the generator's result for the named data source. An object
        /// already holding, say, 42 keeps 42. Because 0 means "no key yet", 0 can never survive
        /// this call as a real key. The assignment goes through the property setter, so it takes
        /// the same path as a caller's assignment.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (this.hostedcontentnum == 0) {
                this.hostedcontentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HostedContentNum);
            }
        }

        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] colDefs = new ColumnDefinition[] {
                new ColumnDefinition(ColumnNames.HOSTEDCONTENTNUM, DataType.Integer) {
                    // The primary column of this table, the only primary column in the file with a
                    // nonzero MaxNumKey. It is the column SetMaxnumKey fills.
                    Property = "_hostedcontentnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 978
                    },
                new ColumnDefinition(ColumnNames.DESCRIPTION, DataType.Char, 255) {
                    Property = "_description", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.ENABLED, DataType.Integer) {
                    Property = "_enabled", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.SEQNUM, DataType.Integer) {
                    Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.TOOLTIP, DataType.Char, 255) {
                    Property = "_tooltip", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.ICONNUM, DataType.Integer) {
                    Property = "_iconnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) {
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.MEDDOCPOPURL, DataType.Varchar, 64000) {
                    Property = "_meddocpopurl", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    }
            };
            // One index, on the primary column only, and the only index in the file marked
            // IsUnique. Like the table itself, it lives in DbSpace.Index.
            IndexDefinition[] indexDefs = new IndexDefinition[] {
                new IndexDefinition("medpophostedcontent1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Index) {
                    IsUnique = true
                    }
            };
            return new TableDefinition("medpophostedcontent", colDefs, indexDefs, DbSpace.Index, typeof(medpophostedcontent), "dranerel");
        }
    }

    /// <summary>
    /// One row of medpopusercolumns, made of six integer columns. None is primary, and SetMaxnumKey
    /// does nothing, so every value comes from the caller.
    /// </summary>
    [Serializable]  
    public sealed class medpopusercolumns : DataObject {

        public static class Columns {
            /// <summary>
            /// The six handles mirror colDefs one to one. usernum and uicontext are the two columns
            /// the composite index covers.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpopusercolumns.ColumnNames.USERNUM, _tableDef);
            public static readonly IntegerColumn UICONTEXT = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpopusercolumns.ColumnNames.UICONTEXT, _tableDef);
            public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpopusercolumns.ColumnNames.FIELDNUM, _tableDef);
            public static readonly IntegerColumn ISKEYWORD = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpopusercolumns.ColumnNames.ISKEYWORD, _tableDef);
            public static readonly IntegerColumn COLUMNWIDTH = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpopusercolumns.ColumnNames.COLUMNWIDTH, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpopusercolumns.ColumnNames.FLAGS, _tableDef);
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
USERNUM,UICONTEXT,FIELDNUM,ISKEYWORD,COLUMNWIDTH,FLAGS});
        }
        public static class ColumnNames {
            public const string USERNUM = "usernum";
            public const string UICONTEXT = "uicontext";
            public const string FIELDNUM = "fieldnum";
            public const string ISKEYWORD = "iskeyword";
            public const string COLUMNWIDTH = "columnwidth";
            public const string FLAGS = "flags";
        }
        private long _usernum;
        public long usernum {
            get { return _usernum; }
            set { this.setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
        }
        private long _uicontext;
        public long uicontext {
            get { return _uicontext; }
            set { this.setFieldIfDifferent<long>(ref _uicontext, value, "uicontext"); }
        }
        private long _fieldnum;
        public long fieldnum {
            get { return _fieldnum; }
            set { this.setFieldIfDifferent<long>(ref _fieldnum, value, "fieldnum"); }
        }
        private long _iskeyword;
        public long iskeyword {
            get { return _iskeyword; }
            set { this.setFieldIfDifferent<long>(ref _iskeyword, value, "iskeyword"); }
        }
        private long _columnwidth;
        public long columnwidth {
            get { return _columnwidth; }
            set { this.setFieldIfDifferent<long>(ref _columnwidth, value, "columnwidth"); }
        }
        private long _flags;
        public long flags {
            get { return _flags; }
            set { this.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;
        public static string TableName {
            get { return _tableName ?? (_tableName = typeof(medpopusercolumns).Name); }
        }

        /// <summary>
        /// Maps all six long fields. None of them has a string default, since the table holds no
        /// character columns.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _uicontext, Columns.UICONTEXT);
                objectMapper.MapColumn(ref _fieldnum, Columns.FIELDNUM);
                objectMapper.MapColumn(ref _iskeyword, Columns.ISKEYWORD);
                objectMapper.MapColumn(ref _columnwidth, Columns.COLUMNWIDTH);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty because the table has no primary column to generate.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            return;
        }

        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

        /// <summary>
        /// Six Integer columns, all non-primary and non-identity, each with MaxNumKey 0.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] colDefs = new ColumnDefinition[] {
                new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer) {
                    Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.UICONTEXT, DataType.Integer) {
                    Property = "_uicontext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.FIELDNUM, DataType.Integer) {
                    Property = "_fieldnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.ISKEYWORD, DataType.Integer) {
                    Property = "_iskeyword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.COLUMNWIDTH, DataType.Integer) {
                    Property = "_columnwidth", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) {
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    }
            };
            // A single composite index over colDefs[0] then colDefs[1], that is usernum followed
            // by uicontext, so usernum is the leading column. This class and the two filter
            // classes place both their indexes and their tables in DbSpace.Data, while the first
            // two classes use DbSpace.Index.
            IndexDefinition[] indexDefs = new IndexDefinition[] {
                new IndexDefinition("medpopusercolumns1", new ColumnDefinition[] { colDefs[0], colDefs[1] }, DbSpace.Data)
            };
            // The table goes in DbSpace.Data, the same space as its index.
            return new TableDefinition("medpopusercolumns", colDefs, indexDefs, DbSpace.Data, typeof(medpopusercolumns), "dranerel");
        }
    }

    /// <summary>
    /// One row of medpopuserfilter. obblobnum is its primary column, but its MaxNumKey is 0 and
    /// SetMaxnumKey is empty, so the caller must always supply the primary value itself.
    /// </summary>
    [Serializable]  
    public sealed class medpopuserfilter : DataObject {

        public static class Columns {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpopuserfilter.ColumnNames.OBBLOBNUM, _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpopuserfilter.ColumnNames.USERNUM, _tableDef);
            public static readonly CharColumn FILTERNAME = DatabaseColumn.Create<CharColumn>(FenteLor.medpopuserfilter.ColumnNames.FILTERNAME, _tableDef);
            public static readonly IntegerColumn ISDEFAULT = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpopuserfilter.ColumnNames.ISDEFAULT, _tableDef);
            public static readonly IntegerColumn ISPUBLIC = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpopuserfilter.ColumnNames.ISPUBLIC, _tableDef);
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
OBBLOBNUM,USERNUM,FILTERNAME,ISDEFAULT,ISPUBLIC});
        }
        public static class ColumnNames {
            public const string OBBLOBNUM = "obblobnum";
            public const string USERNUM = "usernum";
            public const string FILTERNAME = "filtername";
            public const string ISDEFAULT = "isdefault";
            public const string ISPUBLIC = "ispublic";
        }
        private long _obblobnum;
        public long obblobnum {
            get { return _obblobnum; }
            set { this.setFieldIfDifferent<long>(ref _obblobnum, value, "obblobnum"); }
        }
        private long _usernum;
        public long usernum {
            get { return _usernum; }
            set { this.setFieldIfDifferent<long>(ref _usernum, value, "usernum"); }
        }
        /// <summary>
        /// filtername starts at the shared default constant instead of null. Its column is Char
        /// with length 100, shorter than the 255 used in medpophostedcontent.
        /// </summary>
        private string _filtername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string filtername {
            get { return _filtername; }
            set { this.setFieldIfDifferent<string>(ref _filtername, value, "filtername"); }
        }
        private long _isdefault;
        public long isdefault {
            get { return _isdefault; }
            set { this.setFieldIfDifferent<long>(ref _isdefault, value, "isdefault"); }
        }
        private long _ispublic;
        public long ispublic {
            get { return _ispublic; }
            set { this.setFieldIfDifferent<long>(ref _ispublic, value, "ispublic"); }
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;
        public static string TableName {
            get { return _tableName ?? (_tableName = typeof(medpopuserfilter).Name); }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _filtername, Columns.FILTERNAME);
                objectMapper.MapColumn(ref _isdefault, Columns.ISDEFAULT);
                objectMapper.MapColumn(ref _ispublic, Columns.ISPUBLIC);
            });
        }

        /// <summary>
        /// Does nothing even though obblobnum is primary. Unlike medpophostedcontent, this class
        /// never replaces a 0 key with a generated one.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            return;
        }

        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

        /// <summary>
        /// Five columns. Only colDefs[0], obblobnum, is primary, and no column is an identity.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] colDefs = new ColumnDefinition[] {
                new ColumnDefinition(ColumnNames.OBBLOBNUM, DataType.Integer) {
                    Property = "_obblobnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer) {
                    Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.FILTERNAME, DataType.Char, 100) {
                    Property = "_filtername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.ISDEFAULT, DataType.Integer) {
                    Property = "_isdefault", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.ISPUBLIC, DataType.Integer) {
                    Property = "_ispublic", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    }
            };
            // The first index is on colDefs[1] (usernum) and the second on colDefs[0] (obblobnum),
            // so the index names run opposite to the column order. Neither index sets IsUnique.
            IndexDefinition[] indexDefs = new IndexDefinition[] {
                new IndexDefinition("medpopuserfilter1", new ColumnDefinition[] { colDefs[1] }, DbSpace.Data),
                new IndexDefinition("medpopuserfilter2", new ColumnDefinition[] { colDefs[0] }, DbSpace.Data)
            };
            // Stored in DbSpace.Data together with both of its indexes.
            return new TableDefinition("medpopuserfilter", colDefs, indexDefs, DbSpace.Data, typeof(medpopuserfilter), "dranerel");
        }
    }

    /// <summary>
    /// One row of medpopuserfilterdata. It has no primary column, and its obblobnum column has the
    /// same name as the primary column of medpopuserfilter. Its text is held in obblobdata beside a
    /// seqnum per row.
    /// </summary>
    [Serializable]  
    public sealed class medpopuserfilterdata : DataObject {

        public static class Columns {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpopuserfilterdata.ColumnNames.OBBLOBNUM, _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(FenteLor.medpopuserfilterdata.ColumnNames.SEQNUM, _tableDef);
            /// <summary>
            /// obblobdata is the only handle here with a Varchar type, matching its 64000-length
            /// definition below.
            /// </summary>
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>(FenteLor.medpopuserfilterdata.ColumnNames.OBBLOBDATA, _tableDef);
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
OBBLOBNUM,SEQNUM,OBBLOBDATA});
        }
        public static class ColumnNames {
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
        }
        private long _obblobnum;
        public long obblobnum {
            get { return _obblobnum; }
            set { this.setFieldIfDifferent<long>(ref _obblobnum, value, "obblobnum"); }
        }
        private long _seqnum;
        public long seqnum {
            get { return _seqnum; }
            set { this.setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
        }
        /// <summary>
        /// obblobdata starts at the shared default constant, not null, until it is set or loaded.
        /// </summary>
        private string _obblobdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string obblobdata {
            get { return _obblobdata; }
            set { this.setFieldIfDifferent<string>(ref _obblobdata, value, "obblobdata"); }
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;
        public static string TableName {
            get { return _tableName ?? (_tableName = typeof(medpopuserfilterdata).Name); }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }

        /// <summary>
        /// Returns at once. obblobnum and seqnum are both left to the caller, so several rows can
        /// carry the same obblobnum as far as this class is concerned.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            return;
        }

        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

        /// <summary>
        /// Three columns, none primary. obblobdata is defined as Varchar with length 64000, the
        /// same size as meddocpopurl.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] colDefs = new ColumnDefinition[] {
                new ColumnDefinition(ColumnNames.OBBLOBNUM, DataType.Integer) {
                    Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.SEQNUM, DataType.Integer) {
                    Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    },
                new ColumnDefinition(ColumnNames.OBBLOBDATA, DataType.Varchar, 64000) {
                    Property = "_obblobdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                    }
            };
            // Indexes obblobnum alone, with no IsUnique set. seqnum is not part of this index, so
            // it plays no part in the index's order.
            IndexDefinition[] indexDefs = new IndexDefinition[] {
                new IndexDefinition("medpopuserfilterdata1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Data)
            };
            // Like the other filter table, it is placed in DbSpace.Data.
            return new TableDefinition("medpopuserfilterdata", colDefs, indexDefs, DbSpace.Data, typeof(medpopuserfilterdata), "dranerel");
        }
    }
}
