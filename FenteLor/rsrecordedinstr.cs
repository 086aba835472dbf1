using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;
using System.ComponentModel.DataAnnotations;


namespace FenteLor
{
    /// <summary>
    /// This is a serializable data object for the rsrecordedinstr table. Each column has a typed
    /// column reference, a name constant and a property whose setter tracks changes. A legacy key
    /// is assigned to instrumentnum when it is still zero.
    /// </summary>
    [Serializable]
    public sealed class rsrecordedinstr : DataObject
    {
        /// <summary>
        /// This returns the single shared definition built by initTableDef, so every instance
        /// reports the same columns and indexes.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Creates a local reference for each column in the data table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets the identifier column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn INSTRUMENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("instrumentnum", _tableDef);
            /// <summary>
            /// Gets the instrumentnumui column reference.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn INSTRUMENTNUMUI = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("instrumentnumui", _tableDef);
            /// <summary>
            /// Gets the status column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("status", _tableDef);
            /// <summary>
            /// Gets the instrumenttitle column reference.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn INSTRUMENTTITLE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("instrumenttitle", _tableDef);
            /// <summary>
            /// Gets the pagecount column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PAGECOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pagecount", _tableDef);
            /// <summary>
            /// Gets the recordeddatetime column reference.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn RECORDEDDATETIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("recordeddatetime", _tableDef);
            /// <summary>
            /// Gets the restraccesslevel column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RESTRACCESSLEVEL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("restraccesslevel", _tableDef);
            /// <summary>
            /// Gets the maptype column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MAPTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maptype", _tableDef);
            /// <summary>
            /// Gets the booknumber column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn BOOKNUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("booknumber", _tableDef);
            /// <summary>
            /// Gets the pagenumber column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PAGENUMBER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pagenumber", _tableDef);
            /// <summary>
            /// Gets the cabinet column reference.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CABINET = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("cabinet", _tableDef);
            /// <summary>
            /// Gets the slide column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SLIDE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("slide", _tableDef);
            /// <summary>
            /// Gets the returnmethod column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RETURNMETHOD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("returnmethod", _tableDef);
            /// <summary>
            /// Gets the seqnum column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// Gets the rtrntopartynum column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RTRNTOPARTYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rtrntopartynum", _tableDef);
            /// <summary>
            /// Gets the prepbypartnum column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PREPBYPARTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("prepbypartnum", _tableDef);
            /// <summary>
            /// Gets the serviceclassnum column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn SERVICECLASSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("serviceclassnum", _tableDef);
            /// <summary>
            /// Gets the recordernum column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RECORDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("recordernum", _tableDef);
            /// <summary>
            /// Gets the itemnum column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
            /// <summary>
            /// Gets the rsgroupnum column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RSGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rsgroupnum", _tableDef);
            /// <summary>
            /// Gets the usernum column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// Gets the rsreceiptui column reference.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RSRECEIPTUI = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rsreceiptui", _tableDef);
            /// <summary>
            /// Gets the instrumentflags column reference.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn INSTRUMENTFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("instrumentflags", _tableDef);
            /// <summary>
            /// This lists every column reference exactly once, in the same order as the table
            /// definition. A column added elsewhere must also be added here, or it is left out of
            /// anything that works from All.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {
                    INSTRUMENTNUM, INSTRUMENTNUMUI, STATUS, INSTRUMENTTITLE, PAGECOUNT, RECORDEDDATETIME, RESTRACCESSLEVEL, MAPTYPE, BOOKNUMBER, PAGENUMBER, CABINET, SLIDE, RETURNMETHOD, SEQNUM, RTRNTOPARTYNUM, PREPBYPARTNUM, SERVICECLASSNUM, RECORDERNUM, ITEMNUM, RSGROUPNUM, USERNUM, RSRECEIPTUI, INSTRUMENTFLAGS
                    });
        }

        /// <summary>
        /// Creates a local string reference for each column name in the data table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants must stay spelled the same as the names given to the column
            /// references and column definitions.
            /// </summary>
            public const string INSTRUMENTNUM = "instrumentnum";
            public const string INSTRUMENTNUMUI = "instrumentnumui";
            public const string STATUS = "status";
            public const string INSTRUMENTTITLE = "instrumenttitle";
            public const string PAGECOUNT = "pagecount";
            public const string RECORDEDDATETIME = "recordeddatetime";
            public const string RESTRACCESSLEVEL = "restraccesslevel";
            public const string MAPTYPE = "maptype";
            public const string BOOKNUMBER = "booknumber";
            public const string PAGENUMBER = "pagenumber";
            public const string CABINET = "cabinet";
            public const string SLIDE = "slide";
            public const string RETURNMETHOD = "returnmethod";
            public const string SEQNUM = "seqnum";
            public const string RTRNTOPARTYNUM = "rtrntopartynum";
            public const string PREPBYPARTNUM = "prepbypartnum";
            public const string SERVICECLASSNUM = "serviceclassnum";
            public const string RECORDERNUM = "recordernum";
            public const string ITEMNUM = "itemnum";
            public const string RSGROUPNUM = "rsgroupnum";
            public const string USERNUM = "usernum";
            public const string RSRECEIPTUI = "rsreceiptui";
            public const string INSTRUMENTFLAGS = "instrumentflags";
        }

        /// <summary>
        /// This is a static field, and the nested Columns class reads it while building its column
        /// references. Touching Columns therefore runs this class's static initializer first, which
        /// means initTableDef must never read Columns itself, or it would see a null table
        /// definition.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Zero here means no key has been assigned yet, and that is exactly the value SetMaxnumKey
        /// tests for.
        /// </summary>
        private long _instrumentnum;
        /// <summary>
        /// Gets and sets the value of the instrumentnum column.
        /// <para>Required: True</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long instrumentnum
        {
            get
            {
                return _instrumentnum;
            }
            set
            {
                // The name passed here must match the column name used in ColumnNames. A value
                // equal to the current one is meant to leave the field unmarked, which is why the
                // setter calls setFieldIfDifferent rather than assigning directly.
                setFieldIfDifferent(ref _instrumentnum, value, "instrumentnum");
            }
        }

        /// <summary>
        /// String fields start from the shared default string rather than null, so a new record
        /// carries that default until a value is set or mapped in.
        /// </summary>
        private string _instrumentnumui = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets and sets the value of the instrumentnumui column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 50</para>
        /// </summary>
        public string instrumentnumui
        {
            get
            {
                return _instrumentnumui;
            }
            set
            {
                setFieldIfDifferent(ref _instrumentnumui, value, "instrumentnumui");
            }
        }

        private long _status;
        /// <summary>
        /// Gets and sets the value of the status column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                setFieldIfDifferent(ref _status, value, "status");
            }
        }

        private string _instrumenttitle = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets and sets the value of the instrumenttitle column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 250</para>
        /// </summary>
        public string instrumenttitle
        {
            get
            {
                return _instrumenttitle;
            }
            set
            {
                setFieldIfDifferent(ref _instrumenttitle, value, "instrumenttitle");
            }
        }

        private long _pagecount;
        /// <summary>
        /// Gets and sets the value of the pagecount column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long pagecount
        {
            get
            {
                return _pagecount;
            }
            set
            {
                setFieldIfDifferent(ref _pagecount, value, "pagecount");
            }
        }

        /// <summary>
        /// The date field starts from the shared default date rather than DateTime.MinValue.
        /// </summary>
        private System.DateTime _recordeddatetime = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Gets and sets the value of the recordeddatetime column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public System.DateTime recordeddatetime
        {
            get
            {
                return _recordeddatetime;
            }
            set
            {
                setFieldIfDifferent(ref _recordeddatetime, value, "recordeddatetime");
            }
        }

        private long _restraccesslevel;
        /// <summary>
        /// Gets and sets the value of the restraccesslevel column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long restraccesslevel
        {
            get
            {
                return _restraccesslevel;
            }
            set
            {
                setFieldIfDifferent(ref _restraccesslevel, value, "restraccesslevel");
            }
        }

        private long _maptype;
        /// <summary>
        /// Gets and sets the value of the maptype column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long maptype
        {
            get
            {
                return _maptype;
            }
            set
            {
                setFieldIfDifferent(ref _maptype, value, "maptype");
            }
        }

        private long _booknumber;
        /// <summary>
        /// Gets and sets the value of the booknumber column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long booknumber
        {
            get
            {
                return _booknumber;
            }
            set
            {
                setFieldIfDifferent(ref _booknumber, value, "booknumber");
            }
        }

        private long _pagenumber;
        /// <summary>
        /// Gets and sets the value of the pagenumber column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long pagenumber
        {
            get
            {
                return _pagenumber;
            }
            set
            {
                setFieldIfDifferent(ref _pagenumber, value, "pagenumber");
            }
        }

        private string _cabinet = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets and sets the value of the cabinet column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 10</para>
        /// </summary>
        public string cabinet
        {
            get
            {
                return _cabinet;
            }
            set
            {
                setFieldIfDifferent(ref _cabinet, value, "cabinet");
            }
        }

        private long _slide;
        /// <summary>
        /// Gets and sets the value of the slide column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long slide
        {
            get
            {
                return _slide;
            }
            set
            {
                setFieldIfDifferent(ref _slide, value, "slide");
            }
        }

        private long _returnmethod;
        /// <summary>
        /// Gets and sets the value of the returnmethod column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long returnmethod
        {
            get
            {
                return _returnmethod;
            }
            set
            {
                setFieldIfDifferent(ref _returnmethod, value, "returnmethod");
            }
        }

        private long _seqnum;
        /// <summary>
        /// Gets and sets the value of the seqnum column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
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

        private long _rtrntopartynum;
        /// <summary>
        /// Gets and sets the value of the rtrntopartynum column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long rtrntopartynum
        {
            get
            {
                return _rtrntopartynum;
            }
            set
            {
                setFieldIfDifferent(ref _rtrntopartynum, value, "rtrntopartynum");
            }
        }

        private long _prepbypartnum;
        /// <summary>
        /// Gets and sets the value of the prepbypartnum column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long prepbypartnum
        {
            get
            {
                return _prepbypartnum;
            }
            set
            {
                setFieldIfDifferent(ref _prepbypartnum, value, "prepbypartnum");
            }
        }

        private long _serviceclassnum;
        /// <summary>
        /// Gets and sets the value of the serviceclassnum column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long serviceclassnum
        {
            get
            {
                return _serviceclassnum;
            }
            set
            {
                setFieldIfDifferent(ref _serviceclassnum, value, "serviceclassnum");
            }
        }

        private long _recordernum;
        /// <summary>
        /// Gets and sets the value of the recordernum column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long recordernum
        {
            get
            {
                return _recordernum;
            }
            set
            {
                setFieldIfDifferent(ref _recordernum, value, "recordernum");
            }
        }

        private long _itemnum;
        /// <summary>
        /// Gets and sets the value of the itemnum column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        private long _rsgroupnum;
        /// <summary>
        /// Gets and sets the value of the rsgroupnum column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long rsgroupnum
        {
            get
            {
                return _rsgroupnum;
            }
            set
            {
                setFieldIfDifferent(ref _rsgroupnum, value, "rsgroupnum");
            }
        }

        private long _usernum;
        /// <summary>
        /// Gets and sets the value of the usernum column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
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

        private string _rsreceiptui = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets and sets the value of the rsreceiptui column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 50</para>
        /// </summary>
        public string rsreceiptui
        {
            get
            {
                return _rsreceiptui;
            }
            set
            {
                setFieldIfDifferent(ref _rsreceiptui, value, "rsreceiptui");
            }
        }

        private long _instrumentflags;
        /// <summary>
        /// Gets and sets the value of the instrumentflags column.
        /// <para>Required: False</para>
        /// <para>Maximum Length: 0</para>
        /// </summary>
        public long instrumentflags
        {
            get
            {
                return _instrumentflags;
            }
            set
            {
                setFieldIfDifferent(ref _instrumentflags, value, "instrumentflags");
            }
        }

        /// <summary>
        /// The name is built on first use and cached after that. Threads that race on the first
        /// read each compute and store the same string.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Gets the name of the table without the schema prefix.
        /// </summary>
        public static string TableName {
            get
            {
                if (_tableName == null)
                {
                    // The value comes from the class name itself, so renaming the class changes
                    // TableName. The name passed to the TableDefinition stays as written.
                    _tableName = typeof(FenteLor.rsrecordedinstr).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the table columns into the object.
        /// </summary>
        /// <param name="builder">The DatabaseColumnBuilder to use to MapColumn records.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is bound to its column by reference, so values read from or written to
            // the row go straight into the backing fields and do not pass through the property
            // setters. This means loading a record does not itself go through setFieldIfDifferent.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _instrumentnum, Columns.INSTRUMENTNUM);
                objectMapper.MapColumn(ref _instrumentnumui, Columns.INSTRUMENTNUMUI);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _instrumenttitle, Columns.INSTRUMENTTITLE);
                objectMapper.MapColumn(ref _pagecount, Columns.PAGECOUNT);
                objectMapper.MapColumn(ref _recordeddatetime, Columns.RECORDEDDATETIME);
                objectMapper.MapColumn(ref _restraccesslevel, Columns.RESTRACCESSLEVEL);
                objectMapper.MapColumn(ref _maptype, Columns.MAPTYPE);
                objectMapper.MapColumn(ref _booknumber, Columns.BOOKNUMBER);
                objectMapper.MapColumn(ref _pagenumber, Columns.PAGENUMBER);
                objectMapper.MapColumn(ref _cabinet, Columns.CABINET);
                objectMapper.MapColumn(ref _slide, Columns.SLIDE);
                objectMapper.MapColumn(ref _returnmethod, Columns.RETURNMETHOD);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _rtrntopartynum, Columns.RTRNTOPARTYNUM);
                objectMapper.MapColumn(ref _prepbypartnum, Columns.PREPBYPARTNUM);
                objectMapper.MapColumn(ref _serviceclassnum, Columns.SERVICECLASSNUM);
                objectMapper.MapColumn(ref _recordernum, Columns.RECORDERNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _rsgroupnum, Columns.RSGROUPNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _rsreceiptui, Columns.RSRECEIPTUI);
                objectMapper.MapColumn(ref _instrumentflags, Columns.INSTRUMENTFLAGS);
            });
        }

        /// <summary>
        /// A key of zero is taken to mean the record has no key yet. Any nonzero key, including one
        /// set by the caller, is kept, so calling this again after a key has been assigned does
        /// nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //set key column values to next generated key value
            if (this.instrumentnum == 0)
            {
            #pragma warning disable CS0612
                long generatedInstrumentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.InstrumentNum);
            #pragma warning restore CS0612
                // Assigning through the property rather than the backing field lets
                // setFieldIfDifferent record the new key as a changed field.
                this.instrumentnum = generatedInstrumentnum;
            }
        }

        /// <summary>
        /// False keeps key assignment on the legacy path in SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Initializes the table definition.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The order of these definitions fixes the positions that the index definitions below
            // refer to. Only instrumentnum is primary, and it is the only column with a nonzero
            // MaxNumKey, which ties it to the legacy key that SetMaxnumKey generates. The lengths
            // given for the Char columns are the ones stated as Maximum Length in the property
            // summaries, so the two must be changed together.
            var columns = new Meldanix.Data.ColumnDefinition[] {
                new Meldanix.Data.ColumnDefinition("instrumentnum", Meldanix.Data.DataType.Integer) { Property = "_instrumentnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 411 }, 
                new Meldanix.Data.ColumnDefinition("instrumentnumui", Meldanix.Data.DataType.Char, 50) { Property = "_instrumentnumui", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("instrumenttitle", Meldanix.Data.DataType.Char, 250) { Property = "_instrumenttitle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("pagecount", Meldanix.Data.DataType.Integer) { Property = "_pagecount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("recordeddatetime", Meldanix.Data.DataType.DateTime) { Property = "_recordeddatetime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("restraccesslevel", Meldanix.Data.DataType.Integer) { Property = "_restraccesslevel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("maptype", Meldanix.Data.DataType.Integer) { Property = "_maptype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("booknumber", Meldanix.Data.DataType.Integer) { Property = "_booknumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("pagenumber", Meldanix.Data.DataType.Integer) { Property = "_pagenumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("cabinet", Meldanix.Data.DataType.Char, 10) { Property = "_cabinet", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("slide", Meldanix.Data.DataType.Integer) { Property = "_slide", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("returnmethod", Meldanix.Data.DataType.Integer) { Property = "_returnmethod", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("rtrntopartynum", Meldanix.Data.DataType.Integer) { Property = "_rtrntopartynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("prepbypartnum", Meldanix.Data.DataType.Integer) { Property = "_prepbypartnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("serviceclassnum", Meldanix.Data.DataType.Integer) { Property = "_serviceclassnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("recordernum", Meldanix.Data.DataType.Integer) { Property = "_recordernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("rsgroupnum", Meldanix.Data.DataType.Integer) { Property = "_rsgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("rsreceiptui", Meldanix.Data.DataType.Char, 50) { Property = "_rsreceiptui", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new Meldanix.Data.ColumnDefinition("instrumentflags", Meldanix.Data.DataType.Integer) { Property = "_instrumentflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // Index columns are picked by position in the columns array, not by name, so
            // reordering, inserting or removing a column definition above silently changes which
            // columns each index covers. The positions used here are 0 instrumentnum, 1
            // instrumentnumui, 2 status, 5 recordeddatetime, 17 recordernum, 19 rsgroupnum and 21
            // rsreceiptui.
            var indexes = new Meldanix.Data.IndexDefinition[] {
                new Meldanix.Data.IndexDefinition("rsrecordedinstr2", new Meldanix.Data.ColumnDefinition[] { columns[0 ], columns[1 ], columns[5 ], columns[2 ], columns[17 ]}, Meldanix.Data.DbSpace.PrimarySpace) { IsUnique = true },
                new Meldanix.Data.IndexDefinition("rsrecordedinstr3", new Meldanix.Data.ColumnDefinition[] { columns[19 ], columns[2 ]}, Meldanix.Data.DbSpace.PrimarySpace) { IsUnique = false },
                new Meldanix.Data.IndexDefinition("rsrecordedinstr4", new Meldanix.Data.ColumnDefinition[] { columns[21 ], columns[5 ]}, Meldanix.Data.DbSpace.PrimarySpace) { IsUnique = false },
            };

            // The table name, column list, index list, storage space and mapped type are all fixed
            // here. The last argument is passed through exactly as given.
            return new Meldanix.Data.TableDefinition("rsrecordedinstr", columns, indexes, Meldanix.Data.DbSpace.PrimarySpace, typeof(rsrecordedinstr), "dranerel");
        }

        /// <summary>
        /// Initializes a new instance of the rsrecordedinstr class.
        /// </summary>
        public rsrecordedinstr()
        {
        }
    }
}
