/*
 * Defines a stored link row for the Meldanix data layer that ties an item type number and a file
 * type number to a display type number. initTableDef builds one static table definition, shared by
 * instances and by the Columns descriptors, and GetTableDefinition returns it to the base class.
 * Setters pass changes through the base DataObject. InitializeColumns registers a map action that
 * binds each private field to its column. The two type numbers form both the primary key and a
 * unique index, so each pair maps to at most one display type.
 */
namespace FenteLor
{
    [System.Serializable()]
    public sealed class itemtypexftxdisplaytype : Meldanix.Data.DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Creating these descriptors reads _tableDef, which forces the outer class's static
            /// initializer to run first. The names must match those in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FILETYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("filetypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DISPLAYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("displaytypenum", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
            (System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] {
            ITEMTYPENUM, 
            FILETYPENUM, 
            DISPLAYTYPENUM});
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the literals used in Columns and initTableDef, so all three
            /// must change together.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FILETYPENUM = "filetypenum";
            public const string DISPLAYTYPENUM = "displaytypenum";
        }

        private long _itemtypenum;
        private long _filetypenum;
        private long _displaytypenum;
        /// <summary>
        /// initTableDef builds this once per process, and all instances share it.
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
            // The field is handed by ref with its column name so the base class updates it under
            // that name.
            set { base.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        public long filetypenum
        {
            get { return _filetypenum; }
            set { base.setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
        }

        public long displaytypenum
        {
            get { return _displaytypenum; }
            set { base.setFieldIfDifferent(ref _displaytypenum, value, "displaytypenum"); }
        }

        public static string TableName
        {
            get
            {
                // Caches the CLR type name on first use; it matches the table name literal in
                // initTableDef.
                if (_tableName == null)
                    _tableName = typeof(itemtypexftxdisplaytype).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
                {
                    // The delegate binds this instance's fields by ref, pairing each with its
                    // same-named Columns descriptor.
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                    objectMapper.MapColumn(ref _displaytypenum, Columns.DISPLAYTYPENUM);
                });
        }

        /// <summary>
        /// Left empty because no column uses MaxNumKey or identity generation; key values come from
        /// the caller.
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
            // Property strings must equal the private field names, so renaming a field requires
            // updating them here.
            columnDef[0].Property = "_itemtypenum";
            // itemtypenum plus filetypenum make a composite primary key, and displaytypenum is the
            // only non-key column.
            columnDef[0].IsPrimary = true;
            columnDef[0].IsIdentity = false;
            columnDef[0].MaxNumKey = 0;
            columnDef[1] = new Meldanix.Data.ColumnDefinition("filetypenum", Meldanix.Data.DataType.Integer);
            columnDef[1].Property = "_filetypenum";
            columnDef[1].IsPrimary = true;
            columnDef[1].IsIdentity = false;
            columnDef[1].MaxNumKey = 0;
            columnDef[2] = new Meldanix.Data.ColumnDefinition("displaytypenum", Meldanix.Data.DataType.Integer);
            columnDef[2].Property = "_displaytypenum";
            columnDef[2].IsPrimary = false;
            columnDef[2].IsIdentity = false;
            columnDef[2].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            // The unique index covers the same two key columns, in the same order as the primary
            // key. It is also placed in the Archive space.
            indexes[0] = new Meldanix.Data.IndexDefinition("itemtypexftxdisplaytype1", new Meldanix.Data.ColumnDefinition[] {
                    columnDef[0],
                    columnDef[1]}, Meldanix.Data.DbSpace.Archive);
            // With IsUnique set, a second row for an existing pair such as (3,7) is rejected even
            // if its displaytypenum differs.
            indexes[0].IsUnique = true;
            // The index array is passed here, unlike the empty array in the itemtypexfiletype
            // definition.
            return new Meldanix.Data.TableDefinition("itemtypexftxdisplaytype", columnDef, indexes, Meldanix.Data.DbSpace.Archive, typeof(FenteLor.itemtypexftxdisplaytype), "dranerel");
        }
    }
}
