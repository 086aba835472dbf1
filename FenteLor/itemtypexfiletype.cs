/*
 * Defines a stored link row for the Meldanix data layer that pairs an item type number with a file
 * type number and carries a flags value. initTableDef builds one static table definition that
 * every instance and the Columns descriptors share, and GetTableDefinition returns that same
 * object to the base class. Setters pass changes through the base DataObject. InitializeColumns
 * registers a map action that ties each private field to its column. Key values are whatever the
 * caller assigns; none are generated.
 */
namespace FenteLor
{
    [System.Serializable()]
    public sealed class itemtypexfiletype : Meldanix.Data.DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Each descriptor is created against _tableDef, so using Columns first triggers the
            /// outer class's static initializer. The names here must match those in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FILETYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("filetypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
            (System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] {
            ITEMTYPENUM, 
            FILETYPENUM, 
            FLAGS});
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the literals used in Columns and initTableDef, so renaming a
            /// column means changing all three places.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FILETYPENUM = "filetypenum";
            public const string FLAGS = "flags";
        }

        private long _itemtypenum;
        private long _filetypenum;
        private long _flags;
        /// <summary>
        /// initTableDef builds this once per process, when the class is initialized, and all
        /// instances share it.
        /// </summary>
        [System.NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long itemtypenum
        {
            get { return _itemtypenum; }
            // The field is passed by ref with its column name, so the base class updates it under
            // that name.
            set { base.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        public long filetypenum
        {
            get { return _filetypenum; }
            set { base.setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public static string TableName
        {
            get
            {
                // Caches the CLR type name on first use; here it equals the table name given to
                // TableDefinition in initTableDef.
                if (_tableName == null)
                    _tableName = typeof(itemtypexfiletype).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
                {
                    // The delegate captures this instance's fields by ref, so the mapper reads and
                    // writes them directly. Each field is paired with the Columns descriptor of
                    // the same name.
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }

        /// <summary>
        /// Left empty because no column uses MaxNumKey or identity generation, so keys come only
        /// from values the caller sets.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columnDef = new Meldanix.Data.ColumnDefinition[3];
            columnDef[0] = new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer);
            // Property strings must match the private field names exactly, so renaming a field
            // means updating them here as well.
            columnDef[0].Property = "_itemtypenum";
            // itemtypenum and filetypenum together form a composite primary key. For example, rows
            // (3,7) and (3,8) are distinct, but two (3,7) rows collide.
            columnDef[0].IsPrimary = true;
            columnDef[0].IsIdentity = false;
            columnDef[0].MaxNumKey = 0;
            columnDef[1] = new Meldanix.Data.ColumnDefinition("filetypenum", Meldanix.Data.DataType.Integer);
            columnDef[1].Property = "_filetypenum";
            columnDef[1].IsPrimary = true;
            columnDef[1].IsIdentity = false;
            columnDef[1].MaxNumKey = 0;
            columnDef[2] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            columnDef[2].Property = "_flags";
            columnDef[2].IsPrimary = false;
            columnDef[2].IsIdentity = false;
            columnDef[2].MaxNumKey = 0;
            // No index beyond the primary key is declared, and the table is placed in the Archive
            // space.
            return new Meldanix.Data.TableDefinition("itemtypexfiletype", columnDef, new Meldanix.Data.IndexDefinition[0], Meldanix.Data.DbSpace.Archive, typeof(FenteLor.itemtypexfiletype), "dranerel");
        }
    }
}
