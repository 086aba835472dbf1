using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
/// <summary>
/// Provides functionality to create, read, update, and delete <see cref="rcmbai01">rcmbai01</see> instances from a data source.
/// </summary>
[Serializable]
public sealed class rcmbai01 : DataObject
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
    /// Provides access to the <see cref="DatabaseColumn">DatabaseColumn</see> instances for <see cref="rcmbai01">rcmbai01</see>.
    /// </summary>
    public static class Columns
    {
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
        /// Provides access to the baisenderid column in a strongly typed fashion.
        /// </summary>
        public static readonly CharColumn BAISENDERID =
            DatabaseColumn.Create<CharColumn>("baisenderid", _tableDef);
        /// <summary>
        /// Provides access to the bairecid column in a strongly typed fashion.
        /// </summary>
        public static readonly CharColumn BAIRECID =
            DatabaseColumn.Create<CharColumn>("bairecid", _tableDef);
        /// <summary>
        /// Provides access to the baifilecreationdate column in a strongly typed fashion.
        /// </summary>
        public static readonly DateTimeColumn BAIFILECREATIONDATE =
            DatabaseColumn.Create<DateTimeColumn>("baifilecreationdate", _tableDef);
        /// <summary>
        /// Provides access to the baifilecreationtime column in a strongly typed fashion.
        /// </summary>
        public static readonly IntegerColumn BAIFILECREATIONTIME =
            DatabaseColumn.Create<IntegerColumn>("baifilecreationtime", _tableDef);
        /// <summary>
        /// Provides access to the baifileidnumber column in a strongly typed fashion.
        /// </summary>
        public static readonly CharColumn BAIFILEIDNUMBER =
            DatabaseColumn.Create<CharColumn>("baifileidnumber", _tableDef);
        /// <summary>
        /// Provides access to the bairecordlength column in a strongly typed fashion.
        /// </summary>
        public static readonly IntegerColumn BAIRECORDLENGTH =
            DatabaseColumn.Create<IntegerColumn>("bairecordlength", _tableDef);
        /// <summary>
        /// Provides access to the baiblocksize column in a strongly typed fashion.
        /// </summary>
        public static readonly IntegerColumn BAIBLOCKSIZE =
            DatabaseColumn.Create<IntegerColumn>("baiblocksize", _tableDef);
        /// <summary>
        /// Provides access to the baiversionnum column in a strongly typed fashion.
        /// </summary>
        public static readonly IntegerColumn BAIVERSIONNUM =
            DatabaseColumn.Create<IntegerColumn>("baiversionnum", _tableDef);
        /// <summary>
        /// Provides access to the bairawtxt column in a strongly typed fashion.
        /// </summary>
        public static readonly CharColumn BAIRAWTXT =
            DatabaseColumn.Create<CharColumn>("bairawtxt", _tableDef);
        /// <summary>
        /// Provides access to the originalbatchnum column in a strongly typed fashion.
        /// </summary>
        public static readonly IntegerColumn ORIGINALBATCHNUM =
            DatabaseColumn.Create<IntegerColumn>("originalbatchnum", _tableDef);

        /// <summary>
        /// Provides access to all of the <see cref="DatabaseColumn">DatabaseColumns</see> which make up <see cref="rcmbai01">rcmbai01</see>.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(
            RCMBAI01NUM,
            BAIRECORDCODE,
            BAISENDERID,
            BAIRECID,
            BAIFILECREATIONDATE,
            BAIFILECREATIONTIME,
            BAIFILEIDNUMBER,
            BAIRECORDLENGTH,
            BAIBLOCKSIZE,
            BAIVERSIONNUM,
            BAIRAWTXT,
            ORIGINALBATCHNUM);
        }

        /// <summary>
        /// Provides access to the <see cref="DatabaseColumn">DatabaseColumn</see> names for <see cref="rcmbai01">rcmbai01</see>.
        /// </summary>
        public static class ColumnNames
        {
        /// <summary>
        /// Represents the rcmbai01num database column name.
        /// </summary>
        public const string RCMBAI01NUM = "rcmbai01num";
        /// <summary>
        /// Represents the bairecordcode database column name.
        /// </summary>
        public const string BAIRECORDCODE = "bairecordcode";
        /// <summary>
        /// Represents the baisenderid database column name.
        /// </summary>
        public const string BAISENDERID = "baisenderid";
        /// <summary>
        /// Represents the bairecid database column name.
        /// </summary>
        public const string BAIRECID = "bairecid";
        /// <summary>
        /// Represents the baifilecreationdate database column name.
        /// </summary>
        public const string BAIFILECREATIONDATE = "baifilecreationdate";
        /// <summary>
        /// Represents the baifilecreationtime database column name.
        /// </summary>
        public const string BAIFILECREATIONTIME = "baifilecreationtime";
        /// <summary>
        /// Represents the baifileidnumber database column name.
        /// </summary>
        public const string BAIFILEIDNUMBER = "baifileidnumber";
        /// <summary>
        /// Represents the bairecordlength database column name.
        /// </summary>
        public const string BAIRECORDLENGTH = "bairecordlength";
        /// <summary>
        /// Represents the baiblocksize database column name.
        /// </summary>
        public const string BAIBLOCKSIZE = "baiblocksize";
        /// <summary>
        /// Represents the baiversionnum database column name.
        /// </summary>
        public const string BAIVERSIONNUM = "baiversionnum";
        /// <summary>
        /// Represents the bairawtxt database column name.
        /// </summary>
        public const string BAIRAWTXT = "bairawtxt";
        /// <summary>
        /// Represents the originalbatchnum database column name.
        /// </summary>
        public const string ORIGINALBATCHNUM = "originalbatchnum";
        }

        /// <summary>
        /// Cached table name; null means not yet resolved.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Provides access to the table name for <see cref="rcmbai01">rcmbai01</see>.
        /// </summary>
        public static string TableName
        {
            get
            {
                // If two threads read this for the first time together, both compute the same
                // string, so the race only repeats the work.
                if( _tableName == null )
                {
                  // The table name comes from the class name, so renaming the class changes the
                  // table it maps to.
                  _tableName = typeof( rcmbai01 ).Name;
                }
                return _tableName;
            }
        }

        /// <inheritdoc/>
        protected internal override TableDefinition GetTableDefinition()
        {
            // All instances share the one static definition rather than building their own.
            return _tableDef;
        }

        #region Properties

        /// <summary>
        /// Primary key; 0 means no key assigned yet, which is what SetMaxnumKey checks.
        /// </summary>
        private long _rcmbai01num;
        /// <summary>
        /// Gets or sets the value of the rcmbai01num column, which corresponds to the dranerel.<see cref="rcmbai01">rcmbai01</see>.rcmbai01num property.
        /// </summary>
        public long rcmbai01num
        {
            get { return _rcmbai01num; }
            // The string passed here must match the column name exactly, since it identifies which
            // field changed.
            set { setFieldIfDifferent( ref _rcmbai01num, value, "rcmbai01num" ); }
        }

        private long _bairecordcode;
        /// <summary>
        /// Gets or sets the value of the bairecordcode column, which corresponds to the dranerel.<see cref="rcmbai01">rcmbai01</see>.bairecordcode property.
        /// </summary>
        public long bairecordcode
        {
            get { return _bairecordcode; }
            set { setFieldIfDifferent( ref _bairecordcode, value, "bairecordcode" ); }
        }

        /// <summary>
        /// Starts at the shared default string rather than null, so a new record has a value before
        /// any setter runs.
        /// </summary>
        private string _baisenderid = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets or sets the value of the baisenderid column, which corresponds to the dranerel.<see cref="rcmbai01">rcmbai01</see>.baisenderid property.
        /// </summary>
        public string baisenderid
        {
            get { return _baisenderid; }
            set { setFieldIfDifferent( ref _baisenderid, value, "baisenderid" ); }
        }

        private string _bairecid = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets or sets the value of the bairecid column, which corresponds to the dranerel.<see cref="rcmbai01">rcmbai01</see>.bairecid property.
        /// </summary>
        public string bairecid
        {
            get { return _bairecid; }
            set { setFieldIfDifferent( ref _bairecid, value, "bairecid" ); }
        }

        /// <summary>
        /// Starts at the shared default date rather than DateTime.MinValue; comparisons against
        /// "unset" should use that default.
        /// </summary>
        private DateTime _baifilecreationdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Gets or sets the value of the baifilecreationdate column, which corresponds to the dranerel.<see cref="rcmbai01">rcmbai01</see>.baifilecreationdate property.
        /// </summary>
        public System.DateTime baifilecreationdate
        {
            get { return _baifilecreationdate; }
            set { setFieldIfDifferent( ref _baifilecreationdate, value, "baifilecreationdate" ); }
        }

        /// <summary>
        /// The creation time is kept as an integer column apart from the creation date, so the two
        /// must be combined to get a full timestamp.
        /// </summary>
        private long _baifilecreationtime;
        /// <summary>
        /// Gets or sets the value of the baifilecreationtime column, which corresponds to the dranerel.<see cref="rcmbai01">rcmbai01</see>.baifilecreationtime property.
        /// </summary>
        public long baifilecreationtime
        {
            get { return _baifilecreationtime; }
            set { setFieldIfDifferent( ref _baifilecreationtime, value, "baifilecreationtime" ); }
        }

        private string _baifileidnumber = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets or sets the value of the baifileidnumber column, which corresponds to the dranerel.<see cref="rcmbai01">rcmbai01</see>.baifileidnumber property.
        /// </summary>
        public string baifileidnumber
        {
            get { return _baifileidnumber; }
            set { setFieldIfDifferent( ref _baifileidnumber, value, "baifileidnumber" ); }
        }

        private long _bairecordlength;
        /// <summary>
        /// Gets or sets the value of the bairecordlength column, which corresponds to the dranerel.<see cref="rcmbai01">rcmbai01</see>.bairecordlength property.
        /// </summary>
        public long bairecordlength
        {
            get { return _bairecordlength; }
            set { setFieldIfDifferent( ref _bairecordlength, value, "bairecordlength" ); }
        }

        private long _baiblocksize;
        /// <summary>
        /// Gets or sets the value of the baiblocksize column, which corresponds to the dranerel.<see cref="rcmbai01">rcmbai01</see>.baiblocksize property.
        /// </summary>
        public long baiblocksize
        {
            get { return _baiblocksize; }
            set { setFieldIfDifferent( ref _baiblocksize, value, "baiblocksize" ); }
        }

        private long _baiversionnum;
        /// <summary>
        /// Gets or sets the value of the baiversionnum column, which corresponds to the dranerel.<see cref="rcmbai01">rcmbai01</see>.baiversionnum property.
        /// </summary>
        public long baiversionnum
        {
            get { return _baiversionnum; }
            set { setFieldIfDifferent( ref _baiversionnum, value, "baiversionnum" ); }
        }

        /// <summary>
        /// Raw text of the source record, limited to 255 characters by its column definition.
        /// </summary>
        private string _bairawtxt = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets or sets the value of the bairawtxt column, which corresponds to the dranerel.<see cref="rcmbai01">rcmbai01</see>.bairawtxt property.
        /// </summary>
        public string bairawtxt
        {
            get { return _bairawtxt; }
            set { setFieldIfDifferent( ref _bairawtxt, value, "bairawtxt" ); }
        }

        /// <summary>
        /// Indexed by rcmbai012, so lookups by this batch number do not scan the table.
        /// </summary>
        private long _originalbatchnum;
        /// <summary>
        /// Gets or sets the value of the originalbatchnum column, which corresponds to the dranerel.<see cref="rcmbai01">rcmbai01</see>.originalbatchnum property.
        /// </summary>
        public long originalbatchnum
        {
            get { return _originalbatchnum; }
            set { setFieldIfDifferent( ref _originalbatchnum, value, "originalbatchnum" ); }
        }

        #endregion

        /// <summary>
        /// Initializes the database column mapping information.
        /// </summary>
        /// <param name="builder">The <see cref="DatabaseColumnBuilder">DatabaseColumnBuilder</see> used to define the column map.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is bound by reference to its column; adding a column means updating
            // Columns, Columns.All, ColumnNames, the property, this map and initTableDef together,
            // or the field will not load or save.
            builder.SetMapAction(
            objectMapper =>
            {
                // Maps the backing field, not the property, so loading rows does not go through
                // setFieldIfDifferent.
                objectMapper.MapColumn(ref _rcmbai01num, Columns.RCMBAI01NUM);
                objectMapper.MapColumn(ref _bairecordcode, Columns.BAIRECORDCODE);
                objectMapper.MapColumn(ref _baisenderid, Columns.BAISENDERID);
                objectMapper.MapColumn(ref _bairecid, Columns.BAIRECID);
                objectMapper.MapColumn(ref _baifilecreationdate, Columns.BAIFILECREATIONDATE);
                objectMapper.MapColumn(ref _baifilecreationtime, Columns.BAIFILECREATIONTIME);
                objectMapper.MapColumn(ref _baifileidnumber, Columns.BAIFILEIDNUMBER);
                objectMapper.MapColumn(ref _bairecordlength, Columns.BAIRECORDLENGTH);
                objectMapper.MapColumn(ref _baiblocksize, Columns.BAIBLOCKSIZE);
                objectMapper.MapColumn(ref _baiversionnum, Columns.BAIVERSIONNUM);
                objectMapper.MapColumn(ref _bairawtxt, Columns.BAIRAWTXT);
                objectMapper.MapColumn(ref _originalbatchnum, Columns.ORIGINALBATCHNUM);
            }
            );
        }

        /// <summary>
        /// Assigns a rcmbai01 number key from the MaxNum table if the rcmbai01num is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A nonzero key is kept as is, so calling this again on a saved or already keyed
            // record never draws a second key.
            if (rcmbai01num != 0)
               return;
            // Draws the next number from the legacy key counter for this table in the named data
            // source.
            // Set through the property so the new key is tracked as a change.
            rcmbai01num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementBankAdministrationInstitute1Num);
        }

        /// <summary>
        /// Gets whether to use non standard key generation for this table.
        /// </summary>
        public override System.Boolean UseNonStandardKeyGeneration { get; } = false;

        #region Internal members

        /// <summary>
        /// Column names, types, sizes and Property names here must agree with the fields and the
        /// Columns class; Property names the backing field, not the public property.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The only column with a nonzero MaxNumKey; it is the primary key and is not an
            // identity column, so its value comes from SetMaxnumKey rather than the database.
            ColumnDefinition rcmbai01num = new ColumnDefinition( "rcmbai01num", DataType.Integer)
            {
                Property = "_rcmbai01num",
                IsPrimary = true,
                IsIdentity = false,
                MaxNumKey = 1066,
            };
            ColumnDefinition bairecordcode = new ColumnDefinition( "bairecordcode", DataType.Integer)
            {
                Property = "_bairecordcode",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // Sender id is limited to 20 characters; longer values do not fit the column.
            ColumnDefinition baisenderid = new ColumnDefinition( "baisenderid", DataType.Char, 20)
            {
                Property = "_baisenderid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // Limited to 20 characters, like the sender id.
            ColumnDefinition bairecid = new ColumnDefinition( "bairecid", DataType.Char, 20)
            {
                Property = "_bairecid",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition baifilecreationdate = new ColumnDefinition( "baifilecreationdate", DataType.DateTime)
            {
                Property = "_baifilecreationdate",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition baifilecreationtime = new ColumnDefinition( "baifilecreationtime", DataType.Integer)
            {
                Property = "_baifilecreationtime",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            // Limited to 20 characters; held as text, not a number, so any leading zeros are kept.
            ColumnDefinition baifileidnumber = new ColumnDefinition( "baifileidnumber", DataType.Char, 20)
            {
                Property = "_baifileidnumber",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition bairecordlength = new ColumnDefinition( "bairecordlength", DataType.Integer)
            {
                Property = "_bairecordlength",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition baiblocksize = new ColumnDefinition( "baiblocksize", DataType.Integer)
            {
                Property = "_baiblocksize",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };
            ColumnDefinition baiversionnum = new ColumnDefinition( "baiversionnum", DataType.Integer)
            {
                Property = "_baiversionnum",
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
            ColumnDefinition originalbatchnum = new ColumnDefinition( "originalbatchnum", DataType.Integer)
            {
                Property = "_originalbatchnum",
                IsPrimary = false,
                IsIdentity = false,
                MaxNumKey = 0,
            };

            // Two indexes: a unique one on the key and a non-unique one for lookups by batch.
            IndexDefinition[] indexes = new IndexDefinition[2];

            // Enforces one row per rcmbai01num in the database as well as in code.
            indexes[0] = new IndexDefinition("rcmbai011", new ColumnDefinition[] { rcmbai01num }, DbSpace.Index)
            {
                IsUnique = true,
            };

            // Not unique, so many rows may share one original batch number.
            indexes[1] = new IndexDefinition("rcmbai012", new ColumnDefinition[] { originalbatchnum }, DbSpace.Index);

            // The column order here matches Columns.All; the table lives in the dranerel schema with
            // its indexes in the index space.
            TableDefinition result = new TableDefinition("rcmbai01",
            new ColumnDefinition[]
            {
                rcmbai01num,
                bairecordcode,
                baisenderid,
                bairecid,
                baifilecreationdate,
                baifilecreationtime,
                baifileidnumber,
                bairecordlength,
                baiblocksize,
                baiversionnum,
                bairawtxt,
                originalbatchnum
            }, indexes, DbSpace.Table, typeof( rcmbai01 ), "dranerel" );

            return result;
        }

        #endregion
    }
}
