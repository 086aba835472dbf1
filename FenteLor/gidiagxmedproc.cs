/*
 * Maps one row of the gidiagxmedproc table: four long columns that link a report and a diagnosis
 * number to a medprocnum value, plus flags. initTableDef builds the table definition once, in the
 * static initializer. The nested Columns class reads that definition to create its column objects,
 * and InitializeColumns binds each backing field to one of those columns. Property setters send
 * writes through setFieldIfDifferent. SetMaxnumKey does nothing, so a row is stored with whatever
 * values the caller has set.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// One row linking a diagnosis on a report to a medprocnum value. There is no primary key and
    /// no unique index, so the same link can be stored twice.
    /// </summary>
    [Serializable]
    public sealed class gidiagxmedproc : DataObject
    {
        #region Private Fields
        /// <summary>
        /// A new object starts with all four fields at 0 until a setter or the mapper fills them
        /// in.
        /// </summary>
        private long  _gireportnum;
        private long  _diagnum;
        private long  _medprocnum;
        private long  _flags;
        #endregion

        #region TableDefs and Columns
        /// <summary>
        /// Must be assigned before the Columns fields below are built, because they read it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Returns the shared static definition, so every instance reports the same table.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public Properties
        public long gireportnum
        {
            get { return _gireportnum; }

            // The name passed is the property name, which is also the column name used in
            // ColumnNames and initTableDef.
            set { setFieldIfDifferent(ref _gireportnum, value, nameof(gireportnum)); }
        }

        public long diagnum
        {
            get { return _diagnum; }

            set { setFieldIfDifferent(ref _diagnum, value, nameof(diagnum)); }
        }

        public long medprocnum
        {
            get { return _medprocnum; }

            set { setFieldIfDifferent(ref _medprocnum, value, nameof(medprocnum)); }
        }

        public long flags
        {
            get { return _flags; }

            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }
        #endregion

        #region Table And Column Name Constants
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // The check and the assignment are not locked. Two threads on first use may both
                // assign it, but each writes the same class-name string.
                if (_tableName == null)
                {
                    // The table name is derived from the class name.
                    _tableName = typeof(gidiagxmedproc).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Each constant must match the name of its ColumnDefinition in initTableDef, because
        /// Columns looks the columns up by these strings.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIREPORTNUM = "gireportnum";
            public const string DIAGNUM = "diagnum";
            public const string MEDPROCNUM = "medprocnum";
            public const string FLAGS = "flags";
        }
        #endregion

        #region Column Definition Class
        public static class Columns
        {
            /// <summary>
            /// Reading gidiagxmedproc._tableDef here runs the outer class's static initializer
            /// first if it has not run yet, so the definition exists when each column is created.
            /// </summary>
            public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GIREPORTNUM, gidiagxmedproc._tableDef);
            public static readonly IntegerColumn DIAGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DIAGNUM, gidiagxmedproc._tableDef);
            public static readonly IntegerColumn MEDPROCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MEDPROCNUM, gidiagxmedproc._tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, gidiagxmedproc._tableDef);
            /// <summary>
            /// Lists the four columns in the same order as the column array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { GIREPORTNUM, DIAGNUM, MEDPROCNUM, FLAGS });
        }
        #endregion

        #region Column Binding
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Maps the fields by ref, which skips the change tracking in the property setters.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // The mapping order follows the column order in initTableDef and Columns.All.
                objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
                objectMapper.MapColumn(ref _diagnum, Columns.DIAGNUM);
                objectMapper.MapColumn(ref _medprocnum, Columns.MEDPROCNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #endregion

        #region Max Num
        /// <summary>
        /// Left empty on purpose, because no column here is a generated key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region XML_TableDefinition
        internal static TableDefinition initTableDef()
        {
            // Every column is an Integer with IsPrimary false and MaxNumKey 0, which is why
            // SetMaxnumKey has nothing to fill.
            ColumnDefinition cGIREPORTNUM = new ColumnDefinition("gireportnum", DataType.Integer) { Property = "_gireportnum", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cDIAGNUM = new ColumnDefinition("diagnum", DataType.Integer) { Property = "_diagnum", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cMEDPROCNUM = new ColumnDefinition("medprocnum", DataType.Integer) { Property = "_medprocnum", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            ColumnDefinition cFLAGS = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary= false, IsIdentity= false, MaxNumKey= 0 };
            // Indexed only by report, in the Dynamic space like the table.
            IndexDefinition idx1 = new IndexDefinition("gidiagxmedproc1", new ColumnDefinition[] {cGIREPORTNUM}, DbSpace.Dynamic) ;
            // The column order in this array must stay in step with Columns.All and with the
            // mapping in InitializeColumns.
            return new TableDefinition("gidiagxmedproc", new ColumnDefinition[] {cGIREPORTNUM,cDIAGNUM,cMEDPROCNUM,cFLAGS}, new IndexDefinition[] {idx1}, DbSpace.Dynamic, typeof(gidiagxmedproc), "dranerel");
        }
        #endregion
    }
}
