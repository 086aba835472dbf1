/*
 * Maps rows of the lbviewitxkeyword table onto a serializable DataObject. Each row holds an
 * itemtypenum, a keytypenum and a seqnum. The table has no primary key column and no indexes, so
 * SetMaxnumKey does nothing and every value stays 0 until it is set. The static _tableDef built by
 * initTableDef feeds the nested Columns entries, InitializeColumns binds each field to its column,
 * and setters report writes under the ColumnNames strings.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>The lbviewitxkeyword object type.</summary>
    [Serializable]
    public sealed class lbviewitxkeyword : DataObject
    {
        #region Private Fields
        /// <summary>
        /// All three fields are longs that start at 0. None of them is generated.
        /// </summary>
        private long _itemtypenum;
        private long _keytypenum;
        private long _seqnum;

        #endregion

        #region TableDefinition

        /// <summary>
        /// Shared by all instances and built once when the type initializes. A read from Columns
        /// triggers that initialization before any column object is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>Get the TableDefinition for this DataObject.</summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the itemtypenum.</summary>
        public long itemtypenum
        {
            get { return _itemtypenum; }
            // Setters pass the field by reference with its ColumnNames constant. Assigning
            // _itemtypenum or the other fields directly skips that call.
            set { setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM); }
        }

        /// <summary>Gets or sets the keytypenum.</summary>
        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, ColumnNames.KEYTYPENUM); }
        }

        /// <summary>Gets or sets the seqnum.</summary>
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
        }

        #endregion

        #region TableName

        private static string _tableName;

        /// <summary>The name of the database table for this object type.</summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Gives "lbviewitxkeyword", the same text as the table name in initTableDef.
                    _tableName = (typeof(lbviewitxkeyword)).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Constructor(s)

        /// <summary>Create a new lbviewitxkeyword.</summary>
        public lbviewitxkeyword ()
            : base ()
        {
            // constructor
        }

        #endregion

        #region Object Mapping

        /// <summary>Define the columns to map to object properties.</summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds itemtypenum, keytypenum and seqnum by reference, in colDefList order.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

        #endregion

        /// <inheritdoc/>
        public override void SetMaxnumKey(string dataSourceName)
        {
		    #region PK
		    #endregion
        }

        /// <summary>
        /// SetMaxnumKey above is empty because no column is marked primary, so there is nothing to
        /// fill. This type also returns false for non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        #region DataTypes

        /// <summary>Contains all columns available to this table.</summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// All lists the three columns in the same order as colDefList.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                ITEMTYPENUM,
                KEYTYPENUM,
                SEQNUM
                );
        }
        public static class ColumnNames
        {
            /// <summary>
            /// Each constant repeats a column name from Columns and initTableDef exactly.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string SEQNUM = "seqnum";
        }
        #endregion

        #region initTableDef

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefList = new ColumnDefinition[3];
            colDefList[0] = new ColumnDefinition("itemtypenum", DataType.Integer);
            colDefList[0].Property = "_itemtypenum";
            // None of the three columns is primary or identity, and all MaxNumKey values are 0.
            colDefList[0].IsPrimary = false;
            colDefList[0].IsIdentity = false;
                colDefList[0].MaxNumKey = 0;
            colDefList[1] = new ColumnDefinition("keytypenum", DataType.Integer);
            colDefList[1].Property = "_keytypenum";
            colDefList[1].IsPrimary = false;
            colDefList[1].IsIdentity = false;
                colDefList[1].MaxNumKey = 0;
            colDefList[2] = new ColumnDefinition("seqnum", DataType.Integer);
            colDefList[2].Property = "_seqnum";
            colDefList[2].IsPrimary = false;
            colDefList[2].IsIdentity = false;
                colDefList[2].MaxNumKey = 0;
            
            
            // An empty IndexDefinition array is passed, so the table is defined with no indexes.
            // It uses DbSpace.System.
            return new TableDefinition("lbviewitxkeyword", colDefList, new IndexDefinition[0], DbSpace.System, typeof(lbviewitxkeyword), "dranerel");
        }

        #endregion
    }
}
