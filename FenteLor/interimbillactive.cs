/*
 * Describes one row of the interimbillactive table and builds that table's schema, so the
 * Meldanix.Data layer can read and write the row through a DataObject. The static _tableDef is
 * built once by initTableDef. The instance members, the nested Columns class and InitializeColumns
 * all read that same shared definition. Property setters pass each change to the base class
 * helper. The map action built in InitializeColumns binds each backing field by reference to its
 * Columns entry.
 */
using System;
using System.CodeDom.Compiler;
using Meldanix.Data;
using System.Diagnostics.CodeAnalysis;

namespace FenteLor
{
    [global::System.Serializable]
    public sealed class interimbillactive : DataObject
    {
        /// <summary>
        /// chtnum is the only column marked IsPrimary, and initTableDef gives it a unique index of
        /// its own. Each chtnum value can therefore appear in one row of this table only.
        /// </summary>
        private long _chtnum;
        private long _admittypenum;
        private long _facilitynum;
        private long _isactive;
        private static string _tableName;

        /// <summary>
        /// Returns the one static definition that every instance shares, so a change made in
        /// initTableDef affects all rows of this type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long chtnum
        {
            get
            {
                return _chtnum;
            }
            set
            {
                // Every setter uses this same pattern: the backing field by reference, the new
                // value and nameof the property. Assigning _chtnum directly bypasses the base
                // class helper.
                setFieldIfDifferent<long>(ref _chtnum, value, nameof(chtnum));
            }
        }

        public long admittypenum
        {
            get
            {
                return _admittypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _admittypenum, value, nameof(admittypenum));
            }
        }

        public long facilitynum
        {
            get
            {
                return _facilitynum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _facilitynum, value, nameof(facilitynum));
            }
        }

        public System.DateTime dateentered
        {
            get
            {
                return _dateentered;
            }
            set
            {
                setFieldIfDifferent<System.DateTime>(ref _dateentered, value, nameof(dateentered));
            }
        }

        public System.DateTime lastprocessed
        {
            get
            {
                return _lastprocessed;
            }
            set
            {
                setFieldIfDifferent<System.DateTime>(ref _lastprocessed, value, nameof(lastprocessed));
            }
        }

        public long isactive
        {
            get
            {
                return _isactive;
            }
            set
            {
                setFieldIfDifferent<long>(ref _isactive, value, nameof(isactive));
            }
        }

        /// <summary>
        ///  Gets the Table Name enforcing casing that matches database as appropriate.
        /// </summary>
        public static string TableName {
            // The name is computed on first read and then cached. It comes from the class name,
            // which matches the "interimbillactive" string that initTableDef passes, so renaming
            // the class changes this value.
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(interimbillactive).Name;
                }
                return _tableName;
            }       
        }

        // This method allows the framework to map the properties to their backing fields.
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each backing field is paired with its Columns entry by reference. The six calls must
            // cover every column in initTableDef, or that column has no field to load into or save
            // from.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
                objectMapper.MapColumn(ref _admittypenum, Columns.ADMITTYPENUM);
                objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
                objectMapper.MapColumn(ref _dateentered, Columns.DATEENTERED);
                objectMapper.MapColumn(ref _lastprocessed, Columns.LASTPROCESSED);
                objectMapper.MapColumn(ref _isactive, Columns.ISACTIVE);
            });
        }

        /// <summary>
        /// Left empty. Every column here has IsIdentity false and MaxNumKey 0, so this table has no
        /// generated key to set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // The position of each column in this array matters, because the indexes below pick
            // columns by index number. Each Property string must spell a backing field name
            // exactly, so renaming a field means editing its string here too.
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("chtnum", DataType.Long) { Property = "_chtnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("admittypenum", DataType.Long) { Property = "_admittypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("facilitynum", DataType.Long) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("dateentered", DataType.DateTime) { Property = "_dateentered", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("lastprocessed", DataType.DateTime) { Property = "_lastprocessed", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("isactive", DataType.Long) { Property = "_isactive", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}};
            // Picks columns by position: columns[0] is chtnum (unique), columns[3] is dateentered
            // and columns[4] is lastprocessed. If the array above is reordered, these indexes
            // quietly cover other columns.
            IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("interimbillactive1", new ColumnDefinition[] { columns[0] }, DbSpace.Data) { IsUnique = true },
                new IndexDefinition("interimbillactive2", new ColumnDefinition[] { columns[3] }, DbSpace.Data),
                new IndexDefinition("interimbillactive3", new ColumnDefinition[] { columns[4] }, DbSpace.Data) };
            return new TableDefinition("interimbillactive", columns, indexes, DbSpace.Data, typeof(interimbillactive), "dranerel");
        }

        /// <summary>
        /// In C#, instance field initializers run before the base() constructor. Both dates
        /// therefore already hold the shared default from FenteLor.Common.Default before
        /// DataObject's constructor runs, not DateTime.MinValue.
        /// </summary>
        private  System.DateTime _dateentered = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private  System.DateTime _lastprocessed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public interimbillactive () : base()
        {

        }

        /// <summary>
        /// Set during static initialization of the class. initTableDef must not touch Columns,
        /// because Columns reads _tableDef, which is still null while initTableDef runs.
        /// </summary>
        [NonSerialized]
            private static TableDefinition _tableDef = initTableDef();

        public static class Columns {
            /// <summary>
            /// Reading any Columns field first triggers static initialization of the outer class,
            /// so _tableDef is built by the time Create receives it.
            /// </summary>
            public static readonly IntegerColumn CHTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
            public static readonly IntegerColumn ADMITTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("admittypenum", _tableDef);
            public static readonly IntegerColumn FACILITYNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
            public static readonly DateTimeColumn DATEENTERED = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("dateentered", _tableDef);
            public static readonly DateTimeColumn LASTPROCESSED = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("lastprocessed", _tableDef);
            public static readonly IntegerColumn ISACTIVE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("isactive", _tableDef);
            /// <summary>
            /// Lists all six columns in the same order as the column array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { CHTNUM, ADMITTYPENUM, FACILITYNUM, DATEENTERED, LASTPROCESSED, ISACTIVE });
        }
        public static class ColumnNames {
            /// <summary>
            /// These literals repeat the names used in initTableDef and Columns. A renamed column
            /// must be changed in all three places.
            /// </summary>
            public const string CHTNUM = "chtnum";
            public const string ADMITTYPENUM = "admittypenum";
            public const string FACILITYNUM = "facilitynum";
            public const string DATEENTERED = "dateentered";
            public const string LASTPROCESSED = "lastprocessed";
            public const string ISACTIVE = "isactive";
        }
    }
}
