/*
 * Carries one vendornarchiveitem row for the Meldanix data layer as six fields: two long links,
 * three study strings and a flags value. initTableDef runs once during type initialization. It
 * builds the column list step by step and adds three single-column indexes, and the Columns
 * handles and All are created against that definition. InitializeColumns registers a map action
 * that binds every private field by reference to its column in table order, and the properties
 * send writes through setFieldIfDifferent. Unlike vendornarchive, this table has no primary key
 * and SetMaxnumKey does nothing, so the caller fills every link value itself.
 */
using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor {
    /// <summary>
    /// Maps one study stored in a vendor neutral archive. itemnum and vendornarchivenum link it to
    /// its document and its archive, and the UID and accession strings identify the study.
    /// </summary>
    [Serializable()]
    public sealed class vendornarchiveitem : DataObject {
        /// <summary>
        /// itemnum and vendornarchivenum default to 0, so an item that was never linked carries 0
        /// in both.
        /// </summary>
        private long _itemnum;
        private long _vendornarchivenum;
        /// <summary>
        /// All three string fields start at the shared default, so unset values are written as that
        /// default and never as null.
        /// </summary>
        private string _studyinstanceuid = Common.Default.ONBASE_DEFAULT_STRING;

        private string _studyseriesuid = Common.Default.ONBASE_DEFAULT_STRING;

        private string _accessionnum = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// flags starts at 0, like the other long fields; only the string fields use the shared
        /// default.
        /// </summary>
        private long _flags;

        public static class Columns {
            /// <summary>
            /// Each handle reads _tableDef, so the outer static initializer, and with it
            /// initTableDef, completes before Columns is used. The UID and accession handles are
            /// CharColumn; the rest are IntegerColumn.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn VENDORNARCHIVENUM = DatabaseColumn.Create<IntegerColumn>("vendornarchivenum", _tableDef);
            public static readonly CharColumn STUDYINSTANCEUID = DatabaseColumn.Create<CharColumn>("studyinstanceuid", _tableDef);
            public static readonly CharColumn STUDYSERIESUID = DatabaseColumn.Create<CharColumn>("studyseriesuid", _tableDef);
            public static readonly CharColumn ACCESSIONNUM = DatabaseColumn.Create<CharColumn>("accessionnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
    
            /// <summary>
            /// All lists the six handles in table order, matching initTableDef and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {ITEMNUM, VENDORNARCHIVENUM, STUDYINSTANCEUID, STUDYSERIESUID, ACCESSIONNUM, FLAGS});
        }

        /// <summary>
        /// These constants duplicate the literals in Columns, the setters and initTableDef, so a
        /// rename must change each copy.
        /// </summary>
        public static class ColumnNames {
            public const string ITEMNUM = "itemnum";

            public const string VENDORNARCHIVENUM = "vendornarchivenum";

            public const string STUDYINSTANCEUID = "studyinstanceuid";

            public const string STUDYSERIESUID = "studyseriesuid";

            public const string ACCESSIONNUM = "accessionnum";

            public const string FLAGS = "flags";
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// _tableName starts as null and is filled on the first read of TableName.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the one static definition, so every instance shares the same column and index
        /// objects.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long itemnum
        {
            get
            {
                return this._itemnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
            }
        }

        public long vendornarchivenum
        {
            get
            {
                return this._vendornarchivenum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._vendornarchivenum, value, "vendornarchivenum");
            }
        }

        public string studyinstanceuid
        {
            get
            {
                return this._studyinstanceuid;
            }
            set
            {
                // Like the other setters, this passes the field by reference, with its column
                // name, to setFieldIfDifferent instead of assigning it.
                this.setFieldIfDifferent(ref this._studyinstanceuid, value, "studyinstanceuid");
            }
        }

        public string studyseriesuid
        {
            get
            {
                return this._studyseriesuid;
            }
            set
            {
                this.setFieldIfDifferent(ref this._studyseriesuid, value, "studyseriesuid");
            }
        }

        public string accessionnum
        {
            get
            {
                return this._accessionnum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._accessionnum, value, "accessionnum");
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                // The cached class name, "vendornarchiveitem", matches the table name passed to
                // TableDefinition.
                if ((_tableName == null))
                {
                    _tableName = typeof(vendornarchiveitem).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The order matches initTableDef: the two long links, then the three strings, then
                // flags.
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref this._vendornarchivenum, Columns.VENDORNARCHIVENUM);
                objectMapper.MapColumn(ref this._studyinstanceuid, Columns.STUDYINSTANCEUID);
                objectMapper.MapColumn(ref this._studyseriesuid, Columns.STUDYSERIESUID);
                objectMapper.MapColumn(ref this._accessionnum, Columns.ACCESSIONNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            }
            );

        }

        /// <summary>
        /// Left empty: this table has no primary or generated key, so itemnum and vendornarchivenum
        /// must be set by the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            var objTable_17 = new ColumnDefinition("itemnum", DataType.Int);
            // Each colsN array copies the references from the one before and adds one
            // ColumnDefinition, so settings made through cols1 still apply in cols6, the array
            // that is passed on.
            ColumnDefinition[] cols1 = new [] {objTable_17};
            cols1[0].Property = "_itemnum";
            cols1[0].IsPrimary = false;
            cols1[0].IsIdentity = false;
            cols1[0].MaxNumKey = 0;
            var objTable_18 = new ColumnDefinition("vendornarchivenum", DataType.Int);
            ColumnDefinition[] cols2 = new [] {cols1[0], objTable_18};
            cols2[1].Property = "_vendornarchivenum";
            cols2[1].IsPrimary = false;
            cols2[1].IsIdentity = false;
            cols2[1].MaxNumKey = 0;
            // The UID and accession columns are 80 characters each; values longer than that do not
            // fit.
            var objTable_19 = new ColumnDefinition("studyinstanceuid", DataType.Char, 80);
            ColumnDefinition[] cols3 = new [] {cols2[0], cols2[1], objTable_19};
            cols3[2].Property = "_studyinstanceuid";
            cols3[2].IsPrimary = false;
            cols3[2].IsIdentity = false;
            cols3[2].MaxNumKey = 0;
            var objTable_20 = new ColumnDefinition("studyseriesuid", DataType.Char, 80);
            ColumnDefinition[] cols4 = new [] {cols3[0], cols3[1], cols3[2], objTable_20};
            cols4[3].Property = "_studyseriesuid";
            cols4[3].IsPrimary = false;
            cols4[3].IsIdentity = false;
            cols4[3].MaxNumKey = 0;
            var objTable_21 = new ColumnDefinition("accessionnum", DataType.Char, 80);
            ColumnDefinition[] cols5 = new [] {cols4[0], cols4[1], cols4[2], cols4[3], objTable_21};
            cols5[4].Property = "_accessionnum";
            cols5[4].IsPrimary = false;
            cols5[4].IsIdentity = false;
            cols5[4].MaxNumKey = 0;
            var objTable_22 = new ColumnDefinition("flags", DataType.Int);
            // cols6 is the final array, and the indexes and the table take their columns from it:
            // cols6[0], cols6[2] and cols6[4] are itemnum, studyinstanceuid and accessionnum.
            ColumnDefinition[] cols6 = new [] {cols5[0], cols5[1], cols5[2], cols5[3], cols5[4], objTable_22};
            cols6[5].Property = "_flags";
            cols6[5].IsPrimary = false;
            cols6[5].IsIdentity = false;
            // No column sets IsPrimary or a MaxNumKey above 0, in keeping with the empty
            // SetMaxnumKey.
            cols6[5].MaxNumKey = 0;
            // These indexes cover itemnum, studyinstanceuid and accessionnum, so lookups by
            // document, study UID or accession number are indexed. vendornarchivenum and
            // studyseriesuid have no index, and no index is unique, so one study may appear more
            // than once.
            IndexDefinition[] indexes = new [] {new IndexDefinition("vendornarchiveitem1", new [] {cols6[0]}, DbSpace.DATA), new IndexDefinition("vendornarchiveitem2", new [] {cols6[2]}, DbSpace.DATA), new IndexDefinition("vendornarchiveitem3", new [] {cols6[4]}, DbSpace.DATA)};
            // This table and its indexes are placed in the DATA space, unlike the other tables
            // here, which use DRANEREL.
            return new TableDefinition("vendornarchiveitem", cols6, indexes, DbSpace.DATA, typeof(vendornarchiveitem), "dranerel");
        }

        /// <summary>
        /// Field initializers run before this base() call, so by the time it runs the three strings
        /// already hold the shared default and the long fields hold 0.
        /// </summary>
        public vendornarchiveitem() : 
                base()
        {
        }
    }
}
