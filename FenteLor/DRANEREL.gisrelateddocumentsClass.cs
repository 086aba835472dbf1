/*
 * Maps one row of the gisrelateddocuments table onto a serializable DataObject with four long
 * columns: a key, gisconfiglayernum, itemtypenum and flags. initTableDef builds the static
 * TableDefinition once, and both GetTableDefinition and the Columns objects use it.
 * InitializeColumns hands each backing field by reference to its Columns entry, while setters
 * route writes through setFieldIfDifferent. SetMaxnumKey fills a zero key from the
 * GISRelatedDocumentNum legacy sequence.
 */
namespace FenteLor
{
    using System;

    using Meldanix.Data;

    [Serializable()]
    public sealed class gisrelateddocuments
        : Meldanix.Data.DataObject
    {
        #region Implementation

        /// <summary>
        /// Returns the shared static definition, the same object for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key; the default 0 means unassigned.
        /// </summary>
        private long _gisrelateddocnum;
        public long gisrelateddocnum
        {
            get
            {
                return this._gisrelateddocnum;
            }
            set
            {
                // The column-name string must stay equal to ColumnNames.GISRELATEDDOCNUM and the
                // definition name; each setter below follows the same rule.
                base.setFieldIfDifferent<long>(ref this._gisrelateddocnum, value, "gisrelateddocnum");
            }
        }

        /// <summary>
        /// Same name and type as the gisconfiglayernum column of gisrelatedclass, and indexed in
        /// this table by the second index.
        /// </summary>
        private long _gisconfiglayernum;
        public long gisconfiglayernum
        {
            get
            {
                return this._gisconfiglayernum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._gisconfiglayernum, value, "gisconfiglayernum");
            }
        }

        private long _itemtypenum;
        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
            }
        }

        /// <summary>
        /// Kept as one long; no individual bits are read or set here.
        /// </summary>
        private long _flags;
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

        #region Data Columns Definition

        /// <summary>
        /// This class contains the static DatabaseColumn objects for the
        /// corresponding OnBase data table.
        /// These should only be used for reference when constructing queries.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Created by name against _tableDef, so the string has to match the ColumnDefinition
            /// in initTableDef.
            /// </summary>
            public static readonly IntegerColumn GISRELATEDDOCNUM =
                DatabaseColumn.Create<IntegerColumn>
                ("gisrelateddocnum", _tableDef);

            public static readonly IntegerColumn GISCONFIGLAYERNUM =
                DatabaseColumn.Create<IntegerColumn>
                ("gisconfiglayernum", _tableDef);

            public static readonly IntegerColumn ITEMTYPENUM =
                DatabaseColumn.Create<IntegerColumn>
                ("itemtypenum", _tableDef);

            public static readonly IntegerColumn FLAGS =
                DatabaseColumn.Create<IntegerColumn>
                ("flags", _tableDef);

            /// <summary>
            /// Gets AllColumns object representing all columns in table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
            new DatabaseColumn[] {
                    GISRELATEDDOCNUM,
                    GISCONFIGLAYERNUM,
                    ITEMTYPENUM,
                    FLAGS
                });
        }

        /// <summary>
        /// Class containing the name of each column in the table "gisrelateddocuments"
        /// </summary>
        public static class ColumnNames
        {
            public const string GISRELATEDDOCNUM = "gisrelateddocnum";
            public const string GISCONFIGLAYERNUM = "gisconfiglayernum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Initialized with the type. Columns depends on it, and initTableDef does not touch
        /// Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion // Data Columns Definition

        private static string _tableName;
        /// <summary>
        /// Comes from the class name, so renaming the class changes this value but not the name in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(gisrelateddocuments).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// The ref bindings let the mapper fill the fields directly, skipping the setters. Columns
        /// added to the definition need a MapColumn line here too.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _gisrelateddocnum, Columns.GISRELATEDDOCNUM);
                objectMapper.MapColumn(ref _gisconfiglayernum, Columns.GISCONFIGLAYERNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key that is already non-zero is kept, so a repeated call does not consume another
            // sequence number.
            if (this.gisrelateddocnum == 0)
            {

                this.gisrelateddocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GISRelatedDocumentNum);
            }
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
            // Four columns in the same order as the fields and Columns; this array size must match
            // the slots filled below.
            ColumnDefinition[] defs = new ColumnDefinition[4];
            defs[0] = new ColumnDefinition("gisrelateddocnum", DataType.Long);
            defs[0].Property = "_gisrelateddocnum";
            defs[0].IsPrimary = true;
            defs[0].IsIdentity = false;
            // Only the key column has a non-zero MaxNumKey.
            defs[0].MaxNumKey = 1137;
            defs[1] = new ColumnDefinition("gisconfiglayernum", DataType.Long);
            defs[1].Property = "_gisconfiglayernum";
            defs[1].IsPrimary = false;
            defs[1].IsIdentity = false;
            defs[1].MaxNumKey = 0;
            defs[2] = new ColumnDefinition("itemtypenum", DataType.Long);
            defs[2].Property = "_itemtypenum";
            defs[2].IsPrimary = false;
            defs[2].IsIdentity = false;
            defs[2].MaxNumKey = 0;
            defs[3] = new ColumnDefinition("flags", DataType.Long);
            defs[3].Property = "_flags";
            defs[3].IsPrimary = false;
            defs[3].IsIdentity = false;
            defs[3].MaxNumKey = 0;
            // This table defines two indexes, so the array length is 2.
            IndexDefinition[] idxs = new IndexDefinition[2];
            idxs[0] = new Meldanix.Data.IndexDefinition("gisrelateddocuments1", new ColumnDefinition[] { defs[0] }, DbSpace.MainDbSpaceId);
            idxs[0].IsUnique = true;
            // A second index on gisconfiglayernum alone. Unlike the key index, IsUnique is not set
            // here.
            idxs[1] = new Meldanix.Data.IndexDefinition("gisrelateddocuments2", new ColumnDefinition[] { defs[1] }, DbSpace.MainDbSpaceId);
            return new TableDefinition("gisrelateddocuments", defs, idxs, DbSpace.MainDbSpaceId, typeof(FenteLor.gisrelateddocuments), "dranerel");
        }

        #endregion
    }
}
