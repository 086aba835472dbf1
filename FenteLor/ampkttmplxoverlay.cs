/*
 * Maps rows of the ampkttmplxoverlay table, each holding an amtemplatenum and a textoverlaynum
 * along with a flags value. It uses the same DataObject pattern as ampackettemplate: a static
 * table definition, typed handles in Columns, and a map action that binds the three fields. Unlike
 * ampackettemplate and ampublish, it has no primary key and SetMaxnumKey generates nothing.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public sealed class ampkttmplxoverlay : DataObject
    {
        /// <summary>
        /// Uses the same column name as the key of ampackettemplate. The code here adds no
        /// constraint linking the two tables.
        /// </summary>
        private long _amtemplatenum;
        private long _textoverlaynum;
        private long _flags;
        /// <summary>
        /// Built once when the type initializes and shared by every instance through
        /// GetTableDefinition.
        /// </summary>
        [field: NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        public ampkttmplxoverlay()
        {
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long amtemplatenum
        {
            get
            {
                return this._amtemplatenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._amtemplatenum, value, "amtemplatenum");
            }
        }

        public long textoverlaynum
        {
            get
            {
                return this._textoverlaynum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._textoverlaynum, value, "textoverlaynum");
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
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ampkttmplxoverlay).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the three fields by reference in the same order as their definitions in
            // initTableDef.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._amtemplatenum, ampkttmplxoverlay.Columns.AMTEMPLATENUM);
                objectMapper.MapColumn(ref this._textoverlaynum, ampkttmplxoverlay.Columns.TEXTOVERLAYNUM);
                objectMapper.MapColumn(ref this._flags, ampkttmplxoverlay.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty because none of the three columns is primary, so there is no key for
        /// KeyGenerator to fill. Callers must set amtemplatenum and textoverlaynum themselves.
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

        /// <summary>
        /// All three columns are non-primary with MaxNumKey 0, unlike the key columns of the other
        /// two tables.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] { 
                new ColumnDefinition("amtemplatenum", DataType.Long) { Property = "_amtemplatenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("textoverlaynum", DataType.Long) { Property = "_textoverlaynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("flags", DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
             };
            // The only index, ampkttmplxoverlay1, covers amtemplatenum and sets no IsUnique,
            // unlike ampackettemplate1. It depends on amtemplatenum staying at columns[0].
            IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("ampkttmplxoverlay1", new ColumnDefinition[] { columns[0] }, DbSpace.Table) };
            return new TableDefinition("ampkttmplxoverlay", columns, indexes, DbSpace.Table, typeof(ampkttmplxoverlay), "dranerel");
        }

        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn AMTEMPLATENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("amtemplatenum", ampkttmplxoverlay._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", ampkttmplxoverlay._tableDef);
            public static readonly Meldanix.Data.IntegerColumn TEXTOVERLAYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("textoverlaynum", ampkttmplxoverlay._tableDef);
            /// <summary>
            /// All follows the definition order and must stay after the three handles, because
            /// static fields initialize in textual order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] { AMTEMPLATENUM, TEXTOVERLAYNUM, FLAGS });
        }

        /// <summary>
        /// Compile-time copies of the three column names, which must match initTableDef and
        /// Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string AMTEMPLATENUM = "amtemplatenum";
            public const string TEXTOVERLAYNUM = "textoverlaynum";
            public const string FLAGS = "flags";
        }
    }
}
