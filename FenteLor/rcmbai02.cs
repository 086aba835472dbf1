using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
/// <summary>
/// Provides functionality to create, read, update, and delete <see cref="rcmbai02">rcmbai02</see> instances from a data source.
/// </summary>
[Serializable]
public sealed class rcmbai02 : DataObject
{
#pragma warning disable 169
    /// <summary>
    /// Built once per type by initTableDef; every Columns field and GetTableDefinition read this
    /// instance, so it must be set before the nested Columns class is first touched.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
#pragma warning restore 169

    /// <summary>
    /// Provides access to the <see cref="DatabaseColumn">DatabaseColumn</see> instances for <see cref="rcmbai02">rcmbai02</see>.
    /// </summary>
    public static class Columns
    {
        /// <summary>
        /// Provides access to the rcmbai02num column in a strongly typed fashion.
        /// </summary>
        public static readonly IntegerColumn RCMBAI02NUM =
            DatabaseColumn.Create<IntegerColumn>("rcmbai02num", _tableDef);
        /// <summary>
        /// Provides access to the rcmbai01num column in a strongly typed fashion.
        /// </summary>
        public static readonly IntegerColumn RCMBAI01NUM =
            DatabaseColumn.Create<IntegerColumn>("rcmbai01num", _tableDef);
        /// <summary>
        /// Provides access to the bairecordcode column in a strongly typed fashion.
        /// </summary>
        public static readonly IntegerColumn BAIRECORDCODE =
            DatabaseColumn.Create<IntegerColumn>("bairecordcode", _tableDef);
        /// <summary>
        /// Provides access to the baiultrecid column in a strongly typed fashion.
        /// </summary>
        public static readonly CharColumn BAIULTRECID =
            DatabaseColumn.Create<CharColumn>("baiultrecid", _tableDef);
        /// <summary>
        /// Provides access to the baiorigid column in a strongly typed fashion.
        /// </summary>
        public static readonly CharColumn BAIORIGID =
            DatabaseColumn.Create<CharColumn>("baiorigid", _tableDef);
        /// <summary>
        /// Provides access to the baigrpstatus column in a strongly typed fashion.
        /// </summary>
        public static readonly IntegerColumn BAIGRPSTATUS =
            DatabaseColumn.Create<IntegerColumn>("baigrpstatus", _tableDef);
        /// <summary>
        /// Provides access to the baiasofdate column in a strongly typed fashion.
        /// </summary>
        public static readonly DateTimeColumn BAIASOFDATE =
            DatabaseColumn.Create<DateTimeColumn>("baiasofdate", _tableDef);
        /// <summary>
        /// Provides access to the baiasoftime column in a strongly typed fashion.
        /// </summary>
        public static readonly IntegerColumn BAIASOFTIME =
            DatabaseColumn.Create<IntegerColumn>("baiasoftime", _tableDef);
        /// <summary>
        /// Provides access to the baicurrencycode column in a strongly typed fashion.
        /// </summary>
        public static readonly CharColumn BAICURRENCYCODE =
            DatabaseColumn.Create<CharColumn>("baicurrencycode", _tableDef);
        /// <summary>
        /// Provides access to the baiasofdatemod column in a strongly typed fashion.
        /// </summary>
        public static readonly IntegerColumn BAIASOFDATEMOD =
            DatabaseColumn.Create<IntegerColumn>("baiasofdatemod", _tableDef);
        /// <summary>
        /// Provides access to the bairawtxt column in a strongly typed fashion.
        /// </summary>
        public static readonly CharColumn BAIRAWTXT =
            DatabaseColumn.Create<CharColumn>("bairawtxt", _tableDef);

        /// <summary>
        /// Provides access to all of the <see cref="DatabaseColumn">DatabaseColumns</see> which make up <see cref="rcmbai02">rcmbai02</see>.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(
            RCMBAI02NUM,
            RCMBAI01NUM,
            BAIRECORDCODE,
            BAIULTRECID,
            BAIORIGID,
            BAIGRPSTATUS,
            BAIASOFDATE,
            BAIASOFTIME,
            BAICURRENCYCODE,
            BAIASOFDATEMOD,
            BAIRAWTXT
            );
        }

        /// <summary>
        /// Provides access to the <see cref="DatabaseColumn">DatabaseColumn</see> names for <see cref="rcmbai02">rcmbai02</see>.
        /// </summary>
        public static class ColumnNames
        {
        /// <summary>
        /// Represents the rcmbai02num database column name.
        /// </summary>
        public const string RCMBAI02NUM = "rcmbai02num";
        /// <summary>
        /// Represents the rcmbai01num database column name.
        /// </summary>
        public const string RCMBAI01NUM = "rcmbai01num";
        /// <summary>
        /// Represents the bairecordcode database column name.
        /// </summary>
        public const string BAIRECORDCODE = "bairecordcode";
        /// <summary>
        /// Represents the baiultrecid database column name.
        /// </summary>
        public const string BAIULTRECID = "baiultrecid";
        /// <summary>
        /// Represents the baiorigid database column name.
        /// </summary>
        public const string BAIORIGID = "baiorigid";
        /// <summary>
        /// Represents the baigrpstatus database column name.
        /// </summary>
        public const string BAIGRPSTATUS = "baigrpstatus";
        /// <summary>
        /// Represents the baiasofdate database column name.
        /// </summary>
        public const string BAIASOFDATE = "baiasofdate";
        /// <summary>
        /// Represents the baiasoftime database column name.
        /// </summary>
        public const string BAIASOFTIME = "baiasoftime";
        /// <summary>
        /// Represents the baicurrencycode database column name.
        /// </summary>
        public const string BAICURRENCYCODE = "baicurrencycode";
        /// <summary>
        /// Represents the baiasofdatemod database column name.
        /// </summary>
        public const string BAIASOFDATEMOD = "baiasofdatemod";
        /// <summary>
        /// Represents the bairawtxt database column name.
        /// </summary>
        public const string BAIRAWTXT = "bairawtxt";
        }

        /// <summary>
        /// Cached table name; null means not yet resolved.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Provides access to the table name for <see cref="rcmbai02">rcmbai02</see>.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Concurrent first reads both compute the same string, so the race only repeats
                // the work.
                if( _tableName == null )
                {
                  // Derived from the class name; renaming the class changes the mapped table.
                  _tableName = typeof( rcmbai02 ).Name;
                }
                return _tableName;
            }
        }

        /// <inheritdoc/>
        protected internal override TableDefinition GetTableDefinition()
        {
            // All instances share the one static definition.
            return _tableDef;
        }

        #region Properties

        /// <summary>
        /// Primary key; 0 means no key assigned yet, which SetMaxnumKey checks.
        /// </summary>
        private long _rcmbai02num;
        /// <summary>
        /// Gets or sets the value of the rcmbai02num column, which corresponds to the dranerel.<see cref="rcmbai02">rcmbai02</see>.rcmbai02num property.
        /// </summary>
        public long rcmbai02num
        {
            get { return _rcmbai02num; }
            // The string passed here must match the column name exactly.
            set { setFieldIfDifferent( ref _rcmbai02num, value, "rcmbai02num" ); }
        }

        /// <summary>
        /// Holds the rcmbai01 key of the parent record; it is indexed by rcmbai022 but no
        /// constraint is declared here, so a matching parent row is not enforced.
        /// </summary>
        private long _rcmbai01num;
        /// <summary>
        /// Gets or sets the value of the rcmbai01num column, which corresponds to the dranerel.<see cref="rcmbai02">rcmbai02</see>.rcmbai01num property.
        /// </summary>
        public long rcmbai01num
        {
            get { return _rcmbai01num; }
            set { setFieldIfDifferent( ref _rcmbai01num, value, "rcmbai01num" ); }
        }

        private long _bairecordcode;
        /// <summary>
        /// Gets or sets the value of the bairecordcode column, which corresponds to the dranerel.<see cref="rcmbai02">rcmbai02</see>.bairecordcode property.
        /// </summary>
        public long bairecordcode
        {
            get { return _bairecordcode; }
            set { setFieldIfDifferent( ref _bairecordcode, value, "bairecordcode" ); }
        }

        /// <summary>
        /// Starts at the shared default string rather than null.
        /// </summary>
        private string _baiultrecid = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets or sets the value of the baiultrecid column, which corresponds to the dranerel.<see cref="rcmbai02">rcmbai02</see>.baiultrecid property.
        /// </summary>
        public string baiultrecid
        {
            get { return _baiultrecid; }
            set { setFieldIfDifferent( ref _baiultrecid, value, "baiultrecid" ); }
        }

        private string _baiorigid = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets or sets the value of the baiorigid column, which corresponds to the dranerel.<see cref="rcmbai02">rcmbai02</see>.baiorigid property.
        /// </summary>
        public string baiorigid
        {
            get { return _baiorigid; }
            set { setFieldIfDifferent( ref _baiorigid, value, "baiorigid" ); }
        }

        private long _baigrpstatus;
        /// <summary>
        /// Gets or sets the value of the baigrpstatus column, which corresponds to the dranerel.<see cref="rcmbai02">rcmbai02</see>.baigrpstatus property.
        /// </summary>
        public long baigrpstatus
        {
            get { return _baigrpstatus; }
            set { setFieldIfDifferent( ref _baigrpstatus, value, "baigrpstatus" ); }
        }

        /// <summary>
        /// Starts at the shared default date; "unset" checks should compare against that default.
        /// </summary>
        private DateTime _baiasofdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Gets or sets the value of the baiasofdate column, which corresponds to the dranerel.<see cref="rcmbai02">rcmbai02</see>.baiasofdate property.
        /// </summary>
        public System.DateTime baiasofdate
        {
            get { return _baiasofdate; }
            set { setFieldIfDifferent( ref _baiasofdate, value, "baiasofdate" ); }
        }

        /// <summary>
        /// The time is kept as an integer apart from the date, so both are needed for a full
        /// timestamp.
        /// </summary>
        private long _baiasoftime;
        /// <summary>
        /// Gets or sets the value of the baiasoftime column, which corresponds to the dranerel.<see cref="rcmbai02">rcmbai02</see>.baiasoftime property.
        /// </summary>
        public long baiasoftime
        {
            get { return _baiasoftime; }
            set { setFieldIfDifferent( ref _baiasoftime, value, "baiasoftime" ); }
        }

        /// <summary>
        /// Limited to 10 characters by its column definition.
        /// </summary>
        private string _baicurrencycode = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets or sets the value of the baicurrencycode column, which corresponds to the dranerel.<see cref="rcmbai02">rcmbai02</see>.baicurrencycode property.
        /// </summary>
        public string baicurrencycode
        {
            get { return _baicurrencycode; }
            set { setFieldIfDifferent( ref _baicurrencycode, value, "baicurrencycode" ); }
        }

        private long _baiasofdatemod;
        /// <summary>
        /// Gets or sets the value of the baiasofdatemod column, which corresponds to the dranerel.<see cref="rcmbai02">rcmbai02</see>.baiasofdatemod property.
        /// </summary>
        public long baiasofdatemod
        {
            get { return _baiasofdatemod; }
            set { setFieldIfDifferent( ref _baiasofdatemod, value, "baiasofdatemod" ); }
        }

        /// <summary>
        /// Raw text of the source record, capped at 255 characters.
        /// </summary>
        private string _bairawtxt = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets or sets the value of the bairawtxt column, which corresponds to the dranerel.<see cref="rcmbai02">rcmbai02</see>.bairawtxt property.
        /// </summary>
        public string bairawtxt
        {
            get { return _bairawtxt; }
            set { setFieldIfDifferent( ref _bairawtxt, value, "bairawtxt" ); }
        }

        #endregion

        /// <summary>
        /// Initializes the database column mapping information.
        /// </summary>
        /// <param name="builder">The <see cref="DatabaseColumnBuilder">DatabaseColumnBuilder</see> used to define the column map.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is bound by reference to its column; a new column must be added to
            // Columns, Columns.All, ColumnNames, the property, this map and initTableDef together.
            builder.SetMapAction(
            objectMapper =>
            {
                // Maps backing fields directly, so loading rows does not go through
                // setFieldIfDifferent.
                objectMapper.MapColumn(ref _rcmbai02num, Columns.RCMBAI02NUM);
                objectMapper.MapColumn(ref _rcmbai01num, Columns.RCMBAI01NUM);
                objectMapper.MapColumn(ref _bairecordcode, Columns.BAIRECORDCODE);
                objectMapper.MapColumn(ref _baiultrecid, Columns.BAIULTRECID);
                objectMapper.MapColumn(ref _baiorigid, Columns.BAIORIGID);
                objectMapper.MapColumn(ref _baigrpstatus, Columns.BAIGRPSTATUS);
                objectMapper.MapColumn(ref _baiasofdate, Columns.BAIASOFDATE);
                objectMapper.MapColumn(ref _baiasoftime, Columns.BAIASOFTIME);
                objectMapper.MapColumn(ref _baicurrencycode, Columns.BAICURRENCYCODE);
                objectMapper.MapColumn(ref _baiasofdatemod, Columns.BAIASOFDATEMOD);
                objectMapper.MapColumn(ref _bairawtxt, Columns.BAIRAWTXT);
            }
            );
        }

        /// <summary>
        /// Assigns a rcmbai02 number key from the MaxNum table if the rcmbai02num is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A nonzero key is kept, so repeated calls never draw a second key.
            if (rcmbai02num != 0)
               return;
            // Uses a separate legacy counter from rcmbai01, so keys of the two tables are numbered
            // independently.
            // Set through the property so the new key is tracked as a change.
            rcmbai02num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementBankAdministrationInstitute2Num);
        }

        /// <summary>
        /// Gets whether to use non standard key generation for this table.
        /// </summary>
        public override System.Boolean UseNonStandardKeyGeneration { get; } = false;

        #region Internal members
        /// <summary>
        /// Names, types and sizes here must agree with the fields and Columns; Property names the
        /// backing field.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The only column with a nonzero MaxNumKey; not an identity column, so the key comes
            // from SetMaxnumKey.
            ColumnDefinition rcmbai02num = new ColumnDefinition( "rcmbai02num", DataType.Integer)
            {
                Property = "_rcmbai02num",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 1067,
            };
            // A plain integer column with no key counter; its value must be copied from the parent
            // record.
            ColumnDefinition rcmbai01num = new ColumnDefinition( "rcmbai01num", DataType.Integer)
            {
                Property = "_rcmbai01num",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition bairecordcode = new ColumnDefinition( "bairecordcode", DataType.Integer)
            {
                Property = "_bairecordcode",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // Limited to 20 characters.
            ColumnDefinition baiultrecid = new ColumnDefinition( "baiultrecid", DataType.Char, 20)
            {
                Property = "_baiultrecid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // Limited to 20 characters.
            ColumnDefinition baiorigid = new ColumnDefinition( "baiorigid", DataType.Char, 20)
            {
                Property = "_baiorigid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition baigrpstatus = new ColumnDefinition( "baigrpstatus", DataType.Integer)
            {
                Property = "_baigrpstatus",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition baiasofdate = new ColumnDefinition( "baiasofdate", DataType.DateTime)
            {
                Property = "_baiasofdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition baiasoftime = new ColumnDefinition( "baiasoftime", DataType.Integer)
            {
                Property = "_baiasoftime",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // Limited to 10 characters.
            ColumnDefinition baicurrencycode = new ColumnDefinition( "baicurrencycode", DataType.Char, 10)
            {
                Property = "_baicurrencycode",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition baiasofdatemod = new ColumnDefinition( "baiasofdatemod", DataType.Integer)
            {
                Property = "_baiasofdatemod",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };            
            // Raw record text is capped at 255 characters.
            ColumnDefinition bairawtxt = new ColumnDefinition( "bairawtxt", DataType.Char, 255)
            {
                Property = "_bairawtxt",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            IndexDefinition[] indexes = new IndexDefinition[2];

            // Enforces one row per rcmbai02num in the database.
            indexes[0] = new IndexDefinition("rcmbai021", new ColumnDefinition[] { rcmbai02num }, DbSpace.Index)
            {
                IsUnique = true,
            };

            // Not unique, so one rcmbai01num can have many rows here; this index serves lookups of
            // all rows for a parent.
            indexes[1] = new IndexDefinition("rcmbai022", new ColumnDefinition[] { rcmbai01num }, DbSpace.Index);

            // The column order matches Columns.All; the table lives in the dranerel schema.
            TableDefinition result = new TableDefinition("rcmbai02",
            new ColumnDefinition[]
            {
                rcmbai02num,
                rcmbai01num,
                bairecordcode,
                baiultrecid,
                baiorigid,
                baigrpstatus,
                baiasofdate,
                baiasoftime,
                baicurrencycode,
                baiasofdatemod,
                bairawtxt,
            }, indexes, DbSpace.Table, typeof( rcmbai02 ), "dranerel" );

            return result;
        }

        #endregion
    }
}
