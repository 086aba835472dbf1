/*
 * Maps two database tables, workitemapproval1 and workitemapprovallog1, onto DataObject
 * subclasses, one class per table, with each instance holding one row's values in private long,
 * DateTime or string fields. For each class a static initTableDef builds the column and index
 * layout once into _tableDef. The nested Columns class wraps that definition in typed column
 * objects for queries, and ColumnNames repeats the same names as string constants. Public
 * properties write through setFieldIfDifferent with the column's name, while InitializeColumns
 * hands the builder an action that pairs each private field, by reference, with its Columns entry.
 * Only the log class has a primary key; its SetMaxnumKey fills that key from a legacy key
 * generator while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Row in the workitemapproval table
    /// </summary>
	[System.Serializable]
    public sealed class workitemapproval1 : DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static workitemapproval1 TABLE_NAME => new workitemapproval1();

        /// <summary>
        /// Built once, when this class's static fields initialise, and shared by every instance.
        /// The nested Columns fields read it, and reading a static field of this class forces its
        /// initialisers to run first, so Columns never sees it null. Columns.All is declared after
        /// the nine columns it lists, and C# runs static initialisers in textual order, so All
        /// receives constructed column objects rather than nulls; moving All above them would
        /// change that.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Get the table definition for the workitemapproval table
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Returns the shared definition instead of building one per call, so every row of this
            // class reports the same columns and indexes. Layout changes belong in initTableDef,
            // not here.
            return _tableDef;
        }

        /// <summary>
        /// Constants related to the workitemapproval table
        /// </summary>
        public static class Columns
        {


            /// <summary>
            /// workitemapproval.contentnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CONTENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "contentnum", _tableDef );
            /// <summary>
            /// workitemapproval.contentclassnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CONTENTCLASSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "contentclassnum", _tableDef );
            /// <summary>
            /// workitemapproval.wfcontenttype
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn WFCONTENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "wfcontenttype", _tableDef );
            /// <summary>
            /// workitemapproval.approvalprocnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALPROCNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "approvalprocnum", _tableDef );
            /// <summary>
            /// workitemapproval.approvallevelnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALLEVELNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "approvallevelnum", _tableDef );
            /// <summary>
            /// workitemapproval.approvalstatus
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "approvalstatus", _tableDef );
            /// <summary>
            /// workitemapproval.notifyseqnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn NOTIFYSEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "notifyseqnum", _tableDef );
            /// <summary>
            /// workitemapproval.flags
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags", _tableDef );
            /// <summary>
            /// workitemapproval.approvalpathnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALPATHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "approvalpathnum", _tableDef );
            /// <summary>
            /// All columns on the table workitemapproval
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(CONTENTNUM, CONTENTCLASSNUM, WFCONTENTTYPE, APPROVALPROCNUM, APPROVALLEVELNUM, APPROVALSTATUS, NOTIFYSEQNUM, FLAGS, APPROVALPATHNUM);
        }

        /// <summary>
        /// Column names to use dynamic SQL insert or update statements for this table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Each string must equal the name used for the same column in Columns and in
            /// initTableDef. The three lists are kept in step by hand, and nothing in this class
            /// checks that they agree.
            /// </summary>
            public const string CONTENTNUM = "contentnum";
            public const string CONTENTCLASSNUM = "contentclassnum";
            public const string WFCONTENTTYPE = "wfcontenttype";
            public const string APPROVALPROCNUM = "approvalprocnum";
            public const string APPROVALLEVELNUM = "approvallevelnum";
            public const string APPROVALSTATUS = "approvalstatus";
            public const string NOTIFYSEQNUM = "notifyseqnum";
            public const string FLAGS = "flags";
            public const string APPROVALPATHNUM = "approvalpathnum";
        }
        /// <summary>
        /// Backing field for contentnum. Like every long field in this class it starts at zero, so
        /// a new row carries zero here until something assigns it.
        /// </summary>
        private long _contentnum;
        /// <summary>
        /// Value for contentnum
        /// </summary>
        public long contentnum
        {
            get
            {
                // The getter returns the field directly and calls nothing in the base class, so
                // reading a property never involves setFieldIfDifferent.
                return _contentnum;
            }
            set
            {
                // The field goes by ref together with the literal column name, so the base class
                // receives both the storage location and the column it belongs to. The literal
                // must match ColumnNames.CONTENTNUM.
                setFieldIfDifferent(ref _contentnum, value, "contentnum");
            }
        }
        /// <summary>
        /// Together with contentnum and wfcontenttype, this column forms the three-column index
        /// workitemapproval14 built in initTableDef.
        /// </summary>
        private long _contentclassnum;
        /// <summary>
        /// Value for contentclassnum
        /// </summary>
        public long contentclassnum
        {
            get
            {
                return _contentclassnum;
            }
            set
            {
                // Code inside this class that assigns _contentclassnum directly skips
                // setFieldIfDifferent, so the base class is not handed the new value. Use the
                // property unless that is the intent.
                setFieldIfDifferent(ref _contentclassnum, value, "contentclassnum");
            }
        }
        /// <summary>
        /// Third column of index workitemapproval14, after contentnum and contentclassnum.
        /// </summary>
        private long _wfcontenttype;
        /// <summary>
        /// Value for wfcontenttype
        /// </summary>
        public long wfcontenttype
        {
            get
            {
                return _wfcontenttype;
            }
            set
            {
                setFieldIfDifferent(ref _wfcontenttype, value, "wfcontenttype");
            }
        }
        /// <summary>
        /// Leading column of two index definitions: workitemapproval15 pairs it with
        /// approvallevelnum, and workitemapproval16 pairs it with approvalstatus.
        /// </summary>
        private long _approvalprocnum;
        /// <summary>
        /// Value for approvalprocnum
        /// </summary>
        public long approvalprocnum
        {
            get
            {
                return _approvalprocnum;
            }
            set
            {
                setFieldIfDifferent(ref _approvalprocnum, value, "approvalprocnum");
            }
        }
        /// <summary>
        /// Second column of workitemapproval15, after approvalprocnum.
        /// </summary>
        private long _approvallevelnum;
        /// <summary>
        /// Value for approvallevelnum
        /// </summary>
        public long approvallevelnum
        {
            get
            {
                return _approvallevelnum;
            }
            set
            {
                setFieldIfDifferent(ref _approvallevelnum, value, "approvallevelnum");
            }
        }
        /// <summary>
        /// Second column of workitemapproval16, after approvalprocnum. This class attaches no named
        /// values or range to the stored number.
        /// </summary>
        private long _approvalstatus;
        /// <summary>
        /// Value for approvalstatus
        /// </summary>
        public long approvalstatus
        {
            get
            {
                return _approvalstatus;
            }
            set
            {
                setFieldIfDifferent(ref _approvalstatus, value, "approvalstatus");
            }
        }
        /// <summary>
        /// Stored as a plain long. No index in initTableDef covers it.
        /// </summary>
        private long _notifyseqnum;
        /// <summary>
        /// Value for notifyseqnum
        /// </summary>
        public long notifyseqnum
        {
            get
            {
                return _notifyseqnum;
            }
            set
            {
                setFieldIfDifferent(ref _notifyseqnum, value, "notifyseqnum");
            }
        }
        /// <summary>
        /// Held as a plain long. This class defines no bit meanings for it and no mask or helper to
        /// read it.
        /// </summary>
        private long _flags;
        /// <summary>
        /// Value for flags
        /// </summary>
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
        /// Ninth and last column in every list for this table: Columns.All, ColumnNames, the map
        /// action and columnDefs all place it at the end.
        /// </summary>
        private long _approvalpathnum;
        /// <summary>
        /// Value for approvalpathnum
        /// </summary>
        public long approvalpathnum
        {
            get
            {
                return _approvalpathnum;
            }
            set
            {
                setFieldIfDifferent(ref _approvalpathnum, value, "approvalpathnum");
            }
        }
        /// <summary>
        /// Null until TableName is first read, then reused on every later read.
        /// </summary>
        private static string _tableName = null;
        public static string TableName
        {
            get
            {
                // On first read the value is taken from the class's own name, so TableName yields
                // "workitemapproval1", the same text initTableDef passes to TableDefinition.
                // Renaming the class would change this value but not the literal in the
                // definition.
                if (_tableName == null)
                {
                    _tableName = typeof( workitemapproval1 ).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// This call only hands the lambda to the builder. The MapColumn calls inside it run
        /// whenever the builder invokes the action, not during InitializeColumns itself.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The lambda captures this instance, so each ref argument refers to the field of the
            // row whose InitializeColumns was called.
            builder.SetMapAction(objectMapper =>
                                {
                                    // One MapColumn per column, in the same order as columnDefs.
                                    // The ref argument lets the mapper read or assign the private
                                    // field itself, which bypasses the property setters and so
                                    // bypasses setFieldIfDifferent.
                                    objectMapper.MapColumn( ref _contentnum, Columns.CONTENTNUM );
                                    objectMapper.MapColumn( ref _contentclassnum, Columns.CONTENTCLASSNUM );
                                    objectMapper.MapColumn( ref _wfcontenttype, Columns.WFCONTENTTYPE );
                                    objectMapper.MapColumn( ref _approvalprocnum, Columns.APPROVALPROCNUM );
                                    objectMapper.MapColumn( ref _approvallevelnum, Columns.APPROVALLEVELNUM );
                                    objectMapper.MapColumn( ref _approvalstatus, Columns.APPROVALSTATUS );
                                    objectMapper.MapColumn( ref _notifyseqnum, Columns.NOTIFYSEQNUM );
                                    objectMapper.MapColumn( ref _flags, Columns.FLAGS );
                                    // Adding a column means adding a field, a property, entries in
                                    // Columns, All and ColumnNames, a line here and a
                                    // ColumnDefinition. Leaving out this line leaves the new field
                                    // unmapped.
                                    objectMapper.MapColumn( ref _approvalpathnum, Columns.APPROVALPATHNUM );
                                }); 
        }

        /// <summary>
        /// csputility V2.0 parameter
        /// </summary>
        public sealed override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// csputility v2.0 parameter
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Fixed at false for this table. This class marks no primary column and its
            // SetMaxnumKey is empty, so nothing here supplies a key value.
            get { return false; }
        }
        /// <summary>
        /// Runs through the _tableDef initialiser. It builds and returns a fresh definition on each
        /// call, so any other internal caller gets a separate object, not the shared one.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Every column here is non-primary and non-identity with MaxNumKey 0, so this table
            // has no key column. Each Property string names the private field backing that column,
            // so renaming a field means editing its string as well.
            ColumnDefinition[] columnDefs = new ColumnDefinition[]
                            {
new ColumnDefinition( "contentnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_contentnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "contentclassnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_contentclassnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "wfcontenttype", ((Meldanix.Data.DataType)(1)) ) {Property = "_wfcontenttype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "approvalprocnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_approvalprocnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "approvallevelnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_approvallevelnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "approvalstatus", ((Meldanix.Data.DataType)(1)) ) {Property = "_approvalstatus", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "notifyseqnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_notifyseqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "flags", ((Meldanix.Data.DataType)(1)) ) {Property = "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "approvalpathnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_approvalpathnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
                            };
            // Indexes refer to columns by array position, not by name. Positions 0 to 2 are
            // contentnum, contentclassnum and wfcontenttype for workitemapproval14. Positions 3
            // and 4 are approvalprocnum and approvallevelnum for workitemapproval15, and 3 with 5
            // gives approvalprocnum and approvalstatus for workitemapproval16. Inserting a column
            // earlier in the array shifts every one of these, and none of the three is marked
            // unique.
            IndexDefinition[] indexDefs = new IndexDefinition[]
                            {
 	                        new IndexDefinition( "workitemapproval14", new ColumnDefinition[]{ columnDefs[0], columnDefs[1], columnDefs[2] }, DbSpace.ISIS),
 	                        new IndexDefinition( "workitemapproval15", new ColumnDefinition[]{ columnDefs[3], columnDefs[4] }, DbSpace.ISIS),
 	                        new IndexDefinition( "workitemapproval16", new ColumnDefinition[]{ columnDefs[3], columnDefs[5] }, DbSpace.ISIS)
                            };
            // The definition ties together the table name, the columns, the indexes, DbSpace.ISIS
            // and the row type. The table name is a literal here, independent of the TableName
            // property.
            return new TableDefinition( "workitemapproval1", columnDefs, indexDefs, DbSpace.ISIS, typeof(workitemapproval1),
                "dranerel" );
        }
    }

    /// <summary>
    /// Row in the workitemapprovallog table
    /// </summary>
	[System.Serializable]
    public sealed class workitemapprovallog1 : DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static workitemapprovallog1 TABLE_NAME => new workitemapprovallog1();

        /// <summary>
        /// A separate static from workitemapproval1's _tableDef despite the shared name, because
        /// each class owns its own static fields. This one holds the twenty-column log layout, and
        /// the same textual-order rule applies to its Columns.All.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Get the table definition for the workitemapprovallog table
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Same shared-definition return as the approval class. Unlike that table, this layout
            // has a primary key.
            return _tableDef;
        }

        /// <summary>
        /// Constants related to the workitemapprovallog table
        /// </summary>
        public static class Columns
        {


            /// <summary>
            /// workitemapprovallog.approvaleventnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALEVENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "approvaleventnum", _tableDef );
            /// <summary>
            /// workitemapprovallog.contentnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CONTENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "contentnum", _tableDef );
            /// <summary>
            /// workitemapprovallog.contentclassnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CONTENTCLASSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "contentclassnum", _tableDef );
            /// <summary>
            /// workitemapprovallog.wfcontenttype
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn WFCONTENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "wfcontenttype", _tableDef );
            /// <summary>
            /// workitemapprovallog.approvalprocnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALPROCNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "approvalprocnum", _tableDef );
            /// <summary>
            /// workitemapprovallog.approvallevelnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALLEVELNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "approvallevelnum", _tableDef );
            /// <summary>
            /// workitemapprovallog.usernum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "usernum", _tableDef );
            /// <summary>
            /// workitemapprovallog.registernum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "registernum", _tableDef );
            /// <summary>
            /// workitemapprovallog.logdate
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>( "logdate", _tableDef );
            /// <summary>
            /// workitemapprovallog.approvaleventmessage
            /// </summary>
            public static readonly Meldanix.Data.CharColumn APPROVALEVENTMESSAGE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "approvaleventmessage", _tableDef );
            /// <summary>
            /// workitemapprovallog.actionnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "actionnum", _tableDef );
            /// <summary>
            /// workitemapprovallog.subactionnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SUBACTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "subactionnum", _tableDef );
            /// <summary>
            /// workitemapprovallog.severityflag
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SEVERITYFLAG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "severityflag", _tableDef );
            /// <summary>
            /// workitemapprovallog.tracelevel
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TRACELEVEL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "tracelevel", _tableDef );
            /// <summary>
            /// workitemapprovallog.extrainfo1
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn EXTRAINFO1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "extrainfo1", _tableDef );
            /// <summary>
            /// workitemapprovallog.extrainfo2
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn EXTRAINFO2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "extrainfo2", _tableDef );
            /// <summary>
            /// workitemapprovallog.flags
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags", _tableDef );
            /// <summary>
            /// workitemapprovallog.approvalpathnum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALPATHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "approvalpathnum", _tableDef );
            /// <summary>
            /// workitemapprovallog.approvalrulenum
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn APPROVALRULENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "approvalrulenum", _tableDef );
            /// <summary>
            /// workitemapprovallog.extrainfo3
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn EXTRAINFO3 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "extrainfo3", _tableDef );
            /// <summary>
            /// All columns on the table workitemapprovallog
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(APPROVALEVENTNUM, CONTENTNUM, CONTENTCLASSNUM, WFCONTENTTYPE, APPROVALPROCNUM, APPROVALLEVELNUM, USERNUM, REGISTERNUM, LOGDATE, APPROVALEVENTMESSAGE, ACTIONNUM, SUBACTIONNUM, SEVERITYFLAG, TRACELEVEL, EXTRAINFO1, EXTRAINFO2, FLAGS, APPROVALPATHNUM, APPROVALRULENUM, EXTRAINFO3);
        }

        /// <summary>
        /// Column names to use dynamic SQL insert or update statements for this table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Twenty constants, one per column, in the same order as Columns.All and columnDefs.
            /// APPROVALEVENTNUM names the primary key column.
            /// </summary>
            public const string APPROVALEVENTNUM = "approvaleventnum";
            public const string CONTENTNUM = "contentnum";
            public const string CONTENTCLASSNUM = "contentclassnum";
            public const string WFCONTENTTYPE = "wfcontenttype";
            public const string APPROVALPROCNUM = "approvalprocnum";
            public const string APPROVALLEVELNUM = "approvallevelnum";
            public const string USERNUM = "usernum";
            public const string REGISTERNUM = "registernum";
            /// <summary>
            /// LOGDATE and APPROVALEVENTMESSAGE are the only names here whose Columns entries are
            /// not IntegerColumn; they are a DateTimeColumn and a CharColumn.
            /// </summary>
            public const string LOGDATE = "logdate";
            public const string APPROVALEVENTMESSAGE = "approvaleventmessage";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string SEVERITYFLAG = "severityflag";
            public const string TRACELEVEL = "tracelevel";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string EXTRAINFO2 = "extrainfo2";
            public const string FLAGS = "flags";
            public const string APPROVALPATHNUM = "approvalpathnum";
            public const string APPROVALRULENUM = "approvalrulenum";
            public const string EXTRAINFO3 = "extrainfo3";
        }
        /// <summary>
        /// Primary key of the log row. Zero means not yet assigned: SetMaxnumKey replaces only a
        /// zero, so a key set by hand or already held by the row is kept.
        /// </summary>
        private long _approvaleventnum;
        /// <summary>
        /// Value for approvaleventnum
        /// </summary>
        public long approvaleventnum
        {
            get
            {
                return _approvaleventnum;
            }
            set
            {
                setFieldIfDifferent(ref _approvaleventnum, value, "approvaleventnum");
            }
        }
        /// <summary>
        /// contentnum, contentclassnum and wfcontenttype form index workitemapprovallog14. These
        /// are the same three columns, in the same order, as workitemapproval14 on the approval
        /// table.
        /// </summary>
        private long _contentnum;
        /// <summary>
        /// Value for contentnum
        /// </summary>
        public long contentnum
        {
            get
            {
                return _contentnum;
            }
            set
            {
                setFieldIfDifferent(ref _contentnum, value, "contentnum");
            }
        }
        private long _contentclassnum;
        /// <summary>
        /// Value for contentclassnum
        /// </summary>
        public long contentclassnum
        {
            get
            {
                return _contentclassnum;
            }
            set
            {
                setFieldIfDifferent(ref _contentclassnum, value, "contentclassnum");
            }
        }
        private long _wfcontenttype;
        /// <summary>
        /// Value for wfcontenttype
        /// </summary>
        public long wfcontenttype
        {
            get
            {
                return _wfcontenttype;
            }
            set
            {
                setFieldIfDifferent(ref _wfcontenttype, value, "wfcontenttype");
            }
        }
        /// <summary>
        /// The log repeats the approval table's approvalprocnum and approvallevelnum columns, but
        /// no index in this layout covers either of them.
        /// </summary>
        private long _approvalprocnum;
        /// <summary>
        /// Value for approvalprocnum
        /// </summary>
        public long approvalprocnum
        {
            get
            {
                return _approvalprocnum;
            }
            set
            {
                setFieldIfDifferent(ref _approvalprocnum, value, "approvalprocnum");
            }
        }
        private long _approvallevelnum;
        /// <summary>
        /// Value for approvallevelnum
        /// </summary>
        public long approvallevelnum
        {
            get
            {
                return _approvallevelnum;
            }
            set
            {
                setFieldIfDifferent(ref _approvallevelnum, value, "approvallevelnum");
            }
        }
        /// <summary>
        /// Plain long that starts at zero. Like registernum below, it is not part of any index in
        /// initTableDef.
        /// </summary>
        private long _usernum;
        /// <summary>
        /// Value for usernum
        /// </summary>
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }
        private long _registernum;
        /// <summary>
        /// Value for registernum
        /// </summary>
        public long registernum
        {
            get
            {
                return _registernum;
            }
            set
            {
                setFieldIfDifferent(ref _registernum, value, "registernum");
            }
        }
        /// <summary>
        /// Starts at the shared default datetime constant from FenteLor.Common.Default instead of
        /// DateTime's own default, so a new row carries that constant until logdate is set or
        /// mapped.
        /// </summary>
        private System.DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Value for logdate
        /// </summary>
        public System.DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                setFieldIfDifferent(ref _logdate, value, "logdate");
            }
        }
        /// <summary>
        /// Starts at the shared default string constant rather than null. Its column definition
        /// passes an extra argument of 200, but nothing in this class trims or checks the length of
        /// values set here.
        /// </summary>
        private string _approvaleventmessage = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Value for approvaleventmessage
        /// </summary>
        public string approvaleventmessage
        {
            get
            {
                return _approvaleventmessage;
            }
            set
            {
                // setFieldIfDifferent receives a string here, a DateTime for logdate and a long
                // everywhere else, so the base class accepts each of those field types.
                setFieldIfDifferent(ref _approvaleventmessage, value, "approvaleventmessage");
            }
        }
        /// <summary>
        /// actionnum and subactionnum are stored as plain numbers. This class attaches no meaning
        /// or range to them.
        /// </summary>
        private long _actionnum;
        /// <summary>
        /// Value for actionnum
        /// </summary>
        public long actionnum
        {
            get
            {
                return _actionnum;
            }
            set
            {
                setFieldIfDifferent(ref _actionnum, value, "actionnum");
            }
        }
        private long _subactionnum;
        /// <summary>
        /// Value for subactionnum
        /// </summary>
        public long subactionnum
        {
            get
            {
                return _subactionnum;
            }
            set
            {
                setFieldIfDifferent(ref _subactionnum, value, "subactionnum");
            }
        }
        /// <summary>
        /// Held as a long like every numeric column. No bit meanings are defined for it in this
        /// class.
        /// </summary>
        private long _severityflag;
        /// <summary>
        /// Value for severityflag
        /// </summary>
        public long severityflag
        {
            get
            {
                return _severityflag;
            }
            set
            {
                setFieldIfDifferent(ref _severityflag, value, "severityflag");
            }
        }
        /// <summary>
        /// No validation happens on this value. Any long passes straight to setFieldIfDifferent.
        /// </summary>
        private long _tracelevel;
        /// <summary>
        /// Value for tracelevel
        /// </summary>
        public long tracelevel
        {
            get
            {
                return _tracelevel;
            }
            set
            {
                setFieldIfDifferent(ref _tracelevel, value, "tracelevel");
            }
        }
        /// <summary>
        /// extrainfo1, extrainfo2 and extrainfo3 are generic numeric slots. extrainfo3 sits last in
        /// every list, after approvalrulenum, so it is not next to the other two in Columns,
        /// ColumnNames or columnDefs.
        /// </summary>
        private long _extrainfo1;
        /// <summary>
        /// Value for extrainfo1
        /// </summary>
        public long extrainfo1
        {
            get
            {
                return _extrainfo1;
            }
            set
            {
                setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1");
            }
        }
        private long _extrainfo2;
        /// <summary>
        /// Value for extrainfo2
        /// </summary>
        public long extrainfo2
        {
            get
            {
                return _extrainfo2;
            }
            set
            {
                setFieldIfDifferent(ref _extrainfo2, value, "extrainfo2");
            }
        }
        private long _flags;
        /// <summary>
        /// Value for flags
        /// </summary>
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
        /// Shared with the approval table by name. Here it is the eighteenth column, followed by
        /// approvalrulenum and extrainfo3.
        /// </summary>
        private long _approvalpathnum;
        /// <summary>
        /// Value for approvalpathnum
        /// </summary>
        public long approvalpathnum
        {
            get
            {
                return _approvalpathnum;
            }
            set
            {
                setFieldIfDifferent(ref _approvalpathnum, value, "approvalpathnum");
            }
        }
        /// <summary>
        /// Appears only in the log table, not in workitemapproval1, and no index in this layout
        /// covers it.
        /// </summary>
        private long _approvalrulenum;
        /// <summary>
        /// Value for approvalrulenum
        /// </summary>
        public long approvalrulenum
        {
            get
            {
                return _approvalrulenum;
            }
            set
            {
                setFieldIfDifferent(ref _approvalrulenum, value, "approvalrulenum");
            }
        }
        private long _extrainfo3;
        /// <summary>
        /// Value for extrainfo3
        /// </summary>
        public long extrainfo3
        {
            get
            {
                return _extrainfo3;
            }
            set
            {
                setFieldIfDifferent(ref _extrainfo3, value, "extrainfo3");
            }
        }
        private static string _tableName = null;
        public static string TableName
        {
            get
            {
                // Filled on first read from the class name, so TableName yields
                // "workitemapprovallog1", matching the literal initTableDef passes to
                // TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof( workitemapprovallog1 ).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Twenty MapColumn calls, one per columnDefs entry. Because the fields go by ref, any
        /// value the mapper assigns replaces the defaults set by the logdate and
        /// approvaleventmessage field initialisers.
        /// </summary>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction(objectMapper =>
                                {
                                    objectMapper.MapColumn( ref _approvaleventnum, Columns.APPROVALEVENTNUM );
                                    objectMapper.MapColumn( ref _contentnum, Columns.CONTENTNUM );
                                    objectMapper.MapColumn( ref _contentclassnum, Columns.CONTENTCLASSNUM );
                                    objectMapper.MapColumn( ref _wfcontenttype, Columns.WFCONTENTTYPE );
                                    objectMapper.MapColumn( ref _approvalprocnum, Columns.APPROVALPROCNUM );
                                    objectMapper.MapColumn( ref _approvallevelnum, Columns.APPROVALLEVELNUM );
                                    objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
                                    objectMapper.MapColumn( ref _registernum, Columns.REGISTERNUM );
                                    // _logdate and _approvaleventmessage on the next line are the
                                    // only fields in this map that are not long, and they pair
                                    // with the DateTimeColumn and CharColumn entries in Columns.
                                    objectMapper.MapColumn( ref _logdate, Columns.LOGDATE );
                                    objectMapper.MapColumn( ref _approvaleventmessage, Columns.APPROVALEVENTMESSAGE );
                                    objectMapper.MapColumn( ref _actionnum, Columns.ACTIONNUM );
                                    objectMapper.MapColumn( ref _subactionnum, Columns.SUBACTIONNUM );
                                    objectMapper.MapColumn( ref _severityflag, Columns.SEVERITYFLAG );
                                    objectMapper.MapColumn( ref _tracelevel, Columns.TRACELEVEL );
                                    objectMapper.MapColumn( ref _extrainfo1, Columns.EXTRAINFO1 );
                                    objectMapper.MapColumn( ref _extrainfo2, Columns.EXTRAINFO2 );
                                    objectMapper.MapColumn( ref _flags, Columns.FLAGS );
                                    objectMapper.MapColumn( ref _approvalpathnum, Columns.APPROVALPATHNUM );
                                    objectMapper.MapColumn( ref _approvalrulenum, Columns.APPROVALRULENUM );
                                    objectMapper.MapColumn( ref _extrainfo3, Columns.EXTRAINFO3 );
                                }); 
        }

        /// <summary>
        /// csputility V2.0 parameter
        /// </summary>
        public sealed override void SetMaxnumKey(string dataSourceName)
        {
            // The zero test means only the first call assigns a key. For example, a new row with
            // approvaleventnum 0 takes the generated key, say 1500, and a second call sees 1500
            // and does nothing; a row already keyed 42 keeps 42.
            if( this.approvaleventnum == 0 )
            {
                // The key comes from the legacy generator for the given data source, so every data
                // source keeps its own sequence of approval event numbers. Whatever the generator
                // throws reaches the caller, and approvaleventnum stays zero.
                // Going through the property rather than the field means setFieldIfDifferent sees
                // the new key, so the change is tracked like any other column value.
                this.approvaleventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ApprovalEventNum);
            }
        }

        /// <summary>
        /// csputility v2.0 parameter
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false here as well, even though SetMaxnumKey above is the member in this
            // class that produces a key.
            get { return false; }
        }
        /// <summary>
        /// Same construction as the approval table's initTableDef, except the first column is
        /// marked primary with a nonzero MaxNumKey.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // approvaleventnum is the one column with IsPrimary true and a nonzero MaxNumKey;
            // every other column keeps false and 0. The logdate and approvaleventmessage entries
            // pass type codes that differ from the rest, and only the message entry takes the
            // extra argument 200.
            ColumnDefinition[] columnDefs = new ColumnDefinition[]
                            {
new ColumnDefinition( "approvaleventnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_approvaleventnum", IsPrimary=true, IsIdentity=false, MaxNumKey=809},
new ColumnDefinition( "contentnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_contentnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "contentclassnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_contentclassnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "wfcontenttype", ((Meldanix.Data.DataType)(1)) ) {Property = "_wfcontenttype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "approvalprocnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_approvalprocnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "approvallevelnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_approvallevelnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "usernum", ((Meldanix.Data.DataType)(1)) ) {Property = "_usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "registernum", ((Meldanix.Data.DataType)(1)) ) {Property = "_registernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "logdate", ((Meldanix.Data.DataType)(5)) ) {Property = "_logdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "approvaleventmessage", ((Meldanix.Data.DataType)(3)), 200 ) {Property = "_approvaleventmessage", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "actionnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_actionnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "subactionnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_subactionnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "severityflag", ((Meldanix.Data.DataType)(1)) ) {Property = "_severityflag", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "tracelevel", ((Meldanix.Data.DataType)(1)) ) {Property = "_tracelevel", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "extrainfo1", ((Meldanix.Data.DataType)(1)) ) {Property = "_extrainfo1", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "extrainfo2", ((Meldanix.Data.DataType)(1)) ) {Property = "_extrainfo2", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "flags", ((Meldanix.Data.DataType)(1)) ) {Property = "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "approvalpathnum", ((Meldanix.Data.DataType)(1)) ) {Property = "_approvalpathnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "approvalrulenum", ((Meldanix.Data.DataType)(1)) ) {Property = "_approvalrulenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
new ColumnDefinition( "extrainfo3", ((Meldanix.Data.DataType)(1)) ) {Property = "_extrainfo3", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
                            };
            // Index workitemapprovallog13 covers only columnDefs[0], the key, and is the one
            // marked IsUnique, so the layout declares approvaleventnum unique.
            // workitemapprovallog14 covers positions 1 to 3, which are contentnum, contentclassnum
            // and wfcontenttype.
            IndexDefinition[] indexDefs = new IndexDefinition[]
                            {
 	                        new IndexDefinition( "workitemapprovallog13", new ColumnDefinition[]{ columnDefs[0] }, DbSpace.ISIS) {IsUnique=true},
 	                        new IndexDefinition( "workitemapprovallog14", new ColumnDefinition[]{ columnDefs[1], columnDefs[2], columnDefs[3] }, DbSpace.ISIS)
                            };
            // The literal "workitemapprovallog1" equals what TableName returns, but the two are
            // not linked, so renaming the class changes only TableName.
            return new TableDefinition( "workitemapprovallog1", columnDefs, indexDefs, DbSpace.ISIS, typeof(workitemapprovallog1),
                "dranerel" );
        }
    }
}
