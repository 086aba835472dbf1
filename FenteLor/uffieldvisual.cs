/*
 * Represents one row of the uffieldvisual table as a DataObject and describes its schema for the
 * Meldanix data layer. The static TableDefinition from initTableDef is shared by every instance
 * and by the Columns handles. The column names must therefore agree across initTableDef, Columns,
 * ColumnNames and the map action in InitializeColumns. Three columns form the primary key:
 * ufformnum, formrevnum and uffieldvisualkey. uffieldkey is not part of that key. A unique index
 * repeats the three key columns and adds secured. Setters route changes through the base class
 * with the column name, while the map action binds the backing fields by reference.
 */
namespace FenteLor
{
    using System;
    using System.Data.SqlTypes;
    using Meldanix.Core;
    using Meldanix.ADCU;
    using Meldanix.Data;

    /// <summary>
    /// <para>Data Object Source File: uffieldvisual</para>
    /// <para>Developer Notes:</para>
    /// <para>Generated Date/time: 11/20/2017 12:33 PM</para>
    /// </summary>
    [Serializable]
    public sealed class uffieldvisual : DataObject
    {
        /// <summary>
        /// Stays null until TableName first reads it.
        /// </summary>
        private static string _tableName = null;
        /// <summary>
        /// Built during type initialization, so it is already set before Columns or
        /// GetTableDefinition can reach it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the single definition shared by all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        private long _ufformnum;
        private long _formrevnum;
        /// <summary>
        /// Both Char(75) keys start from the shared default string rather than null.
        /// </summary>
        private string _uffieldkey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _uffieldvisualkey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// flags, secured and imageitemnum start at 0, which matches the default of 0 stated in
        /// their summaries.
        /// </summary>
        private long _flags;
        private long _secured;
        private long _imageitemnum;

        /// <summary>
        /// <para>Column information: ufformnum, primary=True, type=Integer_P nullable=False default=0</para>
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
                // The literal name must match ColumnNames.UFFORMNUM and the name in initTableDef.
                // Renaming a column means changing all three.
                base.setFieldIfDifferent<long>(ref this._ufformnum, value, "ufformnum");
            }
        }

        /// <summary>
        /// <para>Column information: formrevnum, primary=True, type=Integer_P nullable=False default=0</para>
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
                // uffieldkey is not primary and is not in the unique index, so two rows may share
                // it as long as they differ in the key columns.
                base.setFieldIfDifferent<string>(ref this._uffieldkey, value, "uffieldkey");
            }
        }

        /// <summary>
        /// <para>Column information: uffieldvisualkey, primary=True, type=Char(75), nullable=False default=</para>
        /// <para>Developer Notes:</para>
        /// </summary>
        public string uffieldvisualkey
        {
            get
            {
                return _uffieldvisualkey;
            }
            set
            {
                // Part of the three-column primary key, so changing it on a loaded object changes
                // which row the object stands for.
                base.setFieldIfDifferent<string>(ref this._uffieldvisualkey, value, "uffieldvisualkey");
            }
        }

        /// <summary>
        /// <para>Column information: flags, primary=False, type=Integer_P nullable=False default=0</para>
        /// <para>Developer Notes:</para>
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                // The value is stored as a plain long, and nothing in this class interprets its
                // bits.
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// <para>Column information: secured, primary=False, type=Integer_P nullable=False default=0</para>
        /// <para>Developer Notes:</para>
        /// </summary>
        public long secured
        {
            get
            {
                return _secured;
            }
            set
            {
                // secured is the fourth column of the unique index uffieldvisual1, as well as an
                // ordinary data column.
                base.setFieldIfDifferent<long>(ref this._secured, value, "secured");
            }
        }

        /// <summary>
        /// <para>Column information: imageitemnum, primary=False, type=Integer_P nullable=False default=0</para>
        /// <para>Developer Notes:</para>
        /// </summary>
        public long imageitemnum
        {
            get
            {
                return _imageitemnum;
            }
            set
            {
                // An Integer_P column; like the others, the setter checks no range.
                base.setFieldIfDifferent<long>(ref this._imageitemnum, value, "imageitemnum");
            }
        }
        public static string TableName
        {
            get
            {
                // Racing first reads all assign the same value, "uffieldvisual", which is also the
                // name passed to TableDefinition.
                if (null == _tableName)
                    _tableName = typeof(uffieldvisual).Name;

                return _tableName;
            }
        }
        /// <summary>
        /// Each handle resolves its column by name inside _tableDef, so a name missing from
        /// initTableDef would break this nested type's initialization.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
            public readonly static IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>("formrevnum", _tableDef);
            public readonly static CharColumn UFFIELDKEY = DatabaseColumn.Create<CharColumn>("uffieldkey", _tableDef);
            public readonly static CharColumn UFFIELDVISUALKEY = DatabaseColumn.Create<CharColumn>("uffieldvisualkey", _tableDef);
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public readonly static IntegerColumn SECURED = DatabaseColumn.Create<IntegerColumn>("secured", _tableDef);
            public readonly static IntegerColumn IMAGEITEMNUM = DatabaseColumn.Create<IntegerColumn>("imageitemnum", _tableDef);
            /// <summary>
            /// All gathers the seven handles in definition order.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { UFFORMNUM, FORMREVNUM, UFFIELDKEY, UFFIELDVISUALKEY, FLAGS, SECURED, IMAGEITEMNUM });
        }
        public static class ColumnNames
        {
            public const string UFFORMNUM = "ufformnum";
            public const string FORMREVNUM = "formrevnum";
            public const string UFFIELDKEY = "uffieldkey";
            public const string UFFIELDVISUALKEY = "uffieldvisualkey";
            public const string FLAGS = "flags";
            public const string SECURED = "secured";
            public const string IMAGEITEMNUM = "imageitemnum";
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The captured lambda binds each private field by reference, so mapped values bypass
            // the setters and whatever the base class does in setFieldIfDifferent.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._ufformnum, Columns.UFFORMNUM);
                objectMapper.MapColumn(ref this._formrevnum, Columns.FORMREVNUM);
                objectMapper.MapColumn(ref this._uffieldkey, Columns.UFFIELDKEY);
                objectMapper.MapColumn(ref this._uffieldvisualkey, Columns.UFFIELDVISUALKEY);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._secured, Columns.SECURED);
                objectMapper.MapColumn(ref this._imageitemnum, Columns.IMAGEITEMNUM);
            });
        }
        /// <summary>
        /// Has an empty body: no column here has a nonzero MaxNumKey.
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
            // The index below selects columns by their position in this array. Positions 0, 1 and
            // 3 are the primary columns, and position 2, uffieldkey, sits between them, so
            // reordering entries would silently change what the index covers.
            var columns = new ColumnDefinition[] 
{ 
new ColumnDefinition(ColumnNames.UFFORMNUM, DataType.Integer_P)
{
// Property names the private backing field as a string and must follow any rename of that field.
Property = "_ufformnum",
IsPrimary=true,
IsIdentity=false,
MaxNumKey=0
},
new ColumnDefinition(ColumnNames.FORMREVNUM, DataType.Integer_P)
{
Property = "_formrevnum",
IsPrimary=true,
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
new ColumnDefinition(ColumnNames.UFFIELDVISUALKEY, DataType.Char, 75)
{
Property = "_uffieldvisualkey",
IsPrimary=true,
IsIdentity=false,
MaxNumKey=0
},
new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer_P)
{
Property = "_flags",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0
},
new ColumnDefinition(ColumnNames.SECURED, DataType.Integer_P)
{
Property = "_secured",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0
},
new ColumnDefinition(ColumnNames.IMAGEITEMNUM, DataType.Integer_P)
{
Property = "_imageitemnum",
IsPrimary=false,
IsIdentity=false,
MaxNumKey=0
},
};

            // Unique over positions 0, 1, 3 and 5: ufformnum, formrevnum, uffieldvisualkey and
            // secured. For example, form 5, revision 2, visual key "B" and secured 1 may appear
            // once; uffieldkey plays no part in this index.
            var secondaryIndexes = new IndexDefinition[]
            {
                new IndexDefinition("uffieldvisual1", new ColumnDefinition[]{
                    columns[0],
                    columns[1],
                    columns[3],
                    columns[5]
                }, DbSpace.Index8)
                {
                    IsUnique = true
                }
            };

            // The table and its index are both placed in DbSpace.Index8, and the literal name
            // equals TableName.
            return new TableDefinition(
"uffieldvisual",
columns, secondaryIndexes, DbSpace.Index8, typeof(FenteLor.uffieldvisual), "dranerel");
        }
    }
}
