/*
 * Maps the mpnotice table onto a DataObject: a numbered notice with a short name and a longer
 * description, with both the table and its index placed in DbSpace.ReadOnly. Its single primary
 * key, mpnoticenum, is filled on demand by SetMaxnumKey from KeyGenerator while it is still 0. The
 * static _tableDef built by initTableDef backs both GetTableDefinition and the nested Columns
 * handles. InitializeColumns maps the backing fields by reference.
 */
using Meldanix.Data;
using FenteLor;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class mpnotice : DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _mpnoticenum;
        public long mpnoticenum
        {
            get { return _mpnoticenum; }
            set { setFieldIfDifferent<long>(ref _mpnoticenum, value, "mpnoticenum"); }
        }

        /// <summary>
        /// mpnoticename is declared as a 10-character column and noticedesc as a 255-character
        /// column in initTableDef.
        /// </summary>
        private string _mpnoticename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string mpnoticename
        {
            get { return _mpnoticename; }
            set { setFieldIfDifferent<string>(ref _mpnoticename, value, "mpnoticename"); }
        }

        private string _noticedesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string noticedesc
        {
            get { return _noticedesc; }
            set { setFieldIfDifferent<string>(ref _noticedesc, value, "noticedesc"); }
        }

        private static string _tableName;

        public static string TableName
        {
            get
            {
                // The cache is filled from the type's name, which matches the table-name string
                // "mpnotice" in initTableDef.
                if (_tableName == null)
                    _tableName = typeof(mpnotice).Name;
                return _tableName;
            }
        }

        public static class Columns
        {
            public static readonly IntegerColumn MPNOTICENUM = DatabaseColumn.Create<IntegerColumn>("mpnoticenum", _tableDef);
            public static readonly CharColumn MPNOTICENAME = DatabaseColumn.Create<CharColumn>("mpnoticename", _tableDef);
            public static readonly CharColumn NOTICEDESC = DatabaseColumn.Create<CharColumn>("noticedesc", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                MPNOTICENUM,
                MPNOTICENAME,
                NOTICEDESC
            });
        }

        public static class ColumnNames
        {
            public const string MPNOTICENUM = "mpnoticenum";
            public const string MPNOTICENAME = "mpnoticename";
            public const string NOTICEDESC = "noticedesc";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._mpnoticenum, Columns.MPNOTICENUM);
                objectMapper.MapColumn(ref this._mpnoticename, Columns.MPNOTICENAME);
                objectMapper.MapColumn(ref this._noticedesc, Columns.NOTICEDESC);
            });
        }

        /// <summary>
        /// Fills the key only when it is 0, so a notice that already has a key keeps it, and
        /// repeated calls do not replace it. For example, a new mpnotice with mpnoticenum 0 gets
        /// the value returned for LegacyKeys.MPNoticeNum on dataSourceName, while one holding 42 is
        /// left at 42. The assignment goes through the property setter, so it passes through
        /// setFieldIfDifferent like any other change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
			if (this.mpnoticenum == 0)
            {
                this.mpnoticenum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.MPNoticeNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // mpnoticenum is the only column here with a nonzero MaxNumKey. It is primary but not
            // an identity column, so in this class its values come from SetMaxnumKey.
            var _mpnoticenumCol = new ColumnDefinition("mpnoticenum", DataType.Integer) { Property = "_mpnoticenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 870 };
            var _mpnoticenameCol = new ColumnDefinition("mpnoticename", DataType.Char, 10) { Property = "_mpnoticename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var _noticedescCol = new ColumnDefinition("noticedesc", DataType.Char, 255) { Property = "_noticedesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Both the unique index on mpnoticenum and the table are placed in DbSpace.ReadOnly,
            // not DbSpace.Main.
            var indices = new IndexDefinition[]{new IndexDefinition("mpnotice1", new ColumnDefinition[]{_mpnoticenumCol}, DbSpace.ReadOnly) { IsUnique = true } };

            return new TableDefinition("mpnotice", new ColumnDefinition[]{_mpnoticenumCol,_mpnoticenameCol,_noticedescCol}, indices, DbSpace.ReadOnly, typeof(mpnotice), "dranerel");
        }

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        public mpnotice() : base() { }
    }
}
