/*
 * Maps rows of the ampublish table. Each row ties an ammeetingnum, two item numbers, a publish
 * type, flags, an agenda item, a document revision and a creation time to its own ampublishnum
 * key. It follows the same DataObject pattern: initTableDef builds a static schema once, Columns
 * makes typed handles from it, and InitializeColumns binds the nine fields by reference.
 * SetMaxnumKey draws a key from KeyGenerator when ampublishnum is zero. Unlike the other two
 * tables, its table and indexes are placed in DbSpace.Multimedia, and it adds a second index on
 * ammeetingnum.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public sealed class ampublish : DataObject
    {
        /// <summary>
        /// The primary key. A value of zero marks it as unassigned for SetMaxnumKey.
        /// </summary>
        private long _ampublishnum;
        private long _ammeetingnum;
        private long _itemnum;
        private long _publishitemnum;
        /// <summary>
        /// Starts at the shared default date from FenteLor.Common.Default rather than DateTime's
        /// own default, so an unset creation time holds that value.
        /// </summary>
        private DateTime _datecreated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _publishtype;
        private long _flags;
        private long _agendaitemnum;
        private long _docrevnum;
        /// <summary>
        /// Built once when the type initializes and shared by every instance through
        /// GetTableDefinition.
        /// </summary>
        [field: NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        public ampublish()
        {
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long ampublishnum
        {
            get
            {
                return this._ampublishnum;
            }
            set
            {
                // Like every setter here, it passes the field by reference, the value and the
                // column name to setFieldIfDifferent. The name must match the string in
                // initTableDef.
                base.setFieldIfDifferent<long>(ref this._ampublishnum, value, "ampublishnum");
            }
        }

        public long ammeetingnum
        {
            get
            {
                return this._ammeetingnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._ammeetingnum, value, "ammeetingnum");
            }
        }

        public long itemnum
        {
            get
            {
                return this._itemnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
            }
        }

        public long publishitemnum
        {
            get
            {
                return this._publishitemnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._publishitemnum, value, "publishitemnum");
            }
        }

        public DateTime datecreated
        {
            get
            {
                return this._datecreated;
            }
            // The only setter in this class with DateTime as the type argument. It pairs with the
            // DateTime column definition and the DateTimeColumn handle.
            set
            {
                base.setFieldIfDifferent<DateTime>(ref this._datecreated, value, "datecreated");
            }
        }

        public long publishtype
        {
            get
            {
                return this._publishtype;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._publishtype, value, "publishtype");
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

        public long agendaitemnum
        {
            get
            {
                return this._agendaitemnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._agendaitemnum, value, "agendaitemnum");
            }
        }

        public long docrevnum
        {
            get
            {
                return this._docrevnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._docrevnum, value, "docrevnum");
            }
        }

        /// <summary>
        /// Caches typeof(ampublish).Name on the first read. It matches the ampublish literal in
        /// initTableDef only as long as the class keeps that name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ampublish).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The nine MapColumn calls mirror the column order in initTableDef. datecreated binds
        /// through DATECREATED, a DateTimeColumn, while the others use IntegerColumn handles.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref this._ampublishnum, ampublish.Columns.AMPUBLISHNUM);
                    objectMapper.MapColumn(ref this._ammeetingnum, ampublish.Columns.AMMEETINGNUM);
                    objectMapper.MapColumn(ref this._itemnum, ampublish.Columns.ITEMNUM);
                    objectMapper.MapColumn(ref this._publishitemnum, ampublish.Columns.PUBLISHITEMNUM);
                    objectMapper.MapColumn(ref this._datecreated, ampublish.Columns.DATECREATED);
                    objectMapper.MapColumn(ref this._publishtype, ampublish.Columns.PUBLISHTYPE);
                    objectMapper.MapColumn(ref this._flags, ampublish.Columns.FLAGS);
                    objectMapper.MapColumn(ref this._agendaitemnum, ampublish.Columns.AGENDAITEMNUM);
                    objectMapper.MapColumn(ref this._docrevnum, ampublish.Columns.DOCREVNUM);
                });
        }

        /// <summary>
        /// Keeps an existing non-zero ampublishnum and otherwise asks KeyGenerator for a legacy key
        /// under LegacyKeys.AMPublishNum for the given data source. For example, an object still at
        /// 0 gets the generated value, while one already at 15 is unchanged. The assignment goes
        /// through the property setter, so setFieldIfDifferent sees it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.ampublishnum == 0L)
            {
                this.ampublishnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMPublishNum);
            }
        }

        /// <summary>
        /// Returns false, the same as the other two tables.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Nine definitions with only ampublishnum marked primary and given a non-zero MaxNumKey.
        /// datecreated is the one DateTime column.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] { 
                new ColumnDefinition("ampublishnum", DataType.Long) { Property = "_ampublishnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0x3a9 }, 
                new ColumnDefinition("ammeetingnum", DataType.Long) { Property = "_ammeetingnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("itemnum", DataType.Long) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("publishitemnum", DataType.Long) { Property = "_publishitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("datecreated", DataType.DateTime) { Property = "_datecreated", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("publishtype", DataType.Long) { Property = "_publishtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("flags", DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("agendaitemnum", DataType.Long) { Property = "_agendaitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("docrevnum", DataType.Long) { Property = "_docrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
             };
            // ampublish1 is a unique index on columns[0] (ampublishnum), and ampublish2 is an
            // index on columns[1] (ammeetingnum) with no IsUnique set. Both are in
            // DbSpace.Multimedia and depend on those array positions, so reordering the
            // definitions would move them.
            IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("ampublish1", new ColumnDefinition[] { columns[0] }, DbSpace.Multimedia) { IsUnique = true }, new IndexDefinition("ampublish2", new ColumnDefinition[] { columns[1] }, DbSpace.Multimedia) };
            // The table itself also goes to DbSpace.Multimedia, while ampackettemplate and
            // ampkttmplxoverlay use DbSpace.Table.
            return new TableDefinition("ampublish", columns, indexes, DbSpace.Multimedia, typeof(ampublish), "dranerel");
        }

        /// <summary>
        /// Handles created against _tableDef by name. Reading one triggers ampublish's static
        /// initialization first, so the definition exists before Create runs.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn AGENDAITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("agendaitemnum", ampublish._tableDef);
            public static readonly Meldanix.Data.IntegerColumn AMMEETINGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ammeetingnum", ampublish._tableDef);
            public static readonly Meldanix.Data.IntegerColumn AMPUBLISHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ampublishnum", ampublish._tableDef);
            public static readonly Meldanix.Data.DateTimeColumn DATECREATED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datecreated", ampublish._tableDef);
            public static readonly Meldanix.Data.IntegerColumn DOCREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("docrevnum", ampublish._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", ampublish._tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", ampublish._tableDef);
            public static readonly Meldanix.Data.IntegerColumn PUBLISHITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("publishitemnum", ampublish._tableDef);
            public static readonly Meldanix.Data.IntegerColumn PUBLISHTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("publishtype", ampublish._tableDef);
            /// <summary>
            /// All lists the handles in definition order. Because static readonly fields initialize
            /// top to bottom, it must stay below the nine handles it references.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] { AMPUBLISHNUM, AMMEETINGNUM, ITEMNUM, PUBLISHITEMNUM, DATECREATED, PUBLISHTYPE, FLAGS, AGENDAITEMNUM, DOCREVNUM });
        }

        /// <summary>
        /// Compile-time copies of the nine column names. They must stay equal to the strings in
        /// initTableDef and in Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string AGENDAITEMNUM = "agendaitemnum";
            public const string AMMEETINGNUM = "ammeetingnum";
            public const string AMPUBLISHNUM = "ampublishnum";
            public const string DATECREATED = "datecreated";
            public const string DOCREVNUM = "docrevnum";
            public const string FLAGS = "flags";
            public const string ITEMNUM = "itemnum";
            public const string PUBLISHITEMNUM = "publishitemnum";
            public const string PUBLISHTYPE = "publishtype";
        }
    }
}
