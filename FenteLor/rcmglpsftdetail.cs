/*
 * Maps one row of the rcmglpsftdetail table onto a DataObject with nine long fields and one date
 * field. initTableDef builds a static TableDefinition once, describing the columns, the primary
 * key and four indexes, and the nested Columns objects bind to that same definition when first
 * touched. Property setters hand each new value, with its ColumnNames constant, to
 * setFieldIfDifferent. InitializeColumns registers a map action that binds every backing field by
 * reference to its column. SetMaxnumKey fills the primary key from KeyGenerator only while it is
 * still 0.
 */
using System;
using Microsoft.Extensions.Logging;
using Meldanix.Data;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;
using Meldanix.ADCU;

namespace FenteLor
{
    /// <summary>
    /// Represents a rcmglpsftdetail object
    /// </summary>
    [Serializable]
    public sealed class rcmglpsftdetail
      : DataObject
    {
        /// <summary>
        /// Primary key; it starts at 0 for a new object, and SetMaxnumKey treats 0 as meaning no
        /// key has been assigned yet.
        /// </summary>
        private long _rcmglpsftdtlnum;

        private long _sequencenum;

        private long _itemnum;

        private long _rcmtwfinancenum;

        private long _rcmfacilitynum;

        /// <summary>
        /// Starts from the shared default datetime in FenteLor.Common.Default rather than
        /// DateTime.MinValue, so an unset date reads as that default until a value is mapped or
        /// assigned.
        /// </summary>
        private System.DateTime _rcmglprocesseddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private long _rcmglversionnumber;

        private long _rcmtwfinancdtlnum;

        private long _rcmtwgldtlnum;

        private long _rcmtwglnum;

        /// <summary>
        /// Built once per type by initTableDef during static initialization and shared by all
        /// instances; GetTableDefinition returns this object, and every Columns field is created
        /// against it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each setter passes the value through setFieldIfDifferent with its ColumnNames constant
        /// instead of assigning the field, so the base class receives the column name with every
        /// write; a new property needs a matching constant.
        /// </summary>
        public long rcmglpsftdtlnum
        {
            get { return _rcmglpsftdtlnum; }
            set { setFieldIfDifferent(ref _rcmglpsftdtlnum, value, ColumnNames.RCMGLPSFTDTLNUM); }
        }

        public long sequencenum
        {
            get { return _sequencenum; }
            set { setFieldIfDifferent(ref _sequencenum, value, ColumnNames.SEQUENCENUM); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); }
        }

        public long rcmtwfinancenum
        {
            get { return _rcmtwfinancenum; }
            set { setFieldIfDifferent(ref _rcmtwfinancenum, value, ColumnNames.RCMTWFINANCENUM); }
        }

        public long rcmfacilitynum
        {
            get { return _rcmfacilitynum; }
            set { setFieldIfDifferent(ref _rcmfacilitynum, value, ColumnNames.RCMFACILITYNUM); }
        }

        /// <summary>
        /// The only DateTime property; it maps to a DateTimeColumn and a DataType.DateTime
        /// definition, while every other property here is long.
        /// </summary>
        public System.DateTime rcmglprocesseddate
        {
            get { return _rcmglprocesseddate; }
            set { setFieldIfDifferent(ref _rcmglprocesseddate, value, ColumnNames.RCMGLPROCESSEDDATE); }
        }

        public long rcmglversionnumber
        {
            get { return _rcmglversionnumber; }
            set { setFieldIfDifferent(ref _rcmglversionnumber, value, ColumnNames.RCMGLVERSIONNUMBER); }
        }

        public long rcmtwfinancdtlnum
        {
            get { return _rcmtwfinancdtlnum; }
            set { setFieldIfDifferent(ref _rcmtwfinancdtlnum, value, ColumnNames.RCMTWFINANCDTLNUM); }
        }

        public long rcmtwgldtlnum
        {
            get { return _rcmtwgldtlnum; }
            set { setFieldIfDifferent(ref _rcmtwgldtlnum, value, ColumnNames.RCMTWGLDTLNUM); }
        }

        public long rcmtwglnum
        {
            get { return _rcmtwglnum; }
            set { setFieldIfDifferent(ref _rcmtwglnum, value, ColumnNames.RCMTWGLNUM); }
        }

        private static string _tableName;
        /// <summary>
        /// Cached on first read from the class name, giving "rcmglpsftdetail", which equals the
        /// table name passed to TableDefinition in initTableDef; renaming the class would change
        /// this value but not that string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmglpsftdetail).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate rather than mapping now; the base class runs it later with an
        /// objectMapper. MapColumn receives each field by ref, so whatever it writes lands in the
        /// field directly, without passing through the property setters. Every field of the class
        /// appears once here, and a new field must be added here, in Columns, in ColumnNames and in
        /// initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmglpsftdtlnum, Columns.RCMGLPSFTDTLNUM);
                objectMapper.MapColumn(ref _sequencenum, Columns.SEQUENCENUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _rcmtwfinancenum, Columns.RCMTWFINANCENUM);
                objectMapper.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
                objectMapper.MapColumn(ref _rcmglprocesseddate, Columns.RCMGLPROCESSEDDATE);
                objectMapper.MapColumn(ref _rcmglversionnumber, Columns.RCMGLVERSIONNUMBER);
                objectMapper.MapColumn(ref _rcmtwfinancdtlnum, Columns.RCMTWFINANCDTLNUM);
                objectMapper.MapColumn(ref _rcmtwgldtlnum, Columns.RCMTWGLDTLNUM);
                objectMapper.MapColumn(ref _rcmtwglnum, Columns.RCMTWGLNUM);
            });
        }

        /// <summary>
        /// Each Create call reads the outer _tableDef, and the runtime finishes the outer class's
        /// static initialization before that read, so every column is tied to the definition from
        /// initTableDef. All lists the ten columns in the same order as initTableDef's array.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Represents the rcmglpsftdtlnum column
            /// </summary>
            public static readonly IntegerColumn RCMGLPSFTDTLNUM = DatabaseColumn.Create<IntegerColumn>("rcmglpsftdtlnum", _tableDef);

            /// <summary>
            /// Represents the sequencenum column
            /// </summary>
            public static readonly IntegerColumn SEQUENCENUM = DatabaseColumn.Create<IntegerColumn>("sequencenum", _tableDef);

            /// <summary>
            /// Represents the itemnum column
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

            /// <summary>
            /// Represents the rcmtwfinancenum column
            /// </summary>
            public static readonly IntegerColumn RCMTWFINANCENUM = DatabaseColumn.Create<IntegerColumn>("rcmtwfinancenum", _tableDef);

            /// <summary>
            /// Represents the rcmfacilitynum column
            /// </summary>
            public static readonly IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>("rcmfacilitynum", _tableDef);

            /// <summary>
            /// Represents the rcmglprocesseddate column
            /// </summary>
            public static readonly DateTimeColumn RCMGLPROCESSEDDATE = DatabaseColumn.Create<DateTimeColumn>("rcmglprocesseddate", _tableDef);

            /// <summary>
            /// Represents the rcmglversionnumber column
            /// </summary>
            public static readonly IntegerColumn RCMGLVERSIONNUMBER = DatabaseColumn.Create<IntegerColumn>("rcmglversionnumber", _tableDef);

            /// <summary>
            /// Represents the rcmtwfinancdtlnum column
            /// </summary>
            public static readonly IntegerColumn RCMTWFINANCDTLNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwfinancdtlnum", _tableDef);

            /// <summary>
            /// Represents the rcmtwgldtlnum column
            /// </summary>
            public static readonly IntegerColumn RCMTWGLDTLNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwgldtlnum", _tableDef);

            /// <summary>
            /// Represents the rcmtwglnum column
            /// </summary>
            public static readonly IntegerColumn RCMTWGLNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwglnum", _tableDef);

            /// <summary>
            /// Represents all columns in the table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                RCMGLPSFTDTLNUM,
                SEQUENCENUM,
                ITEMNUM,
                RCMTWFINANCENUM,
                RCMFACILITYNUM,
                RCMGLPROCESSEDDATE,
                RCMGLVERSIONNUMBER,
                RCMTWFINANCDTLNUM,
                RCMTWGLDTLNUM,
                RCMTWGLNUM
                );
        }

        /// <summary>
        /// Constants equal to the column strings used in Columns and initTableDef. Because they are
        /// const, their values are copied into calling code at compile time, so a change here needs
        /// the dependent code rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMGLPSFTDTLNUM = "rcmglpsftdtlnum";

            public const string SEQUENCENUM = "sequencenum";

            public const string ITEMNUM = "itemnum";

            public const string RCMTWFINANCENUM = "rcmtwfinancenum";

            public const string RCMFACILITYNUM = "rcmfacilitynum";

            public const string RCMGLPROCESSEDDATE = "rcmglprocesseddate";

            public const string RCMGLVERSIONNUMBER = "rcmglversionnumber";

            public const string RCMTWFINANCDTLNUM = "rcmtwfinancdtlnum";

            public const string RCMTWGLDTLNUM = "rcmtwgldtlnum";

            public const string RCMTWGLNUM = "rcmtwglnum";
        }

        /// <summary>
        /// Leaves every field at its initializer: the numbers, including the key, at 0 and the date
        /// at the shared default.
        /// </summary>
        public rcmglpsftdetail()
        {
        }

        /// <summary>
        /// Runs only when rcmglpsftdtlnum is 0, so an object that already has a key, whether loaded
        /// or set by hand, keeps it. For example, a new object with key 0 gets a value from
        /// KeyGenerator, while a loaded row with key 57 is left untouched.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // This will return the corresponding key value from the maxnum table and use it as the ID
            if (rcmglpsftdtlnum == 0)
            {
                // Assigning through the property rather than the field routes the new key through
                // setFieldIfDifferent like any other change.
                rcmglpsftdtlnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementGeneralLedgerPeopleSoftDetailNum);
            }
        }

        /// <summary>
        /// Returns false for every instance; nothing in the object's state affects it.
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the schema for the static _tableDef. Array positions matter because the index
        /// definitions below pick columns by position, so reordering or inserting entries changes
        /// which columns they cover. The array size must equal the number of entries filled in,
        /// here 10.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colListrcmglpsftdetail;

            colListrcmglpsftdetail = new ColumnDefinition[10];
            colListrcmglpsftdetail[0] = new ColumnDefinition("rcmglpsftdtlnum", DataType.Int4);
            // Property holds the backing field's name as text, which the compiler does not check,
            // so renaming the field leaves this string stale.
            colListrcmglpsftdetail[0].Property = "_rcmglpsftdtlnum";
            colListrcmglpsftdetail[0].IsPrimary = true;
            colListrcmglpsftdetail[0].IsIdentity = false;
            // Only the primary key column gets a nonzero MaxNumKey; columns 1 through 9 all use 0.
            colListrcmglpsftdetail[0].MaxNumKey = 1146;

            colListrcmglpsftdetail[1] = new ColumnDefinition("sequencenum", DataType.Int4);
            colListrcmglpsftdetail[1].Property = "_sequencenum";
            colListrcmglpsftdetail[1].IsPrimary = false;
            colListrcmglpsftdetail[1].IsIdentity = false;
            colListrcmglpsftdetail[1].MaxNumKey = 0;

            colListrcmglpsftdetail[2] = new ColumnDefinition("itemnum", DataType.Int4);
            colListrcmglpsftdetail[2].Property = "_itemnum";
            colListrcmglpsftdetail[2].IsPrimary = false;
            colListrcmglpsftdetail[2].IsIdentity = false;
            colListrcmglpsftdetail[2].MaxNumKey = 0;

            colListrcmglpsftdetail[3] = new ColumnDefinition("rcmtwfinancenum", DataType.Int4);
            colListrcmglpsftdetail[3].Property = "_rcmtwfinancenum";
            colListrcmglpsftdetail[3].IsPrimary = false;
            colListrcmglpsftdetail[3].IsIdentity = false;
            colListrcmglpsftdetail[3].MaxNumKey = 0;

            colListrcmglpsftdetail[4] = new ColumnDefinition("rcmfacilitynum", DataType.Int4);
            colListrcmglpsftdetail[4].Property = "_rcmfacilitynum";
            colListrcmglpsftdetail[4].IsPrimary = false;
            colListrcmglpsftdetail[4].IsIdentity = false;
            colListrcmglpsftdetail[4].MaxNumKey = 0;

            // The one DataType.DateTime column; all the others are Int4.
            colListrcmglpsftdetail[5] = new ColumnDefinition("rcmglprocesseddate", DataType.DateTime);
            colListrcmglpsftdetail[5].Property = "_rcmglprocesseddate";
            colListrcmglpsftdetail[5].IsPrimary = false;
            colListrcmglpsftdetail[5].IsIdentity = false;
            colListrcmglpsftdetail[5].MaxNumKey = 0;

            colListrcmglpsftdetail[6] = new ColumnDefinition("rcmglversionnumber", DataType.Int4);
            colListrcmglpsftdetail[6].Property = "_rcmglversionnumber";
            colListrcmglpsftdetail[6].IsPrimary = false;
            colListrcmglpsftdetail[6].IsIdentity = false;
            colListrcmglpsftdetail[6].MaxNumKey = 0;

            colListrcmglpsftdetail[7] = new ColumnDefinition("rcmtwfinancdtlnum", DataType.Int4);
            colListrcmglpsftdetail[7].Property = "_rcmtwfinancdtlnum";
            colListrcmglpsftdetail[7].IsPrimary = false;
            colListrcmglpsftdetail[7].IsIdentity = false;
            colListrcmglpsftdetail[7].MaxNumKey = 0;

            colListrcmglpsftdetail[8] = new ColumnDefinition("rcmtwgldtlnum", DataType.Int4);
            colListrcmglpsftdetail[8].Property = "_rcmtwgldtlnum";
            colListrcmglpsftdetail[8].IsPrimary = false;
            colListrcmglpsftdetail[8].IsIdentity = false;
            colListrcmglpsftdetail[8].MaxNumKey = 0;

            colListrcmglpsftdetail[9] = new ColumnDefinition("rcmtwglnum", DataType.Int4);
            colListrcmglpsftdetail[9].Property = "_rcmtwglnum";
            colListrcmglpsftdetail[9].IsPrimary = false;
            colListrcmglpsftdetail[9].IsIdentity = false;
            colListrcmglpsftdetail[9].MaxNumKey = 0;

            IndexDefinition[] idxListrcmglpsftdetail;
            idxListrcmglpsftdetail = new IndexDefinition[4];
            // This index, on the primary key alone, is the only one marked unique.
            idxListrcmglpsftdetail[0] = new IndexDefinition("rcmglpsftdetail1", new ColumnDefinition[]{colListrcmglpsftdetail[0]}, DbSpace.Dranerel);
            idxListrcmglpsftdetail[0].IsUnique = true;
            // Position 4 is rcmfacilitynum; the next two indexes use position 5,
            // rcmglprocesseddate, and position 3, rcmtwfinancenum.
            idxListrcmglpsftdetail[1] = new IndexDefinition("rcmglpsftdetail2", new ColumnDefinition[]{colListrcmglpsftdetail[4]}, DbSpace.Dranerel);
            idxListrcmglpsftdetail[2] = new IndexDefinition("rcmglpsftdetail3", new ColumnDefinition[]{colListrcmglpsftdetail[5]}, DbSpace.Dranerel);
            idxListrcmglpsftdetail[3] = new IndexDefinition("rcmglpsftdetail4", new ColumnDefinition[]{colListrcmglpsftdetail[3]}, DbSpace.Dranerel);
            // Table and indexes are stored in the Dranerel space. The table name string must match
            // TableName.
            return new TableDefinition("rcmglpsftdetail", colListrcmglpsftdetail, idxListrcmglpsftdetail, DbSpace.Dranerel, typeof(rcmglpsftdetail), "dranerel");
        }
    }
}
