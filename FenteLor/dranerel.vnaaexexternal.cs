/*
 * Maps a four-column table linking two application-entity numbers, vnaonbaseaenum and
 * externalaenum, plus a flags value, under its own primary key vnaaexexternalnum. The static
 * TableDefinition from initTableDef marks that key primary and gives it a unique index. Columns
 * handles bind to the definition, and InitializeColumns maps the fields by ref. Before saving,
 * SetMaxnumKey fills an unset key from KeyGenerator.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Holds external ae title for a given ae title mapping
    /// </summary>
    [Serializable]
    public sealed class vnaaexexternal : DataObject
    {
        #region Properties

        private long _vnaaexexternalnum; // vnaaexexternalnum
        public long vnaaexexternalnum
        {
            get { return _vnaaexexternalnum; }
            // Writes go through setFieldIfDifferent with the column name; the literal must match
            // ColumnNames.VNAAEXEXTERNALNUM.
            set { setFieldIfDifferent(ref _vnaaexexternalnum, value, "vnaaexexternalnum"); }
        }

        private long _vnaonbaseaenum; // vnaonbaseaenum
        public long vnaonbaseaenum
        {
            get { return _vnaonbaseaenum; }
            set { setFieldIfDifferent(ref _vnaonbaseaenum, value, "vnaonbaseaenum"); }
        }

        private long _externalaenum; // externalaenum
        public long externalaenum
        {
            get { return _externalaenum; }
            set { setFieldIfDifferent(ref _externalaenum, value, "externalaenum"); }
        }

        private long _flags; // flags
        public long flags
        {
            get { return _flags; }
            // A plain long; this class defines no bit meanings and does no masking.
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        #endregion Properties

        private static string _tableName;
        public static string TableName => _tableName ?? (_tableName = nameof(vnaaexexternal));

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Column Names

        public static class Columns
        {
            public static readonly IntegerColumn VNAAEXEXTERNALNUM = DatabaseColumn.Create<IntegerColumn>("vnaaexexternalnum", _tableDef);

            public static readonly IntegerColumn VNAONBASEAENUM = DatabaseColumn.Create<IntegerColumn>("vnaonbaseaenum", _tableDef);

            public static readonly IntegerColumn EXTERNALAENUM = DatabaseColumn.Create<IntegerColumn>("externalaenum", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { VNAAEXEXTERNALNUM, VNAONBASEAENUM, EXTERNALAENUM, FLAGS });
        }

        public static class ColumnNames
        {
            public const string VNAAEXEXTERNALNUM = "vnaaexexternalnum";
            public const string VNAONBASEAENUM = "vnaonbaseaenum";
            public const string EXTERNALAENUM = "externalaenum";
            public const string FLAGS = "flags";
        }

        #endregion Column Names

        #region Column Mapping

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields go to the mapper by ref, so loaded values bypass the setters. The four
            // MapColumn calls mirror the four definitions.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _vnaaexexternalnum, Columns.VNAAEXEXTERNALNUM);
                objectMapper.MapColumn(ref _vnaonbaseaenum, Columns.VNAONBASEAENUM);
                objectMapper.MapColumn(ref _externalaenum, Columns.EXTERNALAENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a key of 0 is replaced. A caller-assigned or previously generated key is kept,
            // so repeated calls don't draw new keys. The generator is scoped by dataSourceName.
            if (vnaaexexternalnum == 0)
            {
                this.vnaaexexternalnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VendorNeutralArchiveApplicationEntityExternalNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion Column Mapping

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[4];
            // The only primary column, and the only one with a nonzero MaxNumKey; the other three
            // are plain INTEGER columns.
            columns[0] = new ColumnDefinition(ColumnNames.VNAAEXEXTERNALNUM, DataType.INTEGER) { Property = "_vnaaexexternalnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 977 };
            columns[1] = new ColumnDefinition(ColumnNames.VNAONBASEAENUM, DataType.INTEGER) { Property = "_vnaonbaseaenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[2] = new ColumnDefinition(ColumnNames.EXTERNALAENUM, DataType.INTEGER) { Property = "_externalaenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[3] = new ColumnDefinition(ColumnNames.FLAGS, DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("vnaaexexternal1", new ColumnDefinition[] { columns[0] }, DbSpace.INDEXES);
			// Makes the key index unique; it and the table are placed in DbSpace.INDEXES.
			indexes[0].IsUnique = true;

            return new TableDefinition("vnaaexexternal", columns, indexes, DbSpace.INDEXES, typeof(vnaaexexternal), "dranerel");
        }
    }
}
