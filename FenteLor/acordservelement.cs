/*
 * Holds one row of the acordservelement table: a name and value pair of strings tied to an integer
 * acordservicenum, plus an integer flags column. Its layout follows the same pattern as
 * acordrequest: initTableDef builds a static TableDefinition once, the Columns handles are created
 * against it, and InitializeColumns maps each private field to its handle by reference. Setters
 * write through setFieldIfDifferent using column names that must match ColumnNames and
 * initTableDef. Unlike acordrequest, both the table and its only index are placed in
 * DbSpace.Index.
 */
using System;
using FenteLor.Common;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class acordservelement : DataObject
    {
        public acordservelement()
        {
        }

        #region Override Data Access Methods
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Supported data Properties


        public long acordservicenum
        {
            get { return this._acordservicenum; }
            set
            {
                setFieldIfDifferent(ref this._acordservicenum, value, "acordservicenum");
            }
        }
        /// <summary>
        /// Backed by a Char column 255 characters wide, and starts as the shared Default string.
        /// </summary>
        public String acordelementname
        {
            get { return this._acordelementname; }
            set
            {
                setFieldIfDifferent(ref this._acordelementname, value, "acordelementname");
            }
        }
        /// <summary>
        /// Backed by a Char column only 80 characters wide, much narrower than the 255 allowed for
        /// the name.
        /// </summary>
        public String acordelementvalue
        {
            get { return this._acordelementvalue; }
            set
            {
                setFieldIfDifferent(ref this._acordelementvalue, value, "acordelementvalue");
            }
        }
        public long flags
        {
            get { return this._flags; }
            set
            {
                setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        #endregion

        #region Supported Data Methods

        /// <summary>
        /// Lazily caches "acordservelement", which matches the table name given in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(acordservelement).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Private Instance Variables

        /// <summary>
        /// Zero for the longs and the Default string for both text fields until a value is set or
        /// mapped in.
        /// </summary>
        private long _acordservicenum;
        private String _acordelementname = Default.ONBASE_DEFAULT_STRING;
        private String _acordelementvalue = Default.ONBASE_DEFAULT_STRING;

        private long _flags;
        private static String _tableName;

        #endregion

        /// <summary>
        /// The four mappings follow the order of columnDefs and Columns.All, and each one binds a
        /// field of this instance by reference.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._acordservicenum, Columns.ACORDSERVICENUM);
                objectMapper.MapColumn(ref this._acordelementname, Columns.ACORDELEMENTNAME);
                objectMapper.MapColumn(ref this._acordelementvalue, Columns.ACORDELEMENTVALUE);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });




        }

        /// <summary>
        /// Left empty because no column here is primary or identity and each has MaxNumKey 0, so
        /// there is no numbered key to prepare.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Reading any handle here forces the outer type's static initialization first, so
        /// _tableDef is already built when these handles are created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ACORDSERVICENUM = DatabaseColumn.Create<IntegerColumn>("acordservicenum", _tableDef);
            public static readonly CharColumn ACORDELEMENTNAME = DatabaseColumn.Create<CharColumn>("acordelementname", _tableDef);
            public static readonly CharColumn ACORDELEMENTVALUE = DatabaseColumn.Create<CharColumn>("acordelementvalue", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ACORDSERVICENUM, ACORDELEMENTNAME, ACORDELEMENTVALUE, FLAGS });
        }

        public static class ColumnNames
        {
            public const String ACORDSERVICENUM = "acordservicenum";
            public const String ACORDELEMENTNAME = "acordelementname";
            public const String ACORDELEMENTVALUE = "acordelementvalue";
            public const String FLAGS = "flags";
        }

        // index definitions -- dranerel
        internal static TableDefinition initTableDef()
        {
             ColumnDefinition[] columnDefs =
            {
                new ColumnDefinition("acordservicenum", DataType.Integer)
                {
                    Property = "_acordservicenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("acordelementname", DataType.Char, 255)
                {
                    Property = "_acordelementname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("acordelementvalue", DataType.Char, 80)
                {
                    Property = "_acordelementvalue",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("flags", DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
            };
             // The single index covers acordservicenum by its position, 0, in columnDefs, which
             // suits lookups of every element that belongs to one acordservicenum.
             IndexDefinition[] indexDefs =
            {
                new IndexDefinition("acordservelement1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Index),
            };
            return new TableDefinition("acordservelement", columnDefs, indexDefs, DbSpace.Index, typeof(acordservelement), "dranerel");
        }
    }
}
