/*
 * Maps the ecrestrictionxitemtype table, whose rows pair an ecrestrictionnum with an itemtypenum,
 * both integer columns held as long. Its static TableDefinition marks no column primary and
 * declares one index over both columns. SetMaxnumKey generates nothing, so both values are
 * whatever was set on the object.
 */
using Meldanix.Data;
using System;
namespace FenteLor
{
    /// @cond doNotDocumentBelow
    [Serializable]
    public sealed class ecrestrictionxitemtype : DataObject
    {
        #region Columns Class

        /// <summary>
        /// Handles for the two columns, created against _tableDef. All keeps the order
        /// ecrestrictionnum, then itemtypenum, matching columnArray.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the ecrestrictionnum column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn ECRESTRICTIONNUM = DatabaseColumn.Create<IntegerColumn>("ecrestrictionnum", _tableDef);

            /// <summary>
            /// A <see cref="IntegerColumn" /> that represents the itemtypenum column.
            /// </summary>
            /// <remarks>
            /// This field can be null: false
            /// </remarks>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

            /// <summary>
            /// A <see cref="AllColumns" /> that represents all the columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECRESTRICTIONNUM, ITEMTYPENUM });
        }

        #endregion //Columns Class

        #region ColumnNames Class

        public static class ColumnNames
        {
            public const string ECRESTRICTIONNUM = "ecrestrictionnum";
            public const string ITEMTYPENUM = "itemtypenum";
        }

        #endregion //ColumnNames Class

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Fields

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _ecrestrictionnum;
        private long _itemtypenum;

        #endregion //Fields

        #region Properties

        /// <summary>
        /// Both properties write through setFieldIfDifferent with their column name rather than
        /// assigning the field.
        /// </summary>
        public long ecrestrictionnum
        {
            get
            {
                return _ecrestrictionnum;
            }
            set
            {
                setFieldIfDifferent(ref _ecrestrictionnum, value, "ecrestrictionnum");
            }
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }
        #endregion //Properties

        #region Static Properties

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(ecrestrictionxitemtype).Name;
                }

                return _tableName;
            }
        }
        #endregion //Static Properties

        /// <summary>
        /// Binds both fields by ref to their handles. A new column needs an entry here and in
        /// initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _ecrestrictionnum, Columns.ECRESTRICTIONNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
            });
        }

        /// <summary>
        /// Left empty, so neither column receives a generated value. Unlike ecrestriction,
        /// ecrestrictionnum here is not filled from KeyGenerator.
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
        /// Both columns have IsPrimary false and MaxNumKey 0. Property names each backing field as
        /// a plain string.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnArray = new ColumnDefinition[]
            {
                new ColumnDefinition("ecrestrictionnum", DataType.Integer) { Property = "_ecrestrictionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };

            // A composite index over columnArray[0] and [1], ecrestrictionnum then itemtypenum.
            // IsUnique is not set here, unlike the single-column indexes of the other tables, so
            // uniqueness is left to the IndexDefinition default.
            IndexDefinition[] indexArray = new IndexDefinition[]
            {
                new IndexDefinition("ecrestrictionxitemtype1", new ColumnDefinition[] { columnArray[0], columnArray[1] }, DbSpace.TableNames)
            };

            // The table and index go in DbSpace.TableNames, the same space as ecrestriction.
            return new TableDefinition(TableName, columnArray, indexArray, DbSpace.TableNames, typeof(ecrestrictionxitemtype), "dranerel");
        }
    }

    /// @endcond
}
