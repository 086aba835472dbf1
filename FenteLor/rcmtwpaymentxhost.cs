using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Record for one link between a payment and a host, with the dates it was matched and
    /// reconciled. Its key comes from a legacy counter in SetMaxnumKey.
    /// </summary>
    [Serializable()]
    public sealed class rcmtwpaymentxhost
    : DataObject
    {
        
        #region Child Classes

        /// <summary>
        /// Contains the column objects for rcmtwpaymentxhost.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// Column for the "rcmtwpmtxhostnum" field.
            /// </summary>
            public static readonly IntegerColumn RCMTWPMTXHOSTNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwpmtxhostnum", _tableDef);
            /// <summary>
            /// Column for the "rcmtwpaymentnum" field.
            /// </summary>
            public static readonly IntegerColumn RCMTWPAYMENTNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwpaymentnum", _tableDef);
            /// <summary>
            /// Column for the "rcmtwhostnum" field.
            /// </summary>
            public static readonly IntegerColumn RCMTWHOSTNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwhostnum", _tableDef);
            /// <summary>
            /// Column for the "matcheddate" field.
            /// </summary>
            public static readonly DateTimeColumn MATCHEDDATE = DatabaseColumn.Create<DateTimeColumn>("matcheddate", _tableDef);
            /// <summary>
            /// Column for the "reconcileddate" field.
            /// </summary>
            public static readonly DateTimeColumn RECONCILEDDATE = DatabaseColumn.Create<DateTimeColumn>("reconcileddate", _tableDef);

            /// <summary>
            /// Collection of all columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMTWPMTXHOSTNUM, RCMTWPAYMENTNUM, RCMTWHOSTNUM, MATCHEDDATE, RECONCILEDDATE });
        }

        /// <summary>
        /// Contains the column names for rcmtwpaymentxhost.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name for the "rcmtwpmtxhostnum" field.
            /// </summary>
            public const string RCMTWPMTXHOSTNUM = "rcmtwpmtxhostnum";
            /// <summary>
            /// Column name for the "rcmtwpaymentnum" field.
            /// </summary>
            public const string RCMTWPAYMENTNUM = "rcmtwpaymentnum";
            /// <summary>
            /// Column name for the "rcmtwhostnum" field.
            /// </summary>
            public const string RCMTWHOSTNUM = "rcmtwhostnum";
            /// <summary>
            /// Column name for the "matcheddate" field.
            /// </summary>
            public const string MATCHEDDATE = "matcheddate";
            /// <summary>
            /// Column name for the "reconcileddate" field.
            /// </summary>
            public const string RECONCILEDDATE = "reconcileddate";
        }
        #endregion


        private long _rcmtwpmtxhostnum;
        private long _rcmtwpaymentnum;
        private long _rcmtwhostnum;
        /// <summary>
        /// Dates start at the shared default rather than DateTime.MinValue, so an unset date looks
        /// the same as in every other record of this schema.
        /// </summary>
        private DateTime _matcheddate = Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _reconcileddate = Default.ONBASE_DEFAULT_DATETIME;

        private static string _tableName;
		
        /// <summary>
        /// Returns the Table Definition for this data object type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Get or set the rcmtwpmtxhostnum field. Primary Key.
        /// </summary>
        public long rcmtwpmtxhostnum
        {
            get { return _rcmtwpmtxhostnum; }
            // setFieldIfDifferent takes the field name as a string, so that string must match the
            // property name exactly.
            set { this.setFieldIfDifferent(ref _rcmtwpmtxhostnum, value, "rcmtwpmtxhostnum"); }
        }
        /// <summary>
        /// Get or set the rcmtwpaymentnum field.
        /// </summary>
        public long rcmtwpaymentnum
        {
            get { return _rcmtwpaymentnum; }
            set { this.setFieldIfDifferent(ref _rcmtwpaymentnum, value, "rcmtwpaymentnum"); }
        }
        /// <summary>
        /// Get or set the rcmtwhostnum field.
        /// </summary>
        public long rcmtwhostnum
        {
            get { return _rcmtwhostnum; }
            set { this.setFieldIfDifferent(ref _rcmtwhostnum, value, "rcmtwhostnum"); }
        }
        /// <summary>
        /// Get or set the matcheddate field.
        /// </summary>
        public DateTime matcheddate
        {
            get { return _matcheddate; }
            set { this.setFieldIfDifferent(ref _matcheddate, value, "matcheddate"); }
        }
        /// <summary>
        /// Get or set the reconcileddate field.
        /// </summary>
        public DateTime reconcileddate
        {
            get { return _reconcileddate; }
            set { this.setFieldIfDifferent(ref _reconcileddate, value, "reconcileddate"); }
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
                    // The table name is the class name, so renaming this class renames the table
                    // it maps to.
                    _tableName = typeof(rcmtwpaymentxhost).Name;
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
            // Each MapColumn call binds a field by ref to its column, so every field in the table
            // definition needs a line here with the matching column object.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _rcmtwpmtxhostnum, Columns.RCMTWPMTXHOSTNUM);
                objectMapper.MapColumn(ref _rcmtwpaymentnum, Columns.RCMTWPAYMENTNUM);
                objectMapper.MapColumn(ref _rcmtwhostnum, Columns.RCMTWHOSTNUM);
                objectMapper.MapColumn(ref _matcheddate, Columns.MATCHEDDATE);
                objectMapper.MapColumn(ref _reconcileddate, Columns.RECONCILEDDATE);
            });
		}

        /// <summary>
        /// Initializes the native DataType UpperMaxNum key.
        /// </summary>
        /// <param name="dataSourceName"></param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key is drawn only while the key is still zero, so calling this again on a record
            // that already has a key keeps that key.
            if (this.rcmtwpmtxhostnum == default(long))
            {
                // Each call takes a new value from the legacy counter for this table, so a key
                // drawn for a record that is never saved is not reused.
                this.rcmtwpmtxhostnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTWPaymentXHostNum);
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
        /// The static table definition is shared by every instance. The Columns class reads it
        /// during its own static setup, so it must be built before any column object is used.
        /// </summary>
        [NonSerialized]	// prevents the static _tableDef from being cloned
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        //Initialize the table definition
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Each column's Property string must name the private field that holds its value, or
            // the mapping will not find it.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[5];
            columns[0] = new Meldanix.Data.ColumnDefinition("rcmtwpmtxhostnum", Meldanix.Data.DataType.INTEGER);
            columns[0].Property = "_rcmtwpmtxhostnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // This MaxNumKey ties the primary key to its counter. It must stay in step with the
            // counter used in SetMaxnumKey.
            columns[0].MaxNumKey = 1041;
            columns[1] = new Meldanix.Data.ColumnDefinition("rcmtwpaymentnum", Meldanix.Data.DataType.INTEGER);
            columns[1].Property = "_rcmtwpaymentnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("rcmtwhostnum", Meldanix.Data.DataType.INTEGER);
            columns[2].Property = "_rcmtwhostnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("matcheddate", Meldanix.Data.DataType.DATETIME);
            columns[3].Property = "_matcheddate";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("reconcileddate", Meldanix.Data.DataType.DATETIME);
            columns[4].Property = "_reconcileddate";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            // Only the key index is unique. Payment, host and reconciled date each get a plain
            // index so rows can be looked up by them, and the matched date has none.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[4];
            indexes[0] = new Meldanix.Data.IndexDefinition("rcmtwpaymentxhost1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.INDEX);
            indexes[0].IsUnique = true;
            indexes[1] = new Meldanix.Data.IndexDefinition("rcmtwpaymentxhost2", new Meldanix.Data.ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.INDEX);
            indexes[2] = new Meldanix.Data.IndexDefinition("rcmtwpaymentxhost3", new Meldanix.Data.ColumnDefinition[] { columns[2] }, Meldanix.Data.DbSpace.INDEX);
            indexes[3] = new Meldanix.Data.IndexDefinition("rcmtwpaymentxhost4", new Meldanix.Data.ColumnDefinition[] { columns[4] }, Meldanix.Data.DbSpace.INDEX);

            // Core tables such as this one go in the INDEX space, unlike the TRANSIENT tables that
            // follow.
            return new Meldanix.Data.TableDefinition(TableName, columns, indexes, Meldanix.Data.DbSpace.INDEX, typeof(rcmtwpaymentxhost), "dranerel");
        }

        #endregion
    }

} 
