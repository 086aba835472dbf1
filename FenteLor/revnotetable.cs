/*
 * Maps rows of revnotetable to objects that the Meldanix.Data framework loads and saves. The
 * static initializer calls initTableDef once per process, and every instance shares that one
 * definition through GetTableDefinition. The nested Columns class turns the definition's column
 * names into typed column objects. InitializeColumns binds each backing field to one of those
 * objects by ref, which is how values move between a row and an object. Property setters go
 * through setFieldIfDifferent, so only real changes mark a field as changed. No key value is ever
 * generated, so callers supply all three key columns themselves.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    #pragma warning disable 1591

    /// <summary>
    /// Maps one row of revnotetable, one note per file type, document revision and item. The key is
    /// filetypenum, docrevnum and itemnum together.
    /// </summary>
    [SerializableAttribute]
    public sealed class revnotetable : DataObject
    {
        /// <summary>
        /// Static fields are never serialized. _tableDef must stay initialized before Columns reads
        /// it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Null until TableName is first read, then it caches the class name.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// filetypenum, docrevnum and itemnum make up the key. As longs they hold 0 until assigned,
        /// and nothing in this class fills them in.
        /// </summary>
        private long _filetypenum;
        private long _docrevnum;
        private long _itemnum;
        /// <summary>
        /// usernum is an ordinary integer column and is not part of the key or the index.
        /// </summary>
        private long _usernum;
        /// <summary>
        /// Date fields start at the shared library default rather than DateTime.MinValue, so an
        /// unset date saves that default.
        /// </summary>
        private DateTime _docrevdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// String fields start at the shared default rather than null.
        /// </summary>
        private string _notetext = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// publishdate is stored as a long integer column, not as DateTime like the other date
        /// columns, so it maps through IntegerColumn.
        /// </summary>
        private long _publishdate;
        /// <summary>
        /// releasename starts at the shared default string. Its 15-character limit is set only in
        /// initTableDef.
        /// </summary>
        private string _releasename = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The three later DateTime fields start at the same shared default as docrevdate, so an
        /// unassigned date does not read as DateTime.MinValue.
        /// </summary>
        private DateTime _releasedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _releaseusernum;
        private long _revisionnum;
        private DateTime _effectivedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _supercededdate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// This returns the static definition built once at type load, so it is the same object for
        /// every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long filetypenum
        {
            get
            {
                return this._filetypenum;
            }

            set
            {
                // The field is marked changed only when the value differs, so assigning an equal
                // value leaves the object unchanged.
                this.setFieldIfDifferent(ref this._filetypenum, value, "filetypenum");
            }
        }

        public long docrevnum
        {
            get
            {
                return this._docrevnum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._docrevnum, value, "docrevnum");
            }
        }

        public long itemnum
        {
            get
            {
                return this._itemnum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
            }
        }

        public long usernum
        {
            get
            {
                return this._usernum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }

        public DateTime docrevdate
        {
            get
            {
                return this._docrevdate;
            }

            set
            {
                this.setFieldIfDifferent(ref this._docrevdate, value, "docrevdate");
            }
        }

        public string notetext
        {
            get
            {
                return this._notetext;
            }

            set
            {
                // notetext is limited to 250 wide characters by its column definition. This setter
                // does not check the length.
                this.setFieldIfDifferent(ref this._notetext, value, "notetext");
            }
        }

        public long publishdate
        {
            get
            {
                return this._publishdate;
            }

            set
            {
                this.setFieldIfDifferent(ref this._publishdate, value, "publishdate");
            }
        }

        public string releasename
        {
            get
            {
                return this._releasename;
            }

            set
            {
                // releasename is limited to 15 wide characters. Longer values are not rejected
                // here.
                this.setFieldIfDifferent(ref this._releasename, value, "releasename");
            }
        }

        public DateTime releasedate
        {
            get
            {
                return this._releasedate;
            }

            set
            {
                this.setFieldIfDifferent(ref this._releasedate, value, "releasedate");
            }
        }

        public long releaseusernum
        {
            get
            {
                return this._releaseusernum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._releaseusernum, value, "releaseusernum");
            }
        }

        public long revisionnum
        {
            get
            {
                return this._revisionnum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._revisionnum, value, "revisionnum");
            }
        }

        public DateTime effectivedate
        {
            get
            {
                return this._effectivedate;
            }

            set
            {
                this.setFieldIfDifferent(ref this._effectivedate, value, "effectivedate");
            }
        }

        public DateTime supercededdate
        {
            get
            {
                return this._supercededdate;
            }

            set
            {
                this.setFieldIfDifferent(ref this._supercededdate, value, "supercededdate");
            }
        }

        /// <summary>
        /// Lazily taken from the class name, giving "revnotetable", which must match the
        /// TableDefinition name. Renaming the class breaks that match.
        /// </summary>
        public static string TableName
        {
            get
            {
                // If two threads race here, both store the same type name, so callers see the same
                // result either way.
                if (_tableName == null)
                {
                    _tableName = typeof(revnotetable).Name;
                }

                return _tableName;
            }
        }

        #region Column Definitions
        /// <summary>
        /// These static fields read _tableDef. Touching Columns first triggers the outer class's
        /// static initializer, so the definition exists before any column is created.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each name passed to Create must equal a ColumnDefinition name in initTableDef. A
            /// misspelled name here does not match the column that InitializeColumns maps.
            /// </summary>
            public static readonly IntegerColumn FILETYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public static readonly IntegerColumn DOCREVNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// DateTime fields use DateTimeColumn and WideString fields use CharColumn. The column
            /// type matches each backing field's CLR type, not the column name, as publishdate
            /// shows.
            /// </summary>
            public static readonly DateTimeColumn DOCREVDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("docrevdate", _tableDef);
            public static readonly CharColumn NOTETEXT = Meldanix.Data.DatabaseColumn.Create<CharColumn>("notetext", _tableDef);
            public static readonly IntegerColumn PUBLISHDATE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("publishdate", _tableDef);
            public static readonly CharColumn RELEASENAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("releasename", _tableDef);
            public static readonly DateTimeColumn RELEASEDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("releasedate", _tableDef);
            public static readonly IntegerColumn RELEASEUSERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("releaseusernum", _tableDef);
            public static readonly IntegerColumn REVISIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("revisionnum", _tableDef);
            public static readonly DateTimeColumn EFFECTIVEDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("effectivedate", _tableDef);
            public static readonly DateTimeColumn SUPERCEDEDDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("supercededdate", _tableDef);
            /// <summary>
            /// Keep All in the same order as the definition's column list when adding columns.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FILETYPENUM, DOCREVNUM, ITEMNUM, USERNUM, DOCREVDATE, NOTETEXT, PUBLISHDATE, RELEASENAME, RELEASEDATE, RELEASEUSERNUM, REVISIONNUM, EFFECTIVEDATE, SUPERCEDEDDATE });
        }

        /// <summary>
        /// These constants repeat the names in Columns and initTableDef as compile-time strings. A
        /// renamed column must change in all three places.
        /// </summary>
        public static class ColumnNames
        {
            public const string FILETYPENUM = "filetypenum";
            public const string DOCREVNUM = "docrevnum";
            public const string ITEMNUM = "itemnum";
            public const string USERNUM = "usernum";
            public const string DOCREVDATE = "docrevdate";
            public const string NOTETEXT = "notetext";
            public const string PUBLISHDATE = "publishdate";
            public const string RELEASENAME = "releasename";
            public const string RELEASEDATE = "releasedate";
            public const string RELEASEUSERNUM = "releaseusernum";
            public const string REVISIONNUM = "revisionnum";
            public const string EFFECTIVEDATE = "effectivedate";
            public const string SUPERCEDEDDATE = "supercededdate";
        }
        #endregion

        #region Column Mapping
        /// <summary>
        /// Each field bound here is read and written by ref. A column missing from this list is
        /// never loaded or saved.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this, so each call maps this instance's fields. The framework
            // runs it when it loads or saves, not when SetMapAction is called.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
                {
                    // The three key fields are mapped first, in the same order as the key and as
                    // Columns.All.
                    objectMapper.MapColumn(ref this._filetypenum, revnotetable.Columns.FILETYPENUM);
                    objectMapper.MapColumn(ref this._docrevnum, revnotetable.Columns.DOCREVNUM);
                    objectMapper.MapColumn(ref this._itemnum, revnotetable.Columns.ITEMNUM);
                    objectMapper.MapColumn(ref this._usernum, revnotetable.Columns.USERNUM);
                    // docrevdate maps to a DateTimeColumn, while publishdate further down maps to
                    // an IntegerColumn despite its name.
                    objectMapper.MapColumn(ref this._docrevdate, revnotetable.Columns.DOCREVDATE);
                    objectMapper.MapColumn(ref this._notetext, revnotetable.Columns.NOTETEXT);
                    objectMapper.MapColumn(ref this._publishdate, revnotetable.Columns.PUBLISHDATE);
                    objectMapper.MapColumn(ref this._releasename, revnotetable.Columns.RELEASENAME);
                    objectMapper.MapColumn(ref this._releasedate, revnotetable.Columns.RELEASEDATE);
                    objectMapper.MapColumn(ref this._releaseusernum, revnotetable.Columns.RELEASEUSERNUM);
                    objectMapper.MapColumn(ref this._revisionnum, revnotetable.Columns.REVISIONNUM);
                    objectMapper.MapColumn(ref this._effectivedate, revnotetable.Columns.EFFECTIVEDATE);
                    objectMapper.MapColumn(ref this._supercededdate, revnotetable.Columns.SUPERCEDEDDATE);
                }
            );
        }
        #endregion

        #region Table Definition

        /// <summary>
        /// This runs once, from the static field initializer, and builds the column list, the index
        /// and the table into one TableDefinition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition filetypenum = new Meldanix.Data.ColumnDefinition("filetypenum", DataType.Integer);
            // Property strings must equal the backing field names. A renamed field silently loses
            // its mapping.
            filetypenum.Property = "_filetypenum";
            // With filetypenum, docrevnum and itemnum as the key, no identity and MaxNumKey 0, the
            // caller supplies every key value.
            filetypenum.IsPrimary = true;
            // IsIdentity false means the database does not fill this value on insert.
            filetypenum.IsIdentity = false;
            filetypenum.MaxNumKey = 0;
            // docrevnum repeats the filetypenum settings and is the second key column.
            Meldanix.Data.ColumnDefinition docrevnum = new Meldanix.Data.ColumnDefinition("docrevnum", DataType.Integer);
            docrevnum.Property = "_docrevnum";
            docrevnum.IsPrimary = true;
            docrevnum.IsIdentity = false;
            docrevnum.MaxNumKey = 0;
            // itemnum is the third key column and the first column of revnotetable1.
            Meldanix.Data.ColumnDefinition itemnum = new Meldanix.Data.ColumnDefinition("itemnum", DataType.Integer);
            itemnum.Property = "_itemnum";
            itemnum.IsPrimary = true;
            itemnum.IsIdentity = false;
            itemnum.MaxNumKey = 0;
            // From usernum onward every column is non-key, non-identity and MaxNumKey 0, and only
            // the name, type and length change.
            Meldanix.Data.ColumnDefinition usernum = new Meldanix.Data.ColumnDefinition("usernum", DataType.Integer);
            usernum.Property = "_usernum";
            usernum.IsPrimary = false;
            usernum.IsIdentity = false;
            usernum.MaxNumKey = 0;
            // DataType.DateTime pairs with the DateTime field and the DateTimeColumn above.
            Meldanix.Data.ColumnDefinition docrevdate = new Meldanix.Data.ColumnDefinition("docrevdate", DataType.DateTime);
            docrevdate.Property = "_docrevdate";
            docrevdate.IsPrimary = false;
            docrevdate.IsIdentity = false;
            docrevdate.MaxNumKey = 0;
            // 250 is the length passed for notetext. The notetext setter does not check it.
            Meldanix.Data.ColumnDefinition notetext = new Meldanix.Data.ColumnDefinition("notetext", DataType.WideString, 250);
            notetext.Property = "_notetext";
            notetext.IsPrimary = false;
            notetext.IsIdentity = false;
            notetext.MaxNumKey = 0;
            // An Integer column, matching the long field despite its name.
            Meldanix.Data.ColumnDefinition publishdate = new Meldanix.Data.ColumnDefinition("publishdate", DataType.Integer);
            publishdate.Property = "_publishdate";
            publishdate.IsPrimary = false;
            publishdate.IsIdentity = false;
            publishdate.MaxNumKey = 0;
            // releasename is capped at 15 wide characters, far shorter than notetext's 250.
            Meldanix.Data.ColumnDefinition releasename = new Meldanix.Data.ColumnDefinition("releasename", DataType.WideString, 15);
            releasename.Property = "_releasename";
            releasename.IsPrimary = false;
            releasename.IsIdentity = false;
            releasename.MaxNumKey = 0;
            // releasedate, effectivedate and supercededdate follow the same DateTime pattern as
            // docrevdate.
            Meldanix.Data.ColumnDefinition releasedate = new Meldanix.Data.ColumnDefinition("releasedate", DataType.DateTime);
            releasedate.Property = "_releasedate";
            releasedate.IsPrimary = false;
            releasedate.IsIdentity = false;
            releasedate.MaxNumKey = 0;
            // releaseusernum is a separate integer from usernum, and neither is indexed.
            Meldanix.Data.ColumnDefinition releaseusernum = new Meldanix.Data.ColumnDefinition("releaseusernum", DataType.Integer);
            releaseusernum.Property = "_releaseusernum";
            releaseusernum.IsPrimary = false;
            releaseusernum.IsIdentity = false;
            releaseusernum.MaxNumKey = 0;
            // revisionnum is a plain integer column. It takes no part in the key even though
            // docrevnum does.
            Meldanix.Data.ColumnDefinition revisionnum = new Meldanix.Data.ColumnDefinition("revisionnum", DataType.Integer);
            revisionnum.Property = "_revisionnum";
            revisionnum.IsPrimary = false;
            revisionnum.IsIdentity = false;
            revisionnum.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition effectivedate = new Meldanix.Data.ColumnDefinition("effectivedate", DataType.DateTime);
            effectivedate.Property = "_effectivedate";
            effectivedate.IsPrimary = false;
            effectivedate.IsIdentity = false;
            effectivedate.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition supercededdate = new Meldanix.Data.ColumnDefinition("supercededdate", DataType.DateTime);
            supercededdate.Property = "_supercededdate";
            supercededdate.IsPrimary = false;
            supercededdate.IsIdentity = false;
            supercededdate.MaxNumKey = 0;
            // The index orders the key columns as itemnum, docrevnum, filetypenum, the reverse of
            // the key order. This lets lookups by item alone use the index.
            Meldanix.Data.IndexDefinition revnotetable1 = new Meldanix.Data.IndexDefinition("revnotetable1", new Meldanix.Data.ColumnDefinition[] {
                            itemnum,
                            docrevnum,
                            filetypenum}, Meldanix.Data.DbSpace.Data);
            // The column array sets the table's column order, which Columns.All repeats.
            // revnotetable1 is the only index passed. DbSpace.Data places the table in the same
            // space as its index, and "dranerel" is passed as given.
            Meldanix.Data.TableDefinition tableDef = new Meldanix.Data.TableDefinition("revnotetable", new Meldanix.Data.ColumnDefinition[] {
                            filetypenum,
                            docrevnum,
                            itemnum,
                            usernum,
                            docrevdate,
                            notetext,
                            publishdate,
                            releasename,
                            releasedate,
                            releaseusernum,
                            revisionnum,
                            effectivedate,
                            supercededdate}, new Meldanix.Data.IndexDefinition[] {
                            revnotetable1}, Meldanix.Data.DbSpace.Data, typeof(revnotetable), "dranerel");
            // The local is returned as is, and its only caller stores it in _tableDef.
            return tableDef;
        }
        #endregion

        #region Keys
        /// <summary>
        /// Empty because no key value is generated: all MaxNumKey are 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// False keeps the standard key path. With SetMaxnumKey empty and every MaxNumKey 0, that
        /// path assigns no key values.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #endregion
    };

    #pragma warning restore 1591
}
