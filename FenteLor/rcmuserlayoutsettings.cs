using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Record for a user's saved screen layout. It names the user, context, layout and worklist,
    /// and points through obblobnum to the stored data rows.
    /// </summary>
    [Serializable()]
    public sealed class rcmuserlayoutsettings
    : DataObject
    {
        
        #region Child Classes

        /// <summary>
        /// Contains the column objects for rcmuserlayoutsettings.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// Column for the "rcmuserlosetnum" field.
            /// </summary>
            public static readonly IntegerColumn RCMUSERLOSETNUM = DatabaseColumn.Create<IntegerColumn>("rcmuserlosetnum", _tableDef);
            /// <summary>
            /// Column for the "obblobnum" field.
            /// </summary>
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            /// <summary>
            /// Column for the "usernum" field.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// Column for the "contextname" field.
            /// </summary>
            public static readonly CharColumn CONTEXTNAME = DatabaseColumn.Create<CharColumn>("contextname", _tableDef);
            /// <summary>
            /// Column for the "rcmlayoutname" field.
            /// </summary>
            public static readonly CharColumn RCMLAYOUTNAME = DatabaseColumn.Create<CharColumn>("rcmlayoutname", _tableDef);
            /// <summary>
            /// Column for the "flags" field.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Column for the "rcmlayoutnum" field.
            /// </summary>
            public static readonly IntegerColumn RCMLAYOUTNUM = DatabaseColumn.Create<IntegerColumn>("rcmlayoutnum", _tableDef);
            /// <summary>
            /// Column for the "rcmworklistnum" field.
            /// </summary>
            public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>("rcmworklistnum", _tableDef);
            /// <summary>
            /// Column for the "lastmodified" field.
            /// </summary>
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);

            /// <summary>
            /// Collection of all columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMUSERLOSETNUM, OBBLOBNUM, USERNUM, CONTEXTNAME, RCMLAYOUTNAME, FLAGS, RCMLAYOUTNUM, RCMWORKLISTNUM, LASTMODIFIED });
        }

        /// <summary>
        /// Contains the column names for rcmuserlayoutsettings.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name for the "rcmuserlosetnum" field.
            /// </summary>
            public const string RCMUSERLOSETNUM = "rcmuserlosetnum";
            /// <summary>
            /// Column name for the "obblobnum" field.
            /// </summary>
            public const string OBBLOBNUM = "obblobnum";
            /// <summary>
            /// Column name for the "usernum" field.
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// Column name for the "contextname" field.
            /// </summary>
            public const string CONTEXTNAME = "contextname";
            /// <summary>
            /// Column name for the "rcmlayoutname" field.
            /// </summary>
            public const string RCMLAYOUTNAME = "rcmlayoutname";
            /// <summary>
            /// Column name for the "flags" field.
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// Column name for the "rcmlayoutnum" field.
            /// </summary>
            public const string RCMLAYOUTNUM = "rcmlayoutnum";
            /// <summary>
            /// Column name for the "rcmworklistnum" field.
            /// </summary>
            public const string RCMWORKLISTNUM = "rcmworklistnum";
            /// <summary>
            /// Column name for the "lastmodified" field.
            /// </summary>
            public const string LASTMODIFIED = "lastmodified";
        }
        #endregion


        private long _rcmuserlosetnum;
        /// <summary>
        /// This holds the same kind of value as obblobnum in rcmuserlayoutdata, and links the
        /// settings to their stored data rows.
        /// </summary>
        private long _obblobnum;
        private long _usernum;
        private string _contextname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Context and layout names are CHAR(100) in the table definition.
        /// </summary>
        private string _rcmlayoutname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// flags is stored as a plain integer. Nothing in this class reads or sets its bits.
        /// </summary>
        private long _flags;
        private long _rcmlayoutnum;
        private long _rcmworklistnum;
        /// <summary>
        /// lastmodified is not updated here. It starts at the shared default date until a caller
        /// sets it.
        /// </summary>
        private DateTime _lastmodified = Default.ONBASE_DEFAULT_DATETIME;

        private static string _tableName;
		
        /// <summary>
        /// Returns the Table Definition for this data object type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Get or set the rcmuserlosetnum field. Primary Key.
        /// </summary>
        public long rcmuserlosetnum
        {
            get { return _rcmuserlosetnum; }
            set { this.setFieldIfDifferent(ref _rcmuserlosetnum, value, "rcmuserlosetnum"); }
        }
        /// <summary>
        /// Get or set the obblobnum field.
        /// </summary>
        public long obblobnum
        {
            get { return _obblobnum; }
            set { this.setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
        }
        /// <summary>
        /// Get or set the usernum field.
        /// </summary>
        public long usernum
        {
            get { return _usernum; }
            set { this.setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        /// <summary>
        /// Get or set the contextname field.
        /// </summary>
        public string contextname
        {
            get { return _contextname; }
            set { this.setFieldIfDifferent(ref _contextname, value, "contextname"); }
        }
        /// <summary>
        /// Get or set the rcmlayoutname field.
        /// </summary>
        public string rcmlayoutname
        {
            get { return _rcmlayoutname; }
            set { this.setFieldIfDifferent(ref _rcmlayoutname, value, "rcmlayoutname"); }
        }
        /// <summary>
        /// Get or set the flags field.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        /// <summary>
        /// Get or set the rcmlayoutnum field.
        /// </summary>
        public long rcmlayoutnum
        {
            get { return _rcmlayoutnum; }
            set { this.setFieldIfDifferent(ref _rcmlayoutnum, value, "rcmlayoutnum"); }
        }
        /// <summary>
        /// Get or set the rcmworklistnum field.
        /// </summary>
        public long rcmworklistnum
        {
            get { return _rcmworklistnum; }
            set { this.setFieldIfDifferent(ref _rcmworklistnum, value, "rcmworklistnum"); }
        }
        /// <summary>
        /// Get or set the lastmodified field.
        /// </summary>
        public DateTime lastmodified
        {
            get { return _lastmodified; }
            set { this.setFieldIfDifferent(ref _lastmodified, value, "lastmodified"); }
        }

        /// <summary>
        /// Returns the table name for this object.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName is null)
                {
                    _tableName = typeof(rcmuserlayoutsettings).Name;
                }
                return _tableName;
            }
        }
		
        /// <summary>
        /// Populates the builder with the columns for this data object type.
        /// </summary>
        /// <param name="builder">The database column builder</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
            // Each private field is mapped by ref, so the mapper writes loaded values straight
            // into the fields.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _rcmuserlosetnum, Columns.RCMUSERLOSETNUM);
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _contextname, Columns.CONTEXTNAME);
                objectMapper.MapColumn(ref _rcmlayoutname, Columns.RCMLAYOUTNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _rcmlayoutnum, Columns.RCMLAYOUTNUM);
                objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM);
                objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
            });
		}

        /// <summary>
        /// Initializes the native DataType UpperMaxNum key.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new key is drawn only when the key is zero, so a loaded record or one with a key
            // set by the caller keeps its key.
            if (this.rcmuserlosetnum == default(long))
            {
                // This uses the user-layout-settings counter, not the one for payment links. Each
                // table draws keys from its own counter.
                this.rcmuserlosetnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementUserLayoutSettingsNum);
            }
        }

        /// <summary>
        /// Indicates whether this type uses non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        #region InitTableDef

        /// <summary>
        /// Shared static definition. Column objects in Columns depend on it being built first.
        /// </summary>
        [NonSerialized]	// prevents the static _tableDef from being cloned
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        //Initialize the table definition
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[9];
            columns[0] = new Meldanix.Data.ColumnDefinition("rcmuserlosetnum", Meldanix.Data.DataType.INTEGER);
            columns[0].Property = "_rcmuserlosetnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // This MaxNumKey value links the key column to its legacy counter, and must match the
            // key used in SetMaxnumKey.
            columns[0].MaxNumKey = 1266;
            columns[1] = new Meldanix.Data.ColumnDefinition("obblobnum", Meldanix.Data.DataType.INTEGER);
            columns[1].Property = "_obblobnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER);
            columns[2].Property = "_usernum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // 100 is the width in characters for both name columns.
            columns[3] = new Meldanix.Data.ColumnDefinition("contextname", Meldanix.Data.DataType.CHAR, 100);
            columns[3].Property = "_contextname";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("rcmlayoutname", Meldanix.Data.DataType.CHAR, 100);
            columns[4].Property = "_rcmlayoutname";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            columns[5].Property = "_flags";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new Meldanix.Data.ColumnDefinition("rcmlayoutnum", Meldanix.Data.DataType.INTEGER);
            columns[6].Property = "_rcmlayoutnum";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new Meldanix.Data.ColumnDefinition("rcmworklistnum", Meldanix.Data.DataType.INTEGER);
            columns[7].Property = "_rcmworklistnum";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new Meldanix.Data.ColumnDefinition("lastmodified", Meldanix.Data.DataType.DATETIME);
            columns[8].Property = "_lastmodified";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            // Only the primary key is indexed and unique. Lookups by user, context or layout have
            // no index.
            indexes[0] = new Meldanix.Data.IndexDefinition("rcmuserlayoutsettings1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.TRANSIENT);
            indexes[0].IsUnique = true;

            // Unlike rcmtwpaymentxhost, this table and its index both go in the TRANSIENT space.
            return new Meldanix.Data.TableDefinition(TableName, columns, indexes, Meldanix.Data.DbSpace.TRANSIENT, typeof(rcmuserlayoutsettings), "dranerel");
        }

        #endregion
    }

} 
