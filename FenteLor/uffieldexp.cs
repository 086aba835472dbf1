/*
 * Represents one row of the uffieldexp table as a DataObject and supplies the table's schema to
 * the Meldanix data layer. The TableDefinition is built once by initTableDef when the type
 * initializes. GetTableDefinition and the Columns handles both read that one definition, so
 * initTableDef, Columns, ColumnNames and the map action in InitializeColumns must all name the
 * same five columns. Property setters pass writes to the base class along with the column name,
 * while InitializeColumns binds the backing fields by reference for row transfer. No column is
 * primary, so rows are told apart by the unique index over form number, revision number and field
 * key.
 */
namespace FenteLor
{
    using System;
    using System.Data.SqlTypes;
    using Meldanix.Core;
    using Meldanix.ADCU;
    using Meldanix.Data;

    /// <summary>
    /// <para>Data Object Source File: uffieldexp</para>
    /// <para>Developer Notes:</para>
    /// <para>Generated Date/time: 11/20/2017 12:33 PM</para>
    /// </summary>
    [Serializable]
    public sealed class uffieldexp : DataObject
    {
        /// <summary>
        /// Filled lazily by TableName and stays null until that property is first read.
        /// </summary>
        private static string _tableName = null;
        /// <summary>
        /// Set by the static initializer before any member of the type is used. initTableDef reads
        /// only the ColumnNames constants, not Columns, so building it never depends on the handles
        /// that are later created from it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Every instance returns the same shared definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        private long _ufformnum;
        private long _formrevnum;
        /// <summary>
        /// Strings start from the shared default string rather than the CLR default of null, while
        /// the long fields start at 0, which matches the column default of 0 in their summaries.
        /// </summary>
        private string _uffieldkey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _uffieldexpression = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _seqnum;

        /// <summary>
        /// <para>Column information: ufformnum, primary=False, type=Integer_P nullable=False default=0</para>
        /// <para>Developer Notes:</para>
        /// </summary>
        public long ufformnum
        {
            get
            {
                return _ufformnum;
            }
            set
            {
                // The column name is written as a literal here rather than as
                // ColumnNames.UFFORMNUM, so renaming a column means editing this string as well as
                // the constants and the definition.
                base.setFieldIfDifferent<long>(ref this._ufformnum, value, "ufformnum");
            }
        }

        /// <summary>
        /// <para>Column information: formrevnum, primary=False, type=Integer_P nullable=False default=0</para>
        /// <para>Developer Notes:</para>
        /// </summary>
        public long formrevnum
        {
            get
            {
                return _formrevnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._formrevnum, value, "formrevnum");
            }
        }

        /// <summary>
        /// <para>Column information: uffieldkey, primary=False, type=Char(75), nullable=False default=</para>
        /// <para>Developer Notes:</para>
        /// </summary>
        public string uffieldkey
        {
            get
            {
                return _uffieldkey;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._uffieldkey, value, "uffieldkey");
            }
        }

        /// <summary>
        /// <para>Column information: uffieldexpression, primary=False, type=VarChar(64000), nullable=True default=</para>
        /// <para>
        ///     Developer Notes: This column's text content can be very large. 
        ///     Do not use this item as the key for a large query.
        /// </para>
        /// </summary>
        public string uffieldexpression
        {
            get
            {
                return _uffieldexpression;
            }
            // The definition below limits this column to 64000 characters, but the setter itself
            // checks no length.
            set
            {
                base.setFieldIfDifferent<string>(ref this._uffieldexpression, value, "uffieldexpression");
            }
        }

        /// <summary>
        /// <para>Column information: seqnum, primary=False, type=Integer_P nullable=False default=0</para>
        /// <para>Developer Notes:</para>
        /// </summary>
        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
            }
        }
        public static string TableName
        {
            get
            {
                // Concurrent first reads may each assign, but they all store the same value,
                // "uffieldexp", which is also the name given to the TableDefinition.
                if (null == _tableName)
                    _tableName = typeof(uffieldexp).Name;

                return _tableName;
            }
        }
        /// <summary>
        /// Each handle is created against _tableDef by its column name, so every name used here
        /// must exist in initTableDef.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
            public readonly static IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>("formrevnum", _tableDef);
            public readonly static CharColumn UFFIELDKEY = DatabaseColumn.Create<CharColumn>("uffieldkey", _tableDef);
            public readonly static VarcharColumn UFFIELDEXPRESSION = DatabaseColumn.Create<VarcharColumn>("uffieldexpression", _tableDef);
            public readonly static IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// All lists the handles in the same order as the column definitions.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { UFFORMNUM, FORMREVNUM, UFFIELDKEY, UFFIELDEXPRESSION, SEQNUM });
        }
        public static class ColumnNames
        {
            public const string UFFORMNUM = "ufformnum";
            public const string FORMREVNUM = "formrevnum";
            public const string UFFIELDKEY = "uffieldkey";
            public const string UFFIELDEXPRESSION = "uffieldexpression";
            public const string SEQNUM = "seqnum";
        }
        /// <summary>
        /// The lambda captures this instance and binds each backing field by reference to its
        /// column handle, so the mapper reads and writes the fields directly without going through
        /// the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._ufformnum, Columns.UFFORMNUM);
                objectMapper.MapColumn(ref this._formrevnum, Columns.FORMREVNUM);
                objectMapper.MapColumn(ref this._uffieldkey, Columns.UFFIELDKEY);
                objectMapper.MapColumn(ref this._uffieldexpression, Columns.UFFIELDEXPRESSION);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
            });
        }
        /// <summary>
        /// Has an empty body: every column here has MaxNumKey set to 0.
        /// </summary>
        public override void SetMaxnumKey(
            string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // The index below picks columns by their position in this array, so inserting or
            // reordering entries changes which columns it covers. Property holds the private field
            // name as a plain string and must be kept in step if a field is renamed.
            var columns = new ColumnDefinition[] 
{ 
new ColumnDefinition(ColumnNames.UFFORMNUM, DataType.Integer_P)
{
Property = "_ufformnum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0
},
new ColumnDefinition(ColumnNames.FORMREVNUM, DataType.Integer_P)
{
Property = "_formrevnum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0
},
new ColumnDefinition(ColumnNames.UFFIELDKEY, DataType.Char, 75)
{
Property = "_uffieldkey",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0
},
new ColumnDefinition(ColumnNames.UFFIELDEXPRESSION, DataType.String, 64000)
{
Property = "_uffieldexpression",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0
},
new ColumnDefinition(ColumnNames.SEQNUM, DataType.Integer_P)
{
Property = "_seqnum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0
},
};

            // Unique over ufformnum, formrevnum and uffieldkey (positions 0 to 2). For example, a
            // second row with form 5, revision 2 and key "A" conflicts with the first even when
            // its seqnum or expression differs.
            var secondaryIndexes = new IndexDefinition[]
            {
                new IndexDefinition("uffieldexp1", new ColumnDefinition[]{
                    columns[0],
                    columns[1],
                    columns[2]
                }, DbSpace.Index8)
                {
                    IsUnique = true
                }
            };

            // The literal table name matches typeof(uffieldexp).Name, which is what TableName
            // returns.
            return new TableDefinition(
"uffieldexp",
columns, secondaryIndexes, DbSpace.Index8, typeof(FenteLor.uffieldexp), "dranerel");
        }
    }
}
