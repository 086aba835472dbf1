/*
 * Holds one row of the eulaevents table as a serializable DataObject. Each row records an action
 * code, an event date, an application version string, a major version number and a user name. The
 * static TableDefinition from initTableDef declares five columns and marks none as primary, so
 * nothing here identifies a single row by key. It also defines one index on appversion followed by
 * action. Columns builds typed handles from that definition. InitializeColumns maps the fields to
 * them by reference, and setters pass changes to setFieldIfDifferent.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    ///<Summary>eulaevents</Summary>
    [Serializable()]
    public sealed class eulaevents : DataObject
    {
        private long _action;
        /// <summary>
        /// The date and string fields start at shared defaults from Common.Default, not at
        /// DateTime.MinValue or null. A new object therefore carries those defaults until set.
        /// </summary>
        private DateTime _eventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _appversion = Common.Default.ONBASE_DEFAULT_STRING;
        private long _majorversion;
        private string _username = Common.Default.ONBASE_DEFAULT_STRING;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// This is the second column of the only index, after appversion.
        /// </summary>
        public long action
        {
            get { return _action; }
            set
            {
                this.setFieldIfDifferent(ref this._action, value, "action");
            }
        }

        public DateTime eventdate
        {
            get { return _eventdate; }
            set
            {
                this.setFieldIfDifferent(ref this._eventdate, value, "eventdate");
            }
        }

        /// <summary>
        /// The appversion column is 20 characters long, but this setter does not check that length.
        /// </summary>
        public string appversion
        {
            get { return _appversion; }
            set
            {
                this.setFieldIfDifferent(ref this._appversion, value, "appversion");
            }
        }

        public long majorversion
        {
            get { return _majorversion; }
            set
            {
                this.setFieldIfDifferent(ref this._majorversion, value, "majorversion");
            }
        }

        /// <summary>
        /// The username column is 75 characters long, and the setter does not check it.
        /// </summary>
        public string username
        {
            get { return _username; }
            set
            {
                this.setFieldIfDifferent(ref this._username, value, "username");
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
                    // The class name is used, which equals the table literal only while both stay
                    // unchanged.
                    _tableName = typeof(eulaevents).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The order matches the column array, so cols[0] through cols[4] line up with
                // these five calls.
                objectMapper.MapColumn(ref _action, Columns.ACTION);
                objectMapper.MapColumn(ref _eventdate, Columns.EVENTDATE);
                objectMapper.MapColumn(ref _appversion, Columns.APPVERSION);
                objectMapper.MapColumn(ref _majorversion, Columns.MAJORVERSION);
                objectMapper.MapColumn(ref _username, Columns.USERNAME);
            });
        }
        /// <summary>
        /// This is empty, and no column is marked primary or identity, so no key value is
        /// generated.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// This flag denotes whether we shouldn't use the standard key generation algorithm available in the DataObject class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration{get{return false;}}
       internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cols = new ColumnDefinition[5];
            cols[0]=new ColumnDefinition("action",DataType.Integer);
            cols[0].Property="_action";
            cols[0].IsPrimary=false;
            cols[0].IsIdentity=false;
            cols[0].MaxNumKey=0;
            // DataType.DateTime maps to the DateTimeColumn handle used for EVENTDATE in Columns.
            cols[1]=new ColumnDefinition("eventdate",DataType.DateTime);
            cols[1].Property="_eventdate";
            cols[1].IsPrimary=false;
            cols[1].IsIdentity=false;
            cols[1].MaxNumKey=0;
            cols[2]=new ColumnDefinition("appversion",DataType.Char,20);
            cols[2].Property="_appversion";
            cols[2].IsPrimary=false;
            cols[2].IsIdentity=false;
            cols[2].MaxNumKey=0;
            cols[3]=new ColumnDefinition("majorversion",DataType.Integer);
            cols[3].Property="_majorversion";
            cols[3].IsPrimary=false;
            cols[3].IsIdentity=false;
            cols[3].MaxNumKey=0;
            cols[4]=new ColumnDefinition("username",DataType.Char,75);
            cols[4].Property="_username";
            cols[4].IsPrimary=false;
            cols[4].IsIdentity=false;
            cols[4].MaxNumKey=0;
            IndexDefinition[] indexes =new IndexDefinition[1]; 
                        // The index order is appversion first, then action. Lookups that filter on
                        // appversion benefit most, for example all events of one version grouped
                        // by action.
                        indexes[0]=new IndexDefinition("eulaevents1",new ColumnDefinition[] {cols[2],cols[0]},DbSpace.Metadata);
            // Unlike the sibling files, the definition is stored in a local before returning. The
            // result is the same object.
            TableDefinition tableDef=new TableDefinition("eulaevents",cols,indexes,DbSpace.Metadata,typeof(eulaevents),"dranerel");
            return tableDef;
        }
        /// <summary>
        ///  Supplies database column names backing the properties of this object.
        /// </summary>
        public static class ColumnNames
        {
            public const string ACTION = "action";
            public const string EVENTDATE = "eventdate";
            public const string APPVERSION = "appversion";
            public const string MAJORVERSION = "majorversion";
            public const string USERNAME = "username";
        }

        /// <summary>
        ///  Provides DatabaseColumn objects for interacting with a Database.
        /// </summary>
        public static class Columns
        {

            public static readonly IntegerColumn ACTION = DatabaseColumn.Create<IntegerColumn>("action", _tableDef);
            public static readonly DateTimeColumn EVENTDATE = DatabaseColumn.Create<DateTimeColumn>("eventdate", _tableDef);
            public static readonly CharColumn APPVERSION = DatabaseColumn.Create<CharColumn>("appversion", _tableDef);
            public static readonly IntegerColumn MAJORVERSION = DatabaseColumn.Create<IntegerColumn>("majorversion", _tableDef);
            public static readonly CharColumn USERNAME = DatabaseColumn.Create<CharColumn>("username", _tableDef);

            /// <summary>
            /// The All set holds all five handles in the order used by the definition.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ACTION, EVENTDATE, APPVERSION, MAJORVERSION, USERNAME });
        }
    }
}
