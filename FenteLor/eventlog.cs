/*
 * Holds one row of the eventlog table. Each row has a numeric key, a message text of up to 200
 * characters, an event number, a date, a user, an action, a batch, two extra integers, an item and
 * a register number. The static TableDefinition from initTableDef makes eventlognum the sole
 * primary key and gives it a nonzero MaxNumKey, unlike every other column in these files. It also
 * defines two indexes. Columns builds typed handles from that definition. InitializeColumns maps
 * all eleven fields by reference in column order. SetMaxnumKey fills in a missing key from
 * KeyGenerator before the row is stored, so callers must run it with the target data source name
 * when eventlognum is still zero.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    ///<Summary>eventlog</Summary>
    [Serializable()]
    public sealed class eventlog : DataObject
    {
        private long _eventlognum;
        /// <summary>
        /// messagetext and eventdate start at the shared defaults from Common.Default. The integer
        /// fields start at 0, which for eventlognum means no key has been assigned yet.
        /// </summary>
        private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _eventnum;
        private DateTime _eventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        private long _actionnum;
        private long _batchnum;
        private long _extrainfo1;
        private long _extrainfo2;
        private long _itemnum;
        private long _registernum;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Zero marks this key as unassigned. SetMaxnumKey replaces only zero, so any nonzero value
        /// set here, for example 5, is kept as the key.
        /// </summary>
        public long eventlognum
        {
            get { return _eventlognum; }
            set
            {
                this.setFieldIfDifferent(ref this._eventlognum, value, "eventlognum");
            }
        }

        public string messagetext
        {
            get { return _messagetext; }
            set
            {
                // The messagetext column holds 200 characters. This setter passes the value on
                // without checking its length.
                this.setFieldIfDifferent(ref this._messagetext, value, "messagetext");
            }
        }

        /// <summary>
        /// eventnum is the second column of the eventlog2 index.
        /// </summary>
        public long eventnum
        {
            get { return _eventnum; }
            set
            {
                this.setFieldIfDifferent(ref this._eventnum, value, "eventnum");
            }
        }

        public DateTime eventdate
        {
            get { return _eventdate; }
            set
            {
                // The eventdate column alone makes up the eventlog1 index, so date-range queries
                // on the log can use it.
                this.setFieldIfDifferent(ref this._eventdate, value, "eventdate");
            }
        }

        public long usernum
        {
            get { return _usernum; }
            set
            {
                this.setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }

        public long actionnum
        {
            get { return _actionnum; }
            set
            {
                // actionnum is the third and last column of the eventlog2 index.
                this.setFieldIfDifferent(ref this._actionnum, value, "actionnum");
            }
        }

        public long batchnum
        {
            get { return _batchnum; }
            set
            {
                // batchnum leads the eventlog2 index, so lookups that filter on batch first can
                // use it.
                this.setFieldIfDifferent(ref this._batchnum, value, "batchnum");
            }
        }

        /// <summary>
        /// extrainfo1 and extrainfo2 are plain integer columns. The class neither interprets nor
        /// checks their values.
        /// </summary>
        public long extrainfo1
        {
            get { return _extrainfo1; }
            set
            {
                this.setFieldIfDifferent(ref this._extrainfo1, value, "extrainfo1");
            }
        }

        public long extrainfo2
        {
            get { return _extrainfo2; }
            set
            {
                this.setFieldIfDifferent(ref this._extrainfo2, value, "extrainfo2");
            }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set
            {
                this.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
            }
        }

        public long registernum
        {
            get { return _registernum; }
            set
            {
                this.setFieldIfDifferent(ref this._registernum, value, "registernum");
            }
        }

        /// <summary>
        ///  Refers to the backing table for this DataObject.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The class name is used, which equals the "eventlog" literal in initTableDef
                    // only while both are unchanged.
                    _tableName = typeof(eventlog).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The eleven calls follow the column array order from cols[0] to cols[10]. Each
                // field is passed by reference so the mapper can load or read it.
                objectMapper.MapColumn(ref _eventlognum, Columns.EVENTLOGNUM);
                objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref _eventnum, Columns.EVENTNUM);
                objectMapper.MapColumn(ref _eventdate, Columns.EVENTDATE);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
            });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // The check makes the call idempotent. On a new object with eventlognum 0, the first
            // call stores the generated value, and a second call finds it nonzero and does
            // nothing. An object loaded with key 42 keeps 42.
            if (this.eventlognum == 0)
            {
                // The number comes from the legacy key generator for the given data source, not
                // from a database identity column, because IsIdentity is false.
                // This is assigned through the property, so the new key goes through the same
                // change tracking as any other set.
                this.eventlognum = KeyGenerator.GenerateLegacyKey(
                    dataSourceName,
                    LegacyKeys.EventLogNum);
            }
        }
        /// <summary>
        /// This flag denotes whether we shouldn't use the standard key generation algorithm available in the DataObject class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration{get{return false;}}
       internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cols = new ColumnDefinition[11];
            cols[0]=new ColumnDefinition("eventlognum",DataType.Integer);
            cols[0].Property="_eventlognum";
            cols[0].IsPrimary=true;
            cols[0].IsIdentity=false;
            // This is the only column in these files with a nonzero MaxNumKey, and it pairs with
            // the generator call in SetMaxnumKey.
            cols[0].MaxNumKey=84;
            // The third argument, 200, sets the character length of messagetext.
            cols[1]=new ColumnDefinition("messagetext",DataType.Char,200);
            cols[1].Property="_messagetext";
            cols[1].IsPrimary=false;
            cols[1].IsIdentity=false;
            cols[1].MaxNumKey=0;
            cols[2]=new ColumnDefinition("eventnum",DataType.Integer);
            cols[2].Property="_eventnum";
            cols[2].IsPrimary=false;
            cols[2].IsIdentity=false;
            cols[2].MaxNumKey=0;
            cols[3]=new ColumnDefinition("eventdate",DataType.DateTime);
            cols[3].Property="_eventdate";
            cols[3].IsPrimary=false;
            cols[3].IsIdentity=false;
            cols[3].MaxNumKey=0;
            cols[4]=new ColumnDefinition("usernum",DataType.Integer);
            cols[4].Property="_usernum";
            cols[4].IsPrimary=false;
            cols[4].IsIdentity=false;
            cols[4].MaxNumKey=0;
            cols[5]=new ColumnDefinition("actionnum",DataType.Integer);
            cols[5].Property="_actionnum";
            cols[5].IsPrimary=false;
            cols[5].IsIdentity=false;
            cols[5].MaxNumKey=0;
            cols[6]=new ColumnDefinition("batchnum",DataType.Integer);
            cols[6].Property="_batchnum";
            cols[6].IsPrimary=false;
            cols[6].IsIdentity=false;
            cols[6].MaxNumKey=0;
            cols[7]=new ColumnDefinition("extrainfo1",DataType.Integer);
            cols[7].Property="_extrainfo1";
            cols[7].IsPrimary=false;
            cols[7].IsIdentity=false;
            cols[7].MaxNumKey=0;
            cols[8]=new ColumnDefinition("extrainfo2",DataType.Integer);
            cols[8].Property="_extrainfo2";
            cols[8].IsPrimary=false;
            cols[8].IsIdentity=false;
            cols[8].MaxNumKey=0;
            cols[9]=new ColumnDefinition("itemnum",DataType.Integer);
            cols[9].Property="_itemnum";
            cols[9].IsPrimary=false;
            cols[9].IsIdentity=false;
            cols[9].MaxNumKey=0;
            cols[10]=new ColumnDefinition("registernum",DataType.Integer);
            cols[10].Property="_registernum";
            cols[10].IsPrimary=false;
            cols[10].IsIdentity=false;
            cols[10].MaxNumKey=0;
            // This array has two entries, and both are placed in DbSpace.Metadata like the table.
            IndexDefinition[] indexes =new IndexDefinition[2]; 
                        indexes[0]=new IndexDefinition("eventlog1",new ColumnDefinition[] {cols[3]},DbSpace.Metadata);
            // The index order is batchnum, eventnum, actionnum, taken from cols[6], cols[2] and
            // cols[5]. Reordering the column array would silently change which columns these
            // positions name.
            indexes[1]=new IndexDefinition("eventlog2",new ColumnDefinition[] {cols[6],cols[2],cols[5]},DbSpace.Metadata);
            // The definition is returned directly and assigned to _tableDef by the static
            // initializer.
            return new TableDefinition("eventlog",cols,indexes,DbSpace.Metadata,typeof(eventlog),"dranerel");
        }
        /// <summary>
        ///  Supplies database column names backing the properties of this object.
        /// </summary>
        public static class ColumnNames
        {
            public const string EVENTLOGNUM = "eventlognum";
            public const string MESSAGETEXT = "messagetext";
            public const string EVENTNUM = "eventnum";
            public const string EVENTDATE = "eventdate";
            public const string USERNUM = "usernum";
            public const string ACTIONNUM = "actionnum";
            public const string BATCHNUM = "batchnum";
            public const string EXTRAINFO1 = "extrainfo1";
            public const string EXTRAINFO2 = "extrainfo2";
            public const string ITEMNUM = "itemnum";
            public const string REGISTERNUM = "registernum";
        }

        /// <summary>
        ///  Provides DatabaseColumn objects for interacting with a Database.
        /// </summary>
        public static class Columns
        {

            public static readonly IntegerColumn EVENTLOGNUM = DatabaseColumn.Create<IntegerColumn>("eventlognum", _tableDef);
            public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
            public static readonly IntegerColumn EVENTNUM = DatabaseColumn.Create<IntegerColumn>("eventnum", _tableDef);
            public static readonly DateTimeColumn EVENTDATE = DatabaseColumn.Create<DateTimeColumn>("eventdate", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
            public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);

            /// <summary>
            /// The All set lists all eleven handles in the same order as the column array and the
            /// mapping.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { EVENTLOGNUM, MESSAGETEXT, EVENTNUM, EVENTDATE, USERNUM, ACTIONNUM, BATCHNUM, EXTRAINFO1, EXTRAINFO2, ITEMNUM, REGISTERNUM });
        }
    }
}
