/*
 * Maps one row of the docpackettmplxdoctype table, keyed by the pair docpackettmplnum and
 * itemtypenum and carrying a flags value, onto a Meldanix.Data DataObject. initTableDef builds the
 * table definition once during static initialization, and the nested Columns class creates its
 * column handles against that definition. InitializeColumns then binds the three private fields to
 * those handles for the mapper. The public properties and the map delegate share the same fields,
 * so a value set through a property is the value the mapper sees. No key is generated here; the
 * caller supplies both key values.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
    [Serializable]
    public sealed class docpackettmplxdoctype : Meldanix.Data.DataObject {
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private long _docpackettmplnum;
        private long _itemtypenum;
        private long _flags;
        private static string _tableName;

        public static class Columns {
            /// <summary>
            /// Each handle is tied to _tableDef by its column name string. That string matches the
            /// name given to its ColumnDefinition in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DOCPACKETTMPLNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("docpackettmplnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new Meldanix.Data.DatabaseColumn[] {
						DOCPACKETTMPLNUM,
						ITEMTYPENUM,
						FLAGS
					});
        }
        public static class ColumnNames {
            public const string DOCPACKETTMPLNUM = "docpackettmplnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
        }
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        #region Properties

        public long docpackettmplnum {
            get { return _docpackettmplnum; }
            set { setFieldIfDifferent(ref _docpackettmplnum, value, "docpackettmplnum"); }
        }
        public long itemtypenum {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }
        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        /// <summary>
        /// Computed on first read and then cached. It is the class name, which equals the table
        /// name passed in initTableDef, so renaming the class would change this value.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(docpackettmplxdoctype).Name;
                }
                return _tableName;
            }
        }
        #endregion
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The mapper gets each field by ref, so it can read or write the field directly
            // without going through the property setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _docpackettmplnum, Columns.DOCPACKETTMPLNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty because both key columns are primary with MaxNumKey 0. Nothing is generated,
        /// and a row keeps whatever key values were set on it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        public override bool UseNonStandardKeyGeneration { 
            get {
                return false;
            }
        }
        internal static TableDefinition initTableDef() {
            ColumnDefinition col_docpackettmplnum;
            ColumnDefinition col_itemtypenum;
            ColumnDefinition col_flags;
            col_docpackettmplnum = new ColumnDefinition("docpackettmplnum", DataType.Integer);
            {
                col_docpackettmplnum.Property = "_docpackettmplnum";
                col_docpackettmplnum.IsPrimary = true;
                col_docpackettmplnum.IsIdentity = false;
                col_docpackettmplnum.MaxNumKey = 0;
            }
            col_itemtypenum = new ColumnDefinition("itemtypenum", DataType.Integer);
            {
                col_itemtypenum.Property = "_itemtypenum";
                col_itemtypenum.IsPrimary = true;
                col_itemtypenum.IsIdentity = false;
                col_itemtypenum.MaxNumKey = 0;
            }
            col_flags = new ColumnDefinition("flags", DataType.Integer);
            {
                col_flags.Property = "_flags";
                col_flags.IsPrimary = false;
                col_flags.IsIdentity = false;
                col_flags.MaxNumKey = 0;
            }
            // The single index covers only docpackettmplnum, the first key column, not the full
            // key pair.
            IndexDefinition[] indexes = new IndexDefinition[1] { 
					new IndexDefinition("docpackettmplxdoctype1", new ColumnDefinition[]{col_docpackettmplnum}, DbSpace.Data), 
				};
            return new TableDefinition("docpackettmplxdoctype", new ColumnDefinition[3] {
					col_docpackettmplnum, 
					col_itemtypenum, 
					col_flags}, indexes, DbSpace.Data, typeof(FenteLor.docpackettmplxdoctype), "dranerel");
        }
    }
}
