/*
 * Maps one row of the rcmlockbox table to an object with five fields, in the same shape as
 * rcmlinkeraudit. Properties wrap private fields, and InitializeColumns passes those fields by
 * reference to the mapper. A table definition is built once by a static initialiser and shared by
 * every instance and by the nested Columns class. SetMaxnumKey generates the primary key from a
 * legacy key generator only while it is zero. The table and its indexes are placed in
 * DbSpace.OnBase.
 */
using Meldanix.Data;
using System;
using System.ComponentModel;

namespace FenteLor
{
    [Serializable]
    public sealed partial class rcmlockbox : DataObject
    {
        #region PRIVATES
        /// <summary>
        /// Primary key, where 0 means no key has been assigned yet.
        /// </summary>
        private long _rcmlockboxnum;
        private string _lockboxcode;
        /// <summary>
        /// The spelling rcmlockboxdescrption is used by the field, the property, both column
        /// classes, the mapper and initTableDef. All of these must stay identical.
        /// </summary>
        private string _rcmlockboxdescrption;
        private long _rcmfacilitynum;
        /// <summary>
        /// Stored as an Integer column and left at 0 by the constructor.
        /// </summary>
        private long _active;

        /// <summary>
        /// Built once before any static field of the class is read, so the Columns initialisers
        /// below always find it set.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        #endregion

        #region constructor

        /// <summary>
        /// This constructor sets the fields to their default values. All Non-Nullable 
        /// fields will be non-null.
        /// </summary>
        public rcmlockbox() : base ()
        {
            // Only the two string fields get the framework default. rcmfacilitynum, active and the
            // key start at 0.
            _lockboxcode = Common.Default.ONBASE_DEFAULT_STRING;
            _rcmlockboxdescrption = Common.Default.ONBASE_DEFAULT_STRING;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the shared static definition, the same object for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        public long rcmlockboxnum
        {
            get { return _rcmlockboxnum; }
            set { setFieldIfDifferent(ref _rcmlockboxnum, value, "rcmlockboxnum"); }
        }

        public string lockboxcode
        {
            get { return _lockboxcode; }
            set { setFieldIfDifferent(ref _lockboxcode, value, "lockboxcode"); }
        }

        public string rcmlockboxdescrption
        {
            get { return _rcmlockboxdescrption; }
            set { setFieldIfDifferent(ref _rcmlockboxdescrption, value, "rcmlockboxdescrption"); }
        }

        public long rcmfacilitynum
        {
            get { return _rcmfacilitynum; }
            set { setFieldIfDifferent(ref _rcmfacilitynum, value, "rcmfacilitynum"); }
        }

        public long active
        {
            get { return _active; }
            set { setFieldIfDifferent(ref _active, value, "active"); }
        }

        #endregion

        #region TABLE STUFF
#pragma warning disable 0109
        public new static string TableName
        {
            // Cached on first read, and the result "rcmlockbox" matches the name given to
            // TableDefinition.
            get { return _tableName ?? (_tableName = typeof(rcmlockbox).Name); }
        }
#pragma warning restore 0109
        private static string _tableName;

        public static class ColumnNames
        {
            public const string RCMLOCKBOXNUM = "rcmlockboxnum";
            public const string LOCKBOXCODE = "lockboxcode";
            public const string RCMLOCKBOXDESCRPTION = "rcmlockboxdescrption";
            public const string RCMFACILITYNUM = "rcmfacilitynum";
            public const string ACTIVE = "active";
        }

        public static class Columns
        {
            public static readonly IntegerColumn RCMLOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("rcmlockboxnum", _tableDef);
            public static readonly CharColumn LOCKBOXCODE = DatabaseColumn.Create<CharColumn>("lockboxcode", _tableDef);
            public static readonly CharColumn RCMLOCKBOXDESCRPTION = DatabaseColumn.Create<CharColumn>("rcmlockboxdescrption", _tableDef);
            public static readonly IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>("rcmfacilitynum", _tableDef);
            public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);

            /// <summary>
            /// Lists all five columns in the same order as the mapper and initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                RCMLOCKBOXNUM, LOCKBOXCODE, RCMLOCKBOXDESCRPTION, RCMFACILITYNUM, ACTIVE
            });
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Values moved by the mapper go straight to the backing fields by reference and do not
            // pass through the setters.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _rcmlockboxnum, Columns.RCMLOCKBOXNUM);
                objectMapper.MapColumn(ref _lockboxcode, Columns.LOCKBOXCODE);
                objectMapper.MapColumn(ref _rcmlockboxdescrption, Columns.RCMLOCKBOXDESCRPTION);
                objectMapper.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
                objectMapper.MapColumn(ref _active, Columns.ACTIVE);
            });
        }

        /// <summary>
        /// This method will set the instance level maxnum key for an inserted row.
        /// </summary>
        /// <param name="dataSourceName">The data source to execute statements.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new object with rcmlockboxnum 0 gets a generated key, while an object already
            // holding a key keeps it.
            if (this.rcmlockboxnum==0)
                rcmlockboxnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementLockBoxNum);

        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition rcmlockboxnumColumn = new ColumnDefinition("rcmlockboxnum", DataType.Integer);
            rcmlockboxnumColumn.Property = "_rcmlockboxnum";
            rcmlockboxnumColumn.IsPrimary = true;
            rcmlockboxnumColumn.IsIdentity = false;
            // Only the key column has a nonzero MaxNumKey. The remaining columns all use 0.
            rcmlockboxnumColumn.MaxNumKey = 979;

            // Declares the Char widths used in this table: 20 for lockboxcode and 80 for the
            // description.
            ColumnDefinition lockboxcodeColumn = new ColumnDefinition("lockboxcode", DataType.Char, 20);
            lockboxcodeColumn.Property = "_lockboxcode";
            lockboxcodeColumn.IsPrimary = false;
            lockboxcodeColumn.IsIdentity = false;
            lockboxcodeColumn.MaxNumKey = 0;

            ColumnDefinition rcmlockboxdescrptionColumn = new ColumnDefinition("rcmlockboxdescrption", DataType.Char, 80);
            rcmlockboxdescrptionColumn.Property = "_rcmlockboxdescrption";
            rcmlockboxdescrptionColumn.IsPrimary = false;
            rcmlockboxdescrptionColumn.IsIdentity = false;
            rcmlockboxdescrptionColumn.MaxNumKey = 0;

            ColumnDefinition rcmfacilitynumColumn = new ColumnDefinition("rcmfacilitynum", DataType.Integer);
            rcmfacilitynumColumn.Property = "_rcmfacilitynum";
            rcmfacilitynumColumn.IsPrimary = false;
            rcmfacilitynumColumn.IsIdentity = false;
            rcmfacilitynumColumn.MaxNumKey = 0;

            ColumnDefinition activeColumn = new ColumnDefinition("active", DataType.Integer);
            activeColumn.Property = "_active";
            activeColumn.IsPrimary = false;
            activeColumn.IsIdentity = false;
            activeColumn.MaxNumKey = 0;

            // Defines a unique index on the key and non-unique indexes on lockboxcode and
            // rcmfacilitynum. The description and active columns have no index.
            IndexDefinition[] indexes = new IndexDefinition[] { 
                new IndexDefinition("rcmlockbox1", new ColumnDefinition[] { rcmlockboxnumColumn }, DbSpace.OnBase) { IsUnique = true},
                new IndexDefinition("rcmlockbox2", new ColumnDefinition[] { lockboxcodeColumn }, DbSpace.OnBase),
                new IndexDefinition("rcmlockbox3", new ColumnDefinition[] { rcmfacilitynumColumn }, DbSpace.OnBase)
            };

            return new TableDefinition("rcmlockbox", new ColumnDefinition[] {
                rcmlockboxnumColumn, lockboxcodeColumn, rcmlockboxdescrptionColumn, rcmfacilitynumColumn, activeColumn
            }, indexes, DbSpace.OnBase, typeof(rcmlockbox), "dranerel");
        }
        #endregion
    }
}
