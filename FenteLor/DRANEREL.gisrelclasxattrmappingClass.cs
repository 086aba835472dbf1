/*
 * Maps one row of the gisrelclasxattrmapping table, which holds a pair of long values:
 * gisrelclassnum and gisattrmapnum. As in the other tables, initTableDef builds one static
 * TableDefinition that GetTableDefinition returns and the Columns objects use, and
 * InitializeColumns binds both fields by reference. The table has no primary key column, so
 * SetMaxnumKey does nothing and the caller must set both values.
 */
namespace FenteLor
{
    using System;

    using Meldanix.Data;

    [Serializable()]
    public sealed class gisrelclasxattrmapping
        : Meldanix.Data.DataObject
    {
        #region Implementation

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Uses the same name and type as the key of gisrelatedclass in this document, but here it
        /// is an ordinary column that no generator fills.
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
                // The column-name string must match ColumnNames and initTableDef; gisattrmapnum
                // below does the same.
                base.setFieldIfDifferent<long>(ref this._gisrelclassnum, value, "gisrelclassnum");
            }
        }

        private long _gisattrmapnum;
        public long gisattrmapnum
        {
            get
            {
                return this._gisattrmapnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._gisattrmapnum, value, "gisattrmapnum");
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
            /// Created by name against _tableDef, so the string must equal the ColumnDefinition
            /// name.
            /// </summary>
            public static readonly IntegerColumn GISRELCLASSNUM =
                DatabaseColumn.Create<IntegerColumn>
                ("gisrelclassnum", _tableDef);

            public static readonly IntegerColumn GISATTRMAPNUM =
                DatabaseColumn.Create<IntegerColumn>
                ("gisattrmapnum", _tableDef);

            /// <summary>
            /// Gets AllColumns object representing all columns in table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
            new DatabaseColumn[] {
                    GISRELCLASSNUM,
                    GISATTRMAPNUM
                });
        }

        /// <summary>
        /// Class containing the name of each column in the table "gisrelclasxattrmapping"
        /// </summary>
        public static class ColumnNames
        {
            public const string GISRELCLASSNUM = "gisrelclassnum";
            public const string GISATTRMAPNUM = "gisattrmapnum";
        }

        /// <summary>
        /// Built when the type is initialized; Columns reads this field, and initTableDef does not
        /// read Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion // Data Columns Definition

        private static string _tableName;
        /// <summary>
        /// Derived from the class name, so it matches "gisrelclasxattrmapping" in initTableDef only
        /// while the two names agree.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(gisrelclasxattrmapping).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Both fields are passed by ref, so the mapper writes them directly without going
            // through the setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _gisrelclassnum, Columns.GISRELCLASSNUM);
                objectMapper.MapColumn(ref _gisattrmapnum, Columns.GISATTRMAPNUM);
            });
        }

        /// <summary>
        /// The body is empty because no column is marked primary, so there is no key to generate.
        /// Both values keep whatever the caller set, including 0.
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
            // Two long columns. Neither is marked primary, and neither has a non-zero MaxNumKey.
            ColumnDefinition[] defs = new ColumnDefinition[2];
            defs[0] = new ColumnDefinition("gisrelclassnum", DataType.Long);
            defs[0].Property = "_gisrelclassnum";
            defs[0].IsPrimary = false;
            defs[0].IsIdentity = false;
            defs[0].MaxNumKey = 0;
            defs[1] = new ColumnDefinition("gisattrmapnum", DataType.Long);
            defs[1].Property = "_gisattrmapnum";
            defs[1].IsPrimary = false;
            defs[1].IsIdentity = false;
            defs[1].MaxNumKey = 0;
            // An empty array rather than null. With no primary key and no unique index, this
            // definition places no uniqueness rule on the pair of values.
            IndexDefinition[] idxs = new IndexDefinition[0];
            return new TableDefinition("gisrelclasxattrmapping", defs, idxs, DbSpace.MainDbSpaceId, typeof(FenteLor.gisrelclasxattrmapping), "dranerel");
        }

        #endregion
    }
}
