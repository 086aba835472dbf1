/*
 * Maps one row of the gisrelatedclass table onto a serializable DataObject made entirely of long
 * columns: a key plus gisconfiglayernum, classid, flags and filterid. One static TableDefinition
 * from initTableDef is shared by GetTableDefinition and the Columns objects, and InitializeColumns
 * binds each backing field by reference to its Columns entry. Setters pass every write and its
 * column name to the base class's setFieldIfDifferent. SetMaxnumKey assigns the key from the
 * GISRelatedClassNum legacy sequence, and only while the key is still 0.
 */
namespace FenteLor
{
    using System;

    using Meldanix.Data;

    [Serializable()]
    public sealed class gisrelatedclass
        : Meldanix.Data.DataObject
    {
        #region Implementation

        /// <summary>
        /// All instances share this single static definition, so any change made to it affects
        /// every object of the type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key; 0 marks an object that has no key yet.
        /// </summary>
        private long _gisrelclassnum;
        public long gisrelclassnum
        {
            get
            {
                return this._gisrelclassnum;
            }
            set
            {
                // The column-name string must match ColumnNames and initTableDef; each setter
                // below repeats this pattern.
                base.setFieldIfDifferent<long>(ref this._gisrelclassnum, value, "gisrelclassnum");
            }
        }

        /// <summary>
        /// The gisrelateddocuments table in this document has a column with the same name and type.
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

        private long _classid;
        public long classid
        {
            get
            {
                return this._classid;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._classid, value, "classid");
            }
        }

        /// <summary>
        /// Stored and mapped as a single long; this class names no bits and tests none.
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

        private long _filterid;
        public long filterid
        {
            get
            {
                return this._filterid;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._filterid, value, "filterid");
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
            /// Each column object is created by name against _tableDef, so its string must match a
            /// ColumnDefinition name in initTableDef.
            /// </summary>
            public static readonly IntegerColumn GISRELCLASSNUM =
                DatabaseColumn.Create<IntegerColumn>
                ("gisrelclassnum", _tableDef);

            public static readonly IntegerColumn GISCONFIGLAYERNUM =
                DatabaseColumn.Create<IntegerColumn>
                ("gisconfiglayernum", _tableDef);

            public static readonly IntegerColumn CLASSID =
                DatabaseColumn.Create<IntegerColumn>
                ("classid", _tableDef);

            public static readonly IntegerColumn FLAGS =
                DatabaseColumn.Create<IntegerColumn>
                ("flags", _tableDef);

            public static readonly IntegerColumn FILTERID =
                DatabaseColumn.Create<IntegerColumn>
                ("filterid", _tableDef);

            /// <summary>
            /// Gets AllColumns object representing all columns in table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
            new DatabaseColumn[] {
                    GISRELCLASSNUM,
                    GISCONFIGLAYERNUM,
                    CLASSID,
                    FLAGS,
                    FILTERID
                });
        }

        /// <summary>
        /// Class containing the name of each column in the table "gisrelatedclass"
        /// </summary>
        public static class ColumnNames
        {
            public const string GISRELCLASSNUM = "gisrelclassnum";
            public const string GISCONFIGLAYERNUM = "gisconfiglayernum";
            public const string CLASSID = "classid";
            public const string FLAGS = "flags";
            public const string FILTERID = "filterid";
        }

        /// <summary>
        /// Built when the type is initialized. Columns reads it afterwards, and initTableDef never
        /// reads Columns, so the two static initializers do not wait on each other.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion // Data Columns Definition

        /// <summary>
        /// Caches the value of TableName after its first read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Derived from the class name rather than from the definition, so it stays equal to
        /// "gisrelatedclass" only while the two names match.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(gisrelatedclass).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// The mapper gets ref access to the fields and therefore bypasses the setters. Any new
        /// column needs a matching MapColumn line here as well as in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _gisrelclassnum, Columns.GISRELCLASSNUM);
                objectMapper.MapColumn(ref _gisconfiglayernum, Columns.GISCONFIGLAYERNUM);
                objectMapper.MapColumn(ref _classid, Columns.CLASSID);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _filterid, Columns.FILTERID);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Leaves any non-zero key in place, so calling this twice on a new object draws only
            // one number from the sequence.
            if (this.gisrelclassnum == 0)
            {

                this.gisrelclassnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GISRelatedClassNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Five long columns with the key at index 0, plus one index; the order matches the field
        /// and Columns order.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array length must match the five slots filled below; a missing slot would stay
            // null.
            ColumnDefinition[] defs = new ColumnDefinition[5];
            defs[0] = new ColumnDefinition("gisrelclassnum", DataType.Long);
            defs[0].Property = "_gisrelclassnum";
            defs[0].IsPrimary = true;
            defs[0].IsIdentity = false;
            // Only the key column sets MaxNumKey to a non-zero value; the other four columns use
            // 0.
            defs[0].MaxNumKey = 1250;
            defs[1] = new ColumnDefinition("gisconfiglayernum", DataType.Long);
            defs[1].Property = "_gisconfiglayernum";
            defs[1].IsPrimary = false;
            defs[1].IsIdentity = false;
            defs[1].MaxNumKey = 0;
            defs[2] = new ColumnDefinition("classid", DataType.Long);
            defs[2].Property = "_classid";
            defs[2].IsPrimary = false;
            defs[2].IsIdentity = false;
            defs[2].MaxNumKey = 0;
            defs[3] = new ColumnDefinition("flags", DataType.Long);
            defs[3].Property = "_flags";
            defs[3].IsPrimary = false;
            defs[3].IsIdentity = false;
            defs[3].MaxNumKey = 0;
            defs[4] = new ColumnDefinition("filterid", DataType.Long);
            defs[4].Property = "_filterid";
            defs[4].IsPrimary = false;
            defs[4].IsIdentity = false;
            defs[4].MaxNumKey = 0;
            IndexDefinition[] idxs = new IndexDefinition[1];
            // A single-column index on the key in the main database space, declared unique.
            idxs[0] = new Meldanix.Data.IndexDefinition("gisrelatedclass1", new ColumnDefinition[] { defs[0] }, DbSpace.MainDbSpaceId);
            idxs[0].IsUnique = true;
            // The type argument ties the definition to gisrelatedclass.
            return new TableDefinition("gisrelatedclass", defs, idxs, DbSpace.MainDbSpaceId, typeof(FenteLor.gisrelatedclass), "dranerel");
        }

        #endregion
    }
}
