/*
 * Maps one row of the gisreldocxattrmapping table, a pair of long values: gisrelateddocnum and
 * gisattrmapnum. initTableDef builds the single static TableDefinition that GetTableDefinition
 * returns and the Columns objects use. InitializeColumns binds both backing fields to those
 * columns by reference, and the setters write through setFieldIfDifferent. No column is primary,
 * so SetMaxnumKey assigns nothing and callers supply both values.
 */
namespace FenteLor
{
    using System;

    using Meldanix.Data;

    [Serializable()]
    public sealed class gisreldocxattrmapping
        : Meldanix.Data.DataObject
    {
        #region Implementation

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Same name and type as the key of gisrelateddocuments in this document, but here it is a
        /// plain column that is never generated.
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
                // The column-name string must stay equal to ColumnNames and the definition; the
                // gisattrmapnum setter follows the same rule.
                base.setFieldIfDifferent<long>(ref this._gisrelateddocnum, value, "gisrelateddocnum");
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
            /// Created by name against _tableDef, so the string must match a ColumnDefinition in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn GISRELATEDDOCNUM =
                DatabaseColumn.Create<IntegerColumn>
                ("gisrelateddocnum", _tableDef);

            public static readonly IntegerColumn GISATTRMAPNUM =
                DatabaseColumn.Create<IntegerColumn>
                ("gisattrmapnum", _tableDef);

            /// <summary>
            /// Gets AllColumns object representing all columns in table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
            new DatabaseColumn[] {
                    GISRELATEDDOCNUM,
                    GISATTRMAPNUM
                });
        }

        /// <summary>
        /// Class containing the name of each column in the table "gisreldocxattrmapping"
        /// </summary>
        public static class ColumnNames
        {
            public const string GISRELATEDDOCNUM = "gisrelateddocnum";
            public const string GISATTRMAPNUM = "gisattrmapnum";
        }

        /// <summary>
        /// Initialized with the type; the Columns initializers depend on it, and initTableDef does
        /// not use Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion // Data Columns Definition

        private static string _tableName;
        /// <summary>
        /// Based on the class name, which currently matches the table name passed in initTableDef;
        /// renaming the class would change only this value.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(gisreldocxattrmapping).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The ref bindings let the mapper set the fields directly, bypassing the setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _gisrelateddocnum, Columns.GISRELATEDDOCNUM);
                objectMapper.MapColumn(ref _gisattrmapnum, Columns.GISATTRMAPNUM);
            });
        }

        /// <summary>
        /// Left empty because the table has no primary key column to fill; a field the caller
        /// leaves unset stays 0.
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
            // Two long columns, neither primary and both with MaxNumKey 0.
            ColumnDefinition[] defs = new ColumnDefinition[2];
            defs[0] = new ColumnDefinition("gisrelateddocnum", DataType.Long);
            defs[0].Property = "_gisrelateddocnum";
            defs[0].IsPrimary = false;
            defs[0].IsIdentity = false;
            defs[0].MaxNumKey = 0;
            defs[1] = new ColumnDefinition("gisattrmapnum", DataType.Long);
            defs[1].Property = "_gisattrmapnum";
            defs[1].IsPrimary = false;
            defs[1].IsIdentity = false;
            defs[1].MaxNumKey = 0;
            // One index on gisrelateddocnum only. IsUnique is not set, unlike the key indexes of
            // the tables above, and there is no primary key.
            IndexDefinition[] idxs = new IndexDefinition[1];
            idxs[0] = new Meldanix.Data.IndexDefinition("gisreldocxattrmapping1", new ColumnDefinition[] { defs[0] }, DbSpace.MainDbSpaceId);
            return new TableDefinition("gisreldocxattrmapping", defs, idxs, DbSpace.MainDbSpaceId, typeof(FenteLor.gisreldocxattrmapping), "dranerel");
        }

        #endregion
    }
}
