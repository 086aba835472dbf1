/*
 * Maps one row of aahostaudit onto a serializable object. The row repeats the four aahost columns,
 * with the same names, types and sizes, behind a leading masterauditnum. One static
 * TableDefinition from initTableDef serves GetTableDefinition and the Columns handles. Setters
 * pass changes to setFieldIfDifferent, and InitializeColumns binds the fields. No column is
 * flagged primary and SetMaxnumKey is empty, so row identity depends only on the unique index over
 * masterauditnum and on the value the caller assigns.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{

    /// <summary>
    /// Class that represents Data Object schema for the aahostaudit Database Table.
    /// </summary>
    [Serializable]
    public sealed class aahostaudit : DataObject
    {
        /// <summary>
        /// Every instance returns the same shared static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Built once by the type initializer. Because Columns reads it, touching Columns first
        /// still builds it before any handle.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Not marked primary in initTableDef; only the unique index aahostaudit1 keeps it distinct
        /// per row.
        /// </summary>
        private long _masterauditnum;
        /// <summary>
        /// This is the key of aahost, but here it is an ordinary value, so many audit rows may
        /// repeat one host number.
        /// </summary>
        private long _aahostnum;
        /// <summary>
        /// Starts from the shared default string rather than null.
        /// </summary>
        private string _aahostname = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _domain = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        public long masterauditnum
        {
            get
            {
                return _masterauditnum;
            }
            set
            {
                // The column name here must match the spelling in Columns, ColumnNames and
                // initTableDef.
                setFieldIfDifferent(ref _masterauditnum, value, "masterauditnum");
            }
        }

        public long aahostnum
        {
            get
            {
                return _aahostnum;
            }
            set
            {
                setFieldIfDifferent(ref _aahostnum, value, "aahostnum");
            }
        }

        public string aahostname
        {
            get
            {
                return _aahostname;
            }
            set
            {
                setFieldIfDifferent(ref _aahostname, value, "aahostname");
            }
        }

        public string domain
        {
            get
            {
                return _domain;
            }
            set
            {
                setFieldIfDifferent(ref _domain, value, "domain");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// The name is cached on first use and equals the class name, which matches the
        /// "aahostaudit" name in TableDefinition.
        /// </summary>
        [NonSerialized]
        private static string _tableName;
        /// <summary>
        /// Gets the table name defined in the database for this data object
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = typeof(aahostaudit).Name);

        /// <summary>
        /// Defines the lists of columns and actions used to map data into the specific object type
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref on this instance, so mapping bypasses the setters. The
            // order follows the column slots.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref _masterauditnum, Columns.MASTERAUDITNUM);
                                     objectMapper.MapColumn(ref _aahostnum, Columns.AAHOSTNUM);
                                     objectMapper.MapColumn(ref _aahostname, Columns.AAHOSTNAME);
                                     objectMapper.MapColumn(ref _domain, Columns.DOMAIN);
                                     objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                 });
        }

        /// <summary>
        /// Left empty, so masterauditnum stays as the caller set it. An unassigned object keeps 0,
        /// which the unique index allows for only one row.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;
        /// <summary>
        /// The handle types must agree with the DataType of the same column in initTableDef:
        /// CharColumn with Char and IntegerColumn with Integer.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn MASTERAUDITNUM = DatabaseColumn.Create<IntegerColumn>("masterauditnum", _tableDef);
            public static readonly IntegerColumn AAHOSTNUM = DatabaseColumn.Create<IntegerColumn>("aahostnum", _tableDef);
            public static readonly CharColumn AAHOSTNAME = DatabaseColumn.Create<CharColumn>("aahostname", _tableDef);
            public static readonly CharColumn DOMAIN = DatabaseColumn.Create<CharColumn>("domain", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the five columns in slot order, with masterauditnum first.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(MASTERAUDITNUM, AAHOSTNUM, AAHOSTNAME, DOMAIN, FLAGS);

        }
        /// <summary>
        /// These are compile-time copies of the column literals, so a rename must touch these,
        /// Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string MASTERAUDITNUM = "masterauditnum";
            public const string AAHOSTNUM = "aahostnum";
            public const string AAHOSTNAME = "aahostname";
            public const string DOMAIN = "domain";
            public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef()
        {
            // The aahost columns sit one slot later here because masterauditnum fills slot 0. The
            // index slots below count on this layout.
            ColumnDefinition[] columnList = new ColumnDefinition[5];
            columnList[0] = new ColumnDefinition("masterauditnum", DataType.Integer);
            columnList[0].Property = "_masterauditnum";
            columnList[0].IsPrimary = false;
            columnList[0].IsIdentity = false;
            // All five columns use a MaxNumKey of 0, in line with SetMaxnumKey generating nothing.
            columnList[0].MaxNumKey = 0;
            columnList[1] = new ColumnDefinition("aahostnum", DataType.Integer);
            columnList[1].Property = "_aahostnum";
            columnList[1].IsPrimary = false;
            columnList[1].IsIdentity = false;
            columnList[1].MaxNumKey = 0;
            // Char 255, the same size as aahost.aahostname, so any stored name fits here.
            columnList[2] = new ColumnDefinition("aahostname", DataType.Char, (long)255);
            columnList[2].Property = "_aahostname";
            columnList[2].IsPrimary = false;
            columnList[2].IsIdentity = false;
            columnList[2].MaxNumKey = 0;
            columnList[3] = new ColumnDefinition("domain", DataType.Char, (long)255);
            columnList[3].Property = "_domain";
            columnList[3].IsPrimary = false;
            columnList[3].IsIdentity = false;
            columnList[3].MaxNumKey = 0;
            columnList[4] = new ColumnDefinition("flags", DataType.Integer);
            columnList[4].Property = "_flags";
            columnList[4].IsPrimary = false;
            columnList[4].IsIdentity = false;
            columnList[4].MaxNumKey = 0;

            IndexDefinition[] indexList = new IndexDefinition[3];
            // The only unique index, so masterauditnum alone tells two audit rows apart.
            indexList[0] = new IndexDefinition("aahostaudit1", new ColumnDefinition[] { columnList[0] }, DbSpace.Index);
            indexList[0].IsUnique = true;                
            
            // Not unique, so it returns every audit row recorded for one host number.
            indexList[1] = new IndexDefinition("aahostaudit2", new ColumnDefinition[] { columnList[1] }, DbSpace.Index);
            // Slot 2 is aahostname, the same column that aahost3 indexes in the main table.
            indexList[2] = new IndexDefinition("aahostaudit4", new ColumnDefinition[] { columnList[2] }, DbSpace.Index);

            return new TableDefinition("aahostaudit", columnList, indexList, DbSpace.Index, typeof(aahostaudit), "dranerel");
        }


        public aahostaudit()
        {
        }


    }
}
