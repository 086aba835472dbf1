/*
 * Maps rows of the m2wchartplotaxis table onto a DataObject. Each row is keyed by plotaxisnum,
 * tied to a web part by webpartnum, and holds integer mode, range, step and axis codes plus flags.
 * The static definition from initTableDef is shared by all instances and by the Columns handles.
 * InitializeColumns binds every column to its backing field, and the setters route writes through
 * the base class. SetMaxnumKey assigns the key from the legacy generator while it is still 0.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class m2wchartplotaxis : DataObject
    {
        /// <summary>
        /// Initialized once for the type, before any Columns handle reads it; all instances share
        /// it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Each handle reads _tableDef, which forces the outer type's static initializer to run
        /// first. All lists the eight columns in the same order as initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn PLOTAXISNUM = DatabaseColumn.Create<IntegerColumn>("plotaxisnum", _tableDef);
            public static readonly IntegerColumn WEBPARTNUM = DatabaseColumn.Create<IntegerColumn>("webpartnum", _tableDef);
            public static readonly IntegerColumn AXISMODECODE = DatabaseColumn.Create<IntegerColumn>("axismodecode", _tableDef);
            public static readonly IntegerColumn MINVALUE = DatabaseColumn.Create<IntegerColumn>("minvalue", _tableDef);
            public static readonly IntegerColumn MAXVALUE = DatabaseColumn.Create<IntegerColumn>("maxvalue", _tableDef);
            public static readonly IntegerColumn STEP = DatabaseColumn.Create<IntegerColumn>("step", _tableDef);
            public static readonly IntegerColumn AXISCODE = DatabaseColumn.Create<IntegerColumn>("axiscode", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                                                                          PLOTAXISNUM,WEBPARTNUM,AXISMODECODE,MINVALUE,MAXVALUE,STEP,AXISCODE,FLAGS
                                                                      });
        }
        /// <summary>
        /// These names are passed by the setters to setFieldIfDifferent. They repeat the literals
        /// in Columns and initTableDef and must change together with them.
        /// </summary>
        public static class ColumnNames
        {
            public const string PLOTAXISNUM = "plotaxisnum";
            public const string WEBPARTNUM = "webpartnum";
            public const string AXISMODECODE = "axismodecode";
            public const string MINVALUE = "minvalue";
            public const string MAXVALUE = "maxvalue";
            public const string STEP = "step";
            public const string AXISCODE = "axiscode";
            public const string FLAGS = "flags";
        }
        /// <summary>
        /// Every instance returns the same static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Primary key; 0 marks it as unassigned, which is the condition SetMaxnumKey checks.
        /// </summary>
        private long _plotaxisnum = 0;
        /// <summary>
		/// Get/set the _plotaxisnum value
		/// </summary>
		public long plotaxisnum
        {
            get
            {
                return _plotaxisnum;
            }
            set
            {
                // The write goes through the base class's setFieldIfDifferent with this column's
                // name instead of setting the field directly. The other setters in this class
                // follow the same pattern.
                setFieldIfDifferent(ref _plotaxisnum, value, ColumnNames.PLOTAXISNUM);
            }
        }
        private long _webpartnum = 0;
        /// <summary>
		/// Get/set the _webpartnum value
		/// </summary>
		public long webpartnum
        {
            get
            {
                return _webpartnum;
            }
            set
            {
                setFieldIfDifferent(ref _webpartnum, value, ColumnNames.WEBPARTNUM);
            }
        }
        private long _axismodecode = 0;
        /// <summary>
		/// Get/set the _axismodecode value
		/// </summary>
		public long axismodecode
        {
            get
            {
                return _axismodecode;
            }
            set
            {
                setFieldIfDifferent(ref _axismodecode, value, ColumnNames.AXISMODECODE);
            }
        }
        /// <summary>
        /// minvalue, maxvalue and step are stored exactly as given. This class neither compares
        /// them with one another nor checks step.
        /// </summary>
        private long _minvalue = 0;
        /// <summary>
		/// Get/set the _minvalue value
		/// </summary>
		public long minvalue
        {
            get
            {
                return _minvalue;
            }
            set
            {
                setFieldIfDifferent(ref _minvalue, value, ColumnNames.MINVALUE);
            }
        }
        private long _maxvalue = 0;
        /// <summary>
		/// Get/set the _maxvalue value
		/// </summary>
		public long maxvalue
        {
            get
            {
                return _maxvalue;
            }
            set
            {
                setFieldIfDifferent(ref _maxvalue, value, ColumnNames.MAXVALUE);
            }
        }
        private long _step = 0;
        /// <summary>
		/// Get/set the _step value
		/// </summary>
		public long step
        {
            get
            {
                return _step;
            }
            set
            {
                setFieldIfDifferent(ref _step, value, ColumnNames.STEP);
            }
        }
        private long _axiscode = 0;
        /// <summary>
		/// Get/set the _axiscode value
		/// </summary>
		public long axiscode
        {
            get
            {
                return _axiscode;
            }
            set
            {
                setFieldIfDifferent(ref _axiscode, value, ColumnNames.AXISCODE);
            }
        }
        private long _flags = 0;
        /// <summary>
		/// Get/set the _flags value
		/// </summary>
		public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }
        /// <summary>
        /// Computed once from the type name and then cached. The value matches the literal table
        /// name used in initTableDef only while the class keeps this name.
        /// </summary>
        private static string _tableName = null;
        /// <summary>
        /// Gets the listed table name. 
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(m2wchartplotaxis).Name;
                return _tableName;
            }
        }
        /// <summary>
        /// Binds all eight backing fields by reference, so loading a row fills the fields directly
        /// without passing through the setters. The order follows the column order of initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _plotaxisnum, Columns.PLOTAXISNUM);
                objectMapper.MapColumn(ref _webpartnum, Columns.WEBPARTNUM);
                objectMapper.MapColumn(ref _axismodecode, Columns.AXISMODECODE);
                objectMapper.MapColumn(ref _minvalue, Columns.MINVALUE);
                objectMapper.MapColumn(ref _maxvalue, Columns.MAXVALUE);
                objectMapper.MapColumn(ref _step, Columns.STEP);
                objectMapper.MapColumn(ref _axiscode, Columns.AXISCODE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Generates a key only when plotaxisnum is 0. A fresh object gets the next legacy key for
        /// the given data source under LegacyKeys.PlotAxisNum, while an object already holding 7
        /// keeps 7. The new value is assigned through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (plotaxisnum == 0)
            {
                plotaxisnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PlotAxisNum);
            }
        }

        /// <summary>
        /// Always false for this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Declares eight integer columns, with plotaxisnum as the primary, non-identity key whose
        /// MaxNumKey is 504 while every other column has 0. It adds a unique index on the key and a
        /// non-unique index on webpartnum. The Property strings must match the field names used in
        /// InitializeColumns.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[8];
            columnDefinitions[0] = new ColumnDefinition("plotaxisnum", DataType.INTEGER) { Property = "_plotaxisnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 504 };
            columnDefinitions[1] = new ColumnDefinition("webpartnum", DataType.INTEGER) { Property = "_webpartnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[2] = new ColumnDefinition("axismodecode", DataType.INTEGER) { Property = "_axismodecode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[3] = new ColumnDefinition("minvalue", DataType.INTEGER) { Property = "_minvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[4] = new ColumnDefinition("maxvalue", DataType.INTEGER) { Property = "_maxvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[5] = new ColumnDefinition("step", DataType.INTEGER) { Property = "_step", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[6] = new ColumnDefinition("axiscode", DataType.INTEGER) { Property = "_axiscode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[7] = new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            IndexDefinition[] indexDefinitions = new IndexDefinition[2];
            indexDefinitions[0] = new IndexDefinition("m2wchartplotaxis1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.Default) { IsUnique = true };
            indexDefinitions[1] = new IndexDefinition("m2wchartplotaxis2", new ColumnDefinition[] { columnDefinitions[1] }, DbSpace.Default);
            return new TableDefinition("m2wchartplotaxis", columnDefinitions, indexDefinitions, DbSpace.Default, typeof(m2wchartplotaxis), "dranerel");
        }
    }
}
