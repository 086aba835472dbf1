/*
 * Maps one row of the itemtypelc table, four integer columns, onto an object and describes the
 * table's schema once per process. The static definition from initTableDef backs both the Columns
 * handles and GetTableDefinition. Setters route changes through setFieldIfDifferent by column
 * name, and InitializeColumns binds the fields by reference. The key is the pair lcnum and
 * itemtypenum, and nothing in the class generates it.
 */
using System;
using System.Transactions;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor 
{
[Serializable()]
public sealed class itemtypelc : DataObject
{

	#region Schema

	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	public static class Columns
	{
		public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
		public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
		public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
		public static readonly IntegerColumn INITIALSTATENUM = DatabaseColumn.Create<IntegerColumn>("initialstatenum", _tableDef);
		/// <summary>
		/// Lists the four columns in the same order as columnList in initTableDef.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {
			LCNUM, ITEMTYPENUM, FOLDERTYPENUM, INITIALSTATENUM
        });
    }
    /// <summary>
    /// Compile-time copies of the column names, which must stay equal to the strings in Columns and
    /// initTableDef.
    /// </summary>
    public static class ColumnNames
    {
        public const String LCNUM = "lcnum";
        public const String ITEMTYPENUM = "itemtypenum";
        public const String FOLDERTYPENUM = "foldertypenum";
        public const String INITIALSTATENUM = "initialstatenum";
    }

        #endregion

        #region Overriden properties

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each setter passes its field by ref together with its column name; the string must equal
        /// the column name in initTableDef.
        /// </summary>
        public long lcnum
        {
            get { return _lcnum; }
            set { setFieldIfDifferent(ref _lcnum, value, "lcnum"); }
        }

        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        public long foldertypenum
        {
            get { return _foldertypenum; }
            set { setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum"); }
        }

        public long initialstatenum
        {
            get { return _initialstatenum; }
            set { setFieldIfDifferent(ref _initialstatenum, value, "initialstatenum"); }
        }

        /// <summary>
        /// Lazily cached class name, "itemtypelc", matching the table name given to
        /// TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(itemtypelc).Name;
                }

                return _tableName;
            }
        }

    #endregion

        #region Protected functions

        /// <summary>
        /// One MapColumn call per column, binding each private field by reference to its handle.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref _initialstatenum, Columns.INITIALSTATENUM);
            });
        }

        /// <summary>
        /// Intentionally empty, so neither key column is ever filled in automatically. A caller
        /// must set lcnum and itemtypenum itself, because both otherwise remain 0.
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

        /// <summary>
        /// Two columns are marked primary, lcnum and itemtypenum, so the key is the pair. Every
        /// MaxNumKey is 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnList =
            {
                new ColumnDefinition("lcnum", DataType.Int)
                {
                    Property = "_lcnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("itemtypenum", DataType.Int)
                {
                    Property = "_itemtypenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("foldertypenum", DataType.Int)
                {
                    Property = "_foldertypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("initialstatenum", DataType.Int)
                {
                    Property = "_initialstatenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // No separate index is declared, so the composite primary key is the only uniqueness
            // this definition states.
            IndexDefinition[] indexList = { };

            return new TableDefinition("itemtypelc", columnList, indexList, DbSpace.HSD, typeof(itemtypelc), "dranerel");
        }

        #endregion
        /// <summary> Creates a new itemtypelc. </summary>
        public itemtypelc()
        {
        }

        #region Private Fields

        /// <summary>
        /// All four fields default to 0 on a new instance.
        /// </summary>
        private long _lcnum;
        private long _itemtypenum;
        private long _foldertypenum;
        private long _initialstatenum;
        private static string _tableName;
        #endregion
    } // class

} // namespace
