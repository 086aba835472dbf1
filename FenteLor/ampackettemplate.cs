/*
 * Maps one row of the ampackettemplate table to an object. Fourteen private fields hold the column
 * values, and each is exposed by a property whose setter calls the base class's
 * setFieldIfDifferent with the column name. initTableDef builds the schema once into the static
 * _tableDef. The nested Columns class creates typed column handles from that same definition, and
 * InitializeColumns binds those handles to the fields by reference. SetMaxnumKey fills the
 * amtemplatenum key from KeyGenerator when it is still zero, and ColumnNames repeats the column
 * names as compile-time constants.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;

    [Serializable]
    public sealed class ampackettemplate : DataObject
    {
        /// <summary>
        /// The primary key. Zero means no key has been assigned yet, which is the condition
        /// SetMaxnumKey checks before generating one.
        /// </summary>
        private long _amtemplatenum;
        /// <summary>
        /// Starts at the shared default string from FenteLor.Common.Default rather than null, so an
        /// object that never loaded a row still holds that default. amfilepath starts the same way.
        /// </summary>
        private string _templatename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _outputtype;
        private long _agenddoctype;
        private long _itemtypenum;
        private long _filetypenum;
        private long _docgennum;
        private long _labelingscheme;
        private long _exclclosedsection;
        private long _exclclosedai;
        private long _flags;
        private string _amfilepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _clsditemtypenum;
        private long _packettype;
        /// <summary>
        /// Built once by initTableDef when the type is first initialized. Every instance returns
        /// this same definition from GetTableDefinition, and the Columns handles are created
        /// against it.
        /// </summary>
        [field: NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Filled on the first read of TableName and reused afterwards.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// The fields keep their initializers: zero for the long fields and the default string for
        /// the two text fields. So amtemplatenum stays zero until it is loaded or set.
        /// </summary>
        public ampackettemplate()
        {
        }

        /// <summary>
        /// Returns the shared static definition instead of building one per object, so schema
        /// changes belong in initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long amtemplatenum
        {
            get
            {
                return this._amtemplatenum;
            }
            // Passes the field by reference, the new value and the column name to
            // setFieldIfDifferent instead of assigning directly. Every setter in this class
            // follows this pattern. The name string matches the one given to the column in
            // initTableDef, so renaming a column means updating both.
            set
            {
                base.setFieldIfDifferent<long>(ref this._amtemplatenum, value, "amtemplatenum");
            }
        }

        public string templatename
        {
            get
            {
                return this._templatename;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._templatename, value, "templatename");
            }
        }

        public long outputtype
        {
            get
            {
                return this._outputtype;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._outputtype, value, "outputtype");
            }
        }

        public long agenddoctype
        {
            get
            {
                return this._agenddoctype;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._agenddoctype, value, "agenddoctype");
            }
        }

        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
            }
        }

        public long filetypenum
        {
            get
            {
                return this._filetypenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._filetypenum, value, "filetypenum");
            }
        }

        public long docgennum
        {
            get
            {
                return this._docgennum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._docgennum, value, "docgennum");
            }
        }

        public long labelingscheme
        {
            get
            {
                return this._labelingscheme;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._labelingscheme, value, "labelingscheme");
            }
        }

        public long exclclosedsection
        {
            get
            {
                return this._exclclosedsection;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._exclclosedsection, value, "exclclosedsection");
            }
        }

        public long exclclosedai
        {
            get
            {
                return this._exclclosedai;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._exclclosedai, value, "exclclosedai");
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        public string amfilepath
        {
            get
            {
                return this._amfilepath;
            }
            set
            {
                base.setFieldIfDifferent<string>(ref this._amfilepath, value, "amfilepath");
            }
        }

        public long clsditemtypenum
        {
            get
            {
                return this._clsditemtypenum;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._clsditemtypenum, value, "clsditemtypenum");
            }
        }

        public long packettype
        {
            get
            {
                return this._packettype;
            }
            set
            {
                base.setFieldIfDifferent<long>(ref this._packettype, value, "packettype");
            }
        }

        /// <summary>
        /// Lazily caches the class name via typeof. Because the class is named ampackettemplate,
        /// this equals the table name passed to TableDefinition in initTableDef. Renaming the class
        /// would change this value but not the table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ampackettemplate).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a mapping action with the builder instead of mapping right away. The lambda
        /// captures this and binds each field by reference to its typed handle from Columns, so the
        /// builder can read or write the fields whenever it runs the action.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
                {
                    // The fourteen MapColumn calls follow the order of the column definitions in
                    // initTableDef. Adding a column needs a field, a definition, a Columns handle
                    // and a line here.
                    objectMapper.MapColumn(ref this._amtemplatenum, ampackettemplate.Columns.AMTEMPLATENUM);
                    objectMapper.MapColumn(ref this._templatename, ampackettemplate.Columns.TEMPLATENAME);
                    objectMapper.MapColumn(ref this._outputtype, ampackettemplate.Columns.OUTPUTTYPE);
                    objectMapper.MapColumn(ref this._agenddoctype, ampackettemplate.Columns.AGENDDOCTYPE);
                    objectMapper.MapColumn(ref this._itemtypenum, ampackettemplate.Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref this._filetypenum, ampackettemplate.Columns.FILETYPENUM);
                    objectMapper.MapColumn(ref this._docgennum, ampackettemplate.Columns.DOCGENNUM);
                    objectMapper.MapColumn(ref this._labelingscheme, ampackettemplate.Columns.LABELINGSCHEME);
                    objectMapper.MapColumn(ref this._exclclosedsection, ampackettemplate.Columns.EXCLCLOSEDSECTION);
                    objectMapper.MapColumn(ref this._exclclosedai, ampackettemplate.Columns.EXCLCLOSEDAI);
                    objectMapper.MapColumn(ref this._flags, ampackettemplate.Columns.FLAGS);
                    objectMapper.MapColumn(ref this._amfilepath, ampackettemplate.Columns.AMFILEPATH);
                    objectMapper.MapColumn(ref this._clsditemtypenum, ampackettemplate.Columns.CLSDITEMTYPENUM);
                    objectMapper.MapColumn(ref this._packettype, ampackettemplate.Columns.PACKETTYPE);
                });
        }

        /// <summary>
        /// Assigns a key only while amtemplatenum is still zero, so a key set by the caller or
        /// loaded from the database is kept and a second call draws no new key. The new key comes
        /// from KeyGenerator.GenerateLegacyKey for the given data source and
        /// LegacyKeys.AMTemplateNum. It is written through the property setter, so it passes
        /// through setFieldIfDifferent like any other change. For example, a fresh object at 0
        /// receives the generated value, while one holding 42 stays at 42.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.amtemplatenum == 0L)
            {
                long newKey = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMTemplateNum);
                this.amtemplatenum
 = newKey;
            }
        }

        /// <summary>
        /// Returns false, so this type does not ask for a non-standard key scheme. Its key is the
        /// one SetMaxnumKey assigns.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the schema from fourteen column definitions. Each one names its database column
        /// and, in Property, the private field that holds it. Only amtemplatenum is marked primary
        /// and given a non-zero MaxNumKey. This method is called from the _tableDef initializer.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] { 
                new ColumnDefinition("amtemplatenum", DataType.Long) { Property = "_amtemplatenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 710 }, 
                new ColumnDefinition("templatename", DataType.VarChar, 0xffL) { Property = "_templatename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("outputtype", DataType.Long) { Property = "_outputtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("agenddoctype", DataType.Long) { Property = "_agenddoctype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("itemtypenum", DataType.Long) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("filetypenum", DataType.Long) { Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("docgennum", DataType.Long) { Property = "_docgennum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("labelingscheme", DataType.Long) { Property = "_labelingscheme", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("exclclosedsection", DataType.Long) { Property = "_exclclosedsection", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("exclclosedai", DataType.Long) { Property = "_exclclosedai", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("flags", DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("amfilepath", DataType.VarChar, 0xffL) { Property = "_amfilepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("clsditemtypenum", DataType.Long) { Property = "_clsditemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, 
                new ColumnDefinition("packettype", DataType.Long) { Property = "_packettype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
             };
            // Creates one unique index, ampackettemplate1, on columns[0]. It relies on
            // amtemplatenum staying first in the array, so reordering the definitions would move
            // the index to a different column.
            IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("ampackettemplate1", new ColumnDefinition[] { columns[0] }, DbSpace.Table) { IsUnique = true } };
            // The table and its index both use DbSpace.Table, and typeof(ampackettemplate) ties
            // the definition back to this class.
            return new TableDefinition("ampackettemplate", columns, indexes, DbSpace.Table, typeof(ampackettemplate), "dranerel");
        }

        /// <summary>
        /// Holds typed handles created against _tableDef by column name. Text columns get
        /// CharColumn and numeric ones IntegerColumn, matching the VarChar and Long types in
        /// initTableDef. Reading any handle first triggers the outer class's static initialization,
        /// so _tableDef is ready when these initializers run.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.CharColumn AMFILEPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("amfilepath", ampackettemplate._tableDef);
            public static readonly Meldanix.Data.IntegerColumn AMTEMPLATENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("amtemplatenum", ampackettemplate._tableDef);
            public static readonly Meldanix.Data.IntegerColumn AGENDDOCTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("agenddoctype", ampackettemplate._tableDef);
            public static readonly Meldanix.Data.IntegerColumn CLSDITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("clsditemtypenum", ampackettemplate._tableDef);
            public static readonly Meldanix.Data.IntegerColumn DOCGENNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("docgennum", ampackettemplate._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", ampackettemplate._tableDef);
            public static readonly Meldanix.Data.IntegerColumn EXCLCLOSEDAI = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("exclclosedai", ampackettemplate._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FILETYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("filetypenum", ampackettemplate._tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", ampackettemplate._tableDef);
            public static readonly Meldanix.Data.IntegerColumn LABELINGSCHEME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("labelingscheme", ampackettemplate._tableDef);
            public static readonly Meldanix.Data.IntegerColumn OUTPUTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("outputtype", ampackettemplate._tableDef);
            public static readonly Meldanix.Data.IntegerColumn PACKETTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("packettype", ampackettemplate._tableDef);
            public static readonly Meldanix.Data.IntegerColumn EXCLCLOSEDSECTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("exclclosedsection", ampackettemplate._tableDef);
            public static readonly Meldanix.Data.CharColumn TEMPLATENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("templatename", ampackettemplate._tableDef);
            /// <summary>
            /// All lists the handles in definition order, not the order they are declared above.
            /// Static readonly fields initialize in textual order, so All must stay below every
            /// handle it lists or it would capture nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>) new DatabaseColumn[] { AMTEMPLATENUM, TEMPLATENAME, OUTPUTTYPE, AGENDDOCTYPE, ITEMTYPENUM, FILETYPENUM, DOCGENNUM, LABELINGSCHEME, EXCLCLOSEDSECTION, EXCLCLOSEDAI, FLAGS, AMFILEPATH, CLSDITEMTYPENUM, PACKETTYPE });
        }

        /// <summary>
        /// Holds the same fourteen names as compile-time constants. They must stay equal to the
        /// strings used in initTableDef and in the Create calls.
        /// </summary>
        public static class ColumnNames
        {
            public const string AMFILEPATH = "amfilepath";
            public const string AMTEMPLATENUM = "amtemplatenum";
            public const string AGENDDOCTYPE = "agenddoctype";
            public const string CLSDITEMTYPENUM = "clsditemtypenum";
            public const string DOCGENNUM = "docgennum";
            public const string FLAGS = "flags";
            public const string EXCLCLOSEDAI = "exclclosedai";
            public const string FILETYPENUM = "filetypenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string LABELINGSCHEME = "labelingscheme";
            public const string OUTPUTTYPE = "outputtype";
            public const string PACKETTYPE = "packettype";
            public const string EXCLCLOSEDSECTION = "exclclosedsection";
            public const string TEMPLATENAME = "templatename";
        }
    }
}
