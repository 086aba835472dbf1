/*
 * Maps a four-column rcmguarexploader row onto a DataObject with three long fields and one string.
 * initTableDef builds a static TableDefinition with rcmguarexpldrnum as the primary key and a
 * single unique index, and the nested Columns objects bind to it. Setters pass values to
 * setFieldIfDifferent with ColumnNames constants, InitializeColumns binds the fields by ref, and
 * SetMaxnumKey draws a key only while rcmguarexpldrnum is 0.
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
    /// Represents a rcmguarexploader object
    /// </summary>
    [Serializable]
    public sealed class rcmguarexploader
      : DataObject
    {
        /// <summary>
        /// Primary key; 0 means no key has been assigned yet, which is the condition SetMaxnumKey
        /// checks.
        /// </summary>
        private long _rcmguarexpldrnum;

        /// <summary>
        /// Has the same column name as the primary key of rcmguarexport, but no index here covers
        /// it.
        /// </summary>
        private long _rcmguarexportnum;

        private long _rcmpayornum;

        /// <summary>
        /// Starts at the shared default string from FenteLor.Common.Default instead of null;
        /// initTableDef sizes this column as Char with length 50.
        /// </summary>
        private string _loadername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long rcmguarexpldrnum
        {
            get { return _rcmguarexpldrnum; }
            set { setFieldIfDifferent(ref _rcmguarexpldrnum, value, ColumnNames.RCMGUAREXPLDRNUM); }
        }

        public long rcmguarexportnum
        {
            get { return _rcmguarexportnum; }
            set { setFieldIfDifferent(ref _rcmguarexportnum, value, ColumnNames.RCMGUAREXPORTNUM); }
        }

        public long rcmpayornum
        {
            get { return _rcmpayornum; }
            set { setFieldIfDifferent(ref _rcmpayornum, value, ColumnNames.RCMPAYORNUM); }
        }

        public string loadername
        {
            get { return _loadername; }
            set { setFieldIfDifferent(ref _loadername, value, ColumnNames.LOADERNAME); }
        }

        private static string _tableName;
        /// <summary>
        /// Lazily cached class name, "rcmguarexploader", which matches the table name string in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmguarexploader).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Stores a delegate for later mapping. Each of the four fields is passed by ref, so mapped
        /// values bypass the setters. A new field needs entries here, in Columns, in ColumnNames
        /// and in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmguarexpldrnum, Columns.RCMGUAREXPLDRNUM);
                objectMapper.MapColumn(ref _rcmguarexportnum, Columns.RCMGUAREXPORTNUM);
                objectMapper.MapColumn(ref _rcmpayornum, Columns.RCMPAYORNUM);
                objectMapper.MapColumn(ref _loadername, Columns.LOADERNAME);
            });
        }

        /// <summary>
        /// Column objects tied to _tableDef, which the outer type initializes before these fields
        /// read it; All holds the four columns in initTableDef's order.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Represents the rcmguarexpldrnum column
            /// </summary>
            public static readonly IntegerColumn RCMGUAREXPLDRNUM = DatabaseColumn.Create<IntegerColumn>("rcmguarexpldrnum", _tableDef);

            /// <summary>
            /// Represents the rcmguarexportnum column
            /// </summary>
            public static readonly IntegerColumn RCMGUAREXPORTNUM = DatabaseColumn.Create<IntegerColumn>("rcmguarexportnum", _tableDef);

            /// <summary>
            /// Represents the rcmpayornum column
            /// </summary>
            public static readonly IntegerColumn RCMPAYORNUM = DatabaseColumn.Create<IntegerColumn>("rcmpayornum", _tableDef);

            /// <summary>
            /// Represents the loadername column
            /// </summary>
            public static readonly CharColumn LOADERNAME = DatabaseColumn.Create<CharColumn>("loadername", _tableDef);

            /// <summary>
            /// Represents all columns in the table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                RCMGUAREXPLDRNUM,
                RCMGUAREXPORTNUM,
                RCMPAYORNUM,
                LOADERNAME
                );
        }

        /// <summary>
        /// Constants matching the column strings; const values are compiled into callers, so
        /// changing one requires rebuilding the code that uses it.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMGUAREXPLDRNUM = "rcmguarexpldrnum";

            public const string RCMGUAREXPORTNUM = "rcmguarexportnum";

            public const string RCMPAYORNUM = "rcmpayornum";

            public const string LOADERNAME = "loadername";
        }

        public rcmguarexploader()
        {
        }

        /// <summary>
        /// Leaves an existing nonzero key alone; only a key of 0 is replaced, with one from
        /// KeyGenerator assigned through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // This will return the corresponding key value from the maxnum table and use it as the ID
            if (rcmguarexpldrnum == 0)
            {
                rcmguarexpldrnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementGuarExportLoaderNum);
            }
        }

        public override Boolean UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the shared schema. The unique index picks column 0 by position, so the primary
        /// key must stay first or the index reference must move with it.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colListrcmguarexploader;

            colListrcmguarexploader = new ColumnDefinition[4];
            colListrcmguarexploader[0] = new ColumnDefinition("rcmguarexpldrnum", DataType.Int4);
            colListrcmguarexploader[0].Property = "_rcmguarexpldrnum";
            colListrcmguarexploader[0].IsPrimary = true;
            colListrcmguarexploader[0].IsIdentity = false;
            colListrcmguarexploader[0].MaxNumKey = 1226;

            colListrcmguarexploader[1] = new ColumnDefinition("rcmguarexportnum", DataType.Int4);
            colListrcmguarexploader[1].Property = "_rcmguarexportnum";
            colListrcmguarexploader[1].IsPrimary = false;
            colListrcmguarexploader[1].IsIdentity = false;
            colListrcmguarexploader[1].MaxNumKey = 0;

            colListrcmguarexploader[2] = new ColumnDefinition("rcmpayornum", DataType.Int4);
            colListrcmguarexploader[2].Property = "_rcmpayornum";
            colListrcmguarexploader[2].IsPrimary = false;
            colListrcmguarexploader[2].IsIdentity = false;
            colListrcmguarexploader[2].MaxNumKey = 0;

            // The only sized column; the third argument sets its length to 50.
            colListrcmguarexploader[3] = new ColumnDefinition("loadername", DataType.Char, 50L);
            colListrcmguarexploader[3].Property = "_loadername";
            colListrcmguarexploader[3].IsPrimary = false;
            colListrcmguarexploader[3].IsIdentity = false;
            colListrcmguarexploader[3].MaxNumKey = 0;

            IndexDefinition[] idxListrcmguarexploader;
            idxListrcmguarexploader = new IndexDefinition[1];
            idxListrcmguarexploader[0] = new IndexDefinition("rcmguarexploader1", new ColumnDefinition[]{colListrcmguarexploader[0]}, DbSpace.Common);
            idxListrcmguarexploader[0].IsUnique = true;
            // Stored in the Common space, unlike rcmglpsftdetail, which uses Dranerel.
            return new TableDefinition("rcmguarexploader", colListrcmguarexploader, idxListrcmguarexploader, DbSpace.Common, typeof(rcmguarexploader), "dranerel");
        }
    }
}
