/*
 * Maps one row of the rcmdmtypemaster table onto a serializable DataObject; the row has an integer
 * key, a 255-character name and an integer flags value. A single static TableDefinition from
 * initTableDef is shared by Columns, GetTableDefinition and InitializeColumns. Setters pass each
 * change, with its column name, to setFieldIfDifferent. Before insert, SetMaxnumKey generates the
 * key only if it is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;


namespace FenteLor
{
    [Serializable]
    public sealed class rcmdmtypemaster : DataObject
    {
        /// <summary>
        /// Primary-key value. Zero means unassigned.
        /// </summary>
        private long _rcmdmtypemstnum;
        /// <summary>
        /// Starts at the shared default string rather than null.
        /// </summary>
        private string _rcmdmtypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Stored as a plain integer column. No bit meanings are defined in this class.
        /// </summary>
        private long _flags;
        private static string _tableName;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// This class represents the underlying database columns for table "rcmdmtypemaster".
        /// You may use this class statically for static operations, or create a field and instantiate it as an instance.
        /// Using this class allows developers to property reference column names when building queries.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RCMDMTYPEMSTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("rcmdmtypemstnum", _tableDef);
            public static readonly CharColumn RCMDMTYPENAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("rcmdmtypename", _tableDef);
            /// <summary>
            /// Column names here must match those in initTableDef, since each column is created
            /// against _tableDef.
            /// </summary>
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { RCMDMTYPEMSTNUM, RCMDMTYPENAME, FLAGS });
        }

        /// <summary>
        /// This class represents the column names for table "rcmdmtypemaster".
        /// You may use this class statically for static operations, or create a field and instantiate it as an instance.
        /// Using this class allows developers to property reference column names when building queries.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMDMTYPEMSTNUM = "rcmdmtypemstnum";
            public const string RCMDMTYPENAME = "rcmdmtypename";
            public const string FLAGS = "flags";
        }

        public long rcmdmtypemstnum
        {
            get { return _rcmdmtypemstnum; }
            set { setFieldIfDifferent(ref _rcmdmtypemstnum, value, "rcmdmtypemstnum"); }
        }

        public String rcmdmtypename
        {
            get { return _rcmdmtypename; }
            set { setFieldIfDifferent(ref _rcmdmtypename, value, "rcmdmtypename"); }
        }

        public long flags
        {
            get { return _flags; }
            // The column name passed here must stay identical to ColumnNames.FLAGS.
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public static string TableName
        {
            // Caches the class name on first read. It equals the table name used in initTableDef.
            get { return _tableName ?? (_tableName = typeof(rcmdmtypemaster).Name); }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper writes the fields directly by reference, bypassing the setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmdmtypemstnum, Columns.RCMDMTYPEMSTNUM);
                objectMapper.MapColumn(ref _rcmdmtypename, Columns.RCMDMTYPENAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // For example, a new object with key 0 receives a generated key, while an object
            // loaded with key 12 keeps it.
            if (this.rcmdmtypemstnum == 0)
            {
                // Assigned through the property, so the new key passes through setFieldIfDifferent
                // like any edit.
                this.rcmdmtypemstnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementDenialManagementTypeMasterNum);
            }
        }

        public override Boolean UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cols = new ColumnDefinition[3];
            cols[0] = new Meldanix.Data.ColumnDefinition("rcmdmtypemstnum", DataType.Integer);
            cols[0].Property = "_rcmdmtypemstnum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            // Only the key column carries a nonzero MaxNumKey. It is not an identity column, so
            // the key comes from SetMaxnumKey.
            cols[0].MaxNumKey = 1232;
            // Width is 255 characters.
            cols[1] = new Meldanix.Data.ColumnDefinition("rcmdmtypename", DataType.Char, 255);
            cols[1].Property = "_rcmdmtypename";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new Meldanix.Data.ColumnDefinition("flags", DataType.Integer);
            cols[2].Property = "_flags";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            IndexDefinition[] pi = new IndexDefinition[1];
            // A unique index on the key column, which is the only index defined for this table.
            pi[0] = new Meldanix.Data.IndexDefinition("rcmdmtypemaster1", new ColumnDefinition[] { cols[0] }, DbSpace.Main);
            pi[0].IsUnique = true;
            return new TableDefinition("rcmdmtypemaster", cols, pi, DbSpace.Main, typeof(rcmdmtypemaster), "dranerel");
        }

    }
}
