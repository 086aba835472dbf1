/*
 * Maps one row of the itemtypeorderxuserxsq table onto an object, linking an item type, a scan
 * queue and a user to a sortorder value. The table definition from initTableDef is static and
 * shared by the Columns handles and GetTableDefinition. Setters go through setFieldIfDifferent by
 * column name, and InitializeColumns binds the four fields by reference. No column is primary; a
 * unique index over the first three columns identifies a row instead.
 */
using System;
using System.Transactions;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor 
{
[Serializable()]
public sealed class itemtypeorderxuserxsq : DataObject
{

	#region Schema

	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	public static class Columns
	{
		public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
		public static readonly IntegerColumn SCANQUEUENUM = DatabaseColumn.Create<IntegerColumn>("scanqueuenum", _tableDef);
		public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
		public static readonly IntegerColumn SORTORDER = DatabaseColumn.Create<IntegerColumn>("sortorder", _tableDef);
		/// <summary>
		/// Lists the four columns in the same order as columnList in initTableDef.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {
			ITEMTYPENUM, SCANQUEUENUM, USERNUM, SORTORDER
        });
    }
    /// <summary>
    /// Compile-time copies of the column names, which must stay equal to the strings used in
    /// Columns and initTableDef.
    /// </summary>
    public static class ColumnNames
    {
        public const String ITEMTYPENUM = "itemtypenum";
        public const String SCANQUEUENUM = "scanqueuenum";
        public const String USERNUM = "usernum";
        public const String SORTORDER = "sortorder";
    }

        #endregion

        #region Overriden properties

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each setter passes its field by ref with its column name, which must equal the name in
        /// initTableDef.
        /// </summary>
        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        public long scanqueuenum
        {
            get { return _scanqueuenum; }
            set { setFieldIfDifferent(ref _scanqueuenum, value, "scanqueuenum"); }
        }

        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        public long sortorder
        {
            get { return _sortorder; }
            set { setFieldIfDifferent(ref _sortorder, value, "sortorder"); }
        }

        /// <summary>
        /// Lazily cached class name, "itemtypeorderxuserxsq", matching the table name given to
        /// TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(itemtypeorderxuserxsq).Name;
                }

                return _tableName;
            }
        }

    #endregion

        #region Protected functions

        /// <summary>
        /// One MapColumn call for each of the four columns, binding each private field by
        /// reference.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _scanqueuenum, Columns.SCANQUEUENUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _sortorder, Columns.SORTORDER);
            });
        }

        /// <summary>
        /// Empty, so no value is ever generated here. The caller supplies all three identifying
        /// numbers, which otherwise stay 0.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        #region Table definition

        internal static TableDefinition initTableDef()
        {
            // Every column has IsPrimary set to false, so uniqueness comes only from the index
            // below.
            ColumnDefinition[] columnList =
            {
                new ColumnDefinition("itemtypenum", DataType.Int)
                {
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("scanqueuenum", DataType.Int)
                {
                    Property = "_scanqueuenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("usernum", DataType.Int)
                {
                    Property = "_usernum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("sortorder", DataType.Int)
                {
                    Property = "_sortorder",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // A unique index over columnList[0], [1] and [2], meaning itemtypenum, scanqueuenum
            // and usernum, picked by position. Each combination can appear once: with a row (5, 2,
            // 9) holding sortorder 1, a second (5, 2, 9) row with sortorder 3 would violate the
            // index.
            IndexDefinition[] indexList =
            {
                new IndexDefinition("itemtypeorderxuserxsq1", new[]
                {
                    columnList[0],
                    columnList[1],
                    columnList[2]
                }, DbSpace.HSD)
                {
                    IsUnique = true
                }
            };

            return new TableDefinition("itemtypeorderxuserxsq", columnList, indexList, DbSpace.HSD, typeof(itemtypeorderxuserxsq), "dranerel");
        }

        #endregion
        /// <summary> Creates a new itemtypeorderxuserxsq. </summary>
        public itemtypeorderxuserxsq()
        {
        }

        #region Private Fields

        /// <summary>
        /// All four fields default to 0 on a new instance.
        /// </summary>
        private long _itemtypenum;
        private long _scanqueuenum;
        private long _usernum;
        private long _sortorder;
        private static string _tableName;
        #endregion
    } // class

} // namespace
