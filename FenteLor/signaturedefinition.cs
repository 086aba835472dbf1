/*
 * Maps one row of the signaturedefinition table to a serializable object. The row holds a
 * sigdefnum key, an itemtypenum, flags and hashtype values, a signaturetypenum, two CHAR strings
 * of up to 255 characters and a siglocationnum. initTableDef builds the schema once during static
 * initialization, Columns derives typed column handles from it, and InitializeColumns binds each
 * private field to its handle. SetMaxnumKey treats a sigdefnum of zero as unassigned and replaces
 * it with a value from KeyGenerator for the given data source. Any other value is kept.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
[Serializable]
    public sealed class signaturedefinition : DataObject
    {
        /// <summary>
        /// Reading _tableDef in these initializers forces the outer class's static initializer to
        /// run first, so the schema exists before any handle is made.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SIGDEFNUM = DatabaseColumn.Create<IntegerColumn>("sigdefnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn HASHTYPE = DatabaseColumn.Create<IntegerColumn>("hashtype", _tableDef);
            public static readonly IntegerColumn SIGNATURETYPENUM = DatabaseColumn.Create<IntegerColumn>("signaturetypenum", _tableDef);
            public static readonly CharColumn SIGDEFINITIONNAME = DatabaseColumn.Create<CharColumn>("sigdefinitionname", _tableDef);
            public static readonly CharColumn SIGTEXT = DatabaseColumn.Create<CharColumn>("sigtext", _tableDef);
            public static readonly IntegerColumn SIGLOCATIONNUM = DatabaseColumn.Create<IntegerColumn>("siglocationnum", _tableDef);

            /// <summary>
            /// All must follow the eight columns it lists, since static initializers run in textual
            /// order and an earlier position would put nulls in its array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                SIGDEFNUM, ITEMTYPENUM, FLAGS, HASHTYPE, SIGNATURETYPENUM, SIGDEFINITIONNAME, SIGTEXT, SIGLOCATIONNUM
            });
        }

        /// <summary>
        /// Constant copies of the column names for places that need compile-time strings; keep them
        /// equal to the literals in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string SIGDEFNUM = "sigdefnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
            public const string HASHTYPE = "hashtype";
            public const string SIGNATURETYPENUM = "signaturetypenum";
            public const string SIGDEFINITIONNAME = "sigdefinitionname";
            public const string SIGTEXT = "sigtext";
            public const string SIGLOCATIONNUM = "siglocationnum";
        }

        /// <summary>
        /// Built once at type initialization and returned by GetTableDefinition for every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

          //REQUIRED COVERS
        private long _sigdefnum;                 //key  
        private long _itemtypenum;               
        private long _flags;                     
        private long _hashtype;                  
        private long _signaturetypenum;          
        /// <summary>
        /// Both strings start from the shared Default constant, so a new object holds it until a
        /// setter or the mapper writes the field; no length check against the 255-character columns
        /// happens in this class.
        /// </summary>
        private string _sigdefinitionname = Default.ONBASE_DEFAULT_STRING;   
        private string _sigtext           = Default.ONBASE_DEFAULT_STRING;   
        /// <summary>
        /// Shares its column name with the key of siglocations, but here it is neither primary nor
        /// indexed, and nothing in this schema links the two tables.
        /// </summary>
        private long _siglocationnum;            

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

          
        /// <summary>
        /// Zero marks an unassigned key, since SetMaxnumKey replaces the value only when it is 0.
        /// </summary>
        public long sigdefnum                 //key  
        {
            get { return _sigdefnum; }
            set { setFieldIfDifferent(ref _sigdefnum, value, "sigdefnum"); }
        }
        public long itemtypenum               
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }
        public long flags                     
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        public long hashtype                  
        {
            get { return _hashtype; }
            set { setFieldIfDifferent(ref _hashtype, value, "hashtype"); }
        }
        public long signaturetypenum          
        {
            get { return _signaturetypenum; }
            set { setFieldIfDifferent(ref _signaturetypenum, value, "signaturetypenum"); }
        }
        public string sigdefinitionname       
        {
            get { return _sigdefinitionname; }
            set { setFieldIfDifferent(ref _sigdefinitionname, value, "sigdefinitionname"); }
        }
        public string sigtext                 
        {
            get { return _sigtext; }
            set { setFieldIfDifferent(ref _sigtext, value, "sigtext"); }
        }
        public long siglocationnum            
        {
            get { return _siglocationnum; }
            set { setFieldIfDifferent(ref _siglocationnum, value, "siglocationnum"); }
        }

          //REQUIRED TABLE SPECIFIC CODE
        private static string _tableName = null;
        /// <summary>
        /// Lazily set from the type name, which equals the table name given to TableDefinition;
        /// concurrent first reads store the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(signaturedefinition).Name;
                return _tableName;
            }
        }

          //END REQUIRED TABLE SPECIFIC CODE

   
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Pairs each backing field, by reference, with its column handle; the field list and
            // order match Columns.All and colDefs, and a new column needs an entry in each.
            builder.SetMapAction( (objectMapper) =>
            {
                objectMapper.MapColumn(ref _sigdefnum, Columns.SIGDEFNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _hashtype, Columns.HASHTYPE);
                objectMapper.MapColumn(ref _signaturetypenum, Columns.SIGNATURETYPENUM);
                objectMapper.MapColumn(ref _sigdefinitionname, Columns.SIGDEFINITIONNAME);
                objectMapper.MapColumn(ref _sigtext, Columns.SIGTEXT);
                objectMapper.MapColumn(ref _siglocationnum, Columns.SIGLOCATIONNUM);
            } );
        }

        
        /// <summary>
        /// Example: a new object keeps its default sigdefnum of 0, so the call assigns the key
        /// GenerateLegacyKey returns for dataSourceName and LegacyKeys.SigDefNum. An object already
        /// holding 42 fails the check and keeps 42. The assignment goes through the property, so it
        /// reaches setFieldIfDifferent like any other change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if(this.sigdefnum == 0)
            {
                this.sigdefnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SigDefNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        // don't change any of the below code! DB version initalization
        internal static TableDefinition initTableDef()
        {
            // Only sigdefnum is marked primary, and it is the one column here given a nonzero
            // MaxNumKey.
            ColumnDefinition cd_sigdefnum = new ColumnDefinition("sigdefnum", DataType.LONG);
            cd_sigdefnum.Property = "_sigdefnum";
            cd_sigdefnum.IsPrimary = true;
            cd_sigdefnum.IsIdentity = false;
            cd_sigdefnum.MaxNumKey = 661;
            ColumnDefinition cd_itemtypenum = new ColumnDefinition("itemtypenum", DataType.LONG);
            cd_itemtypenum.Property = "_itemtypenum";
            cd_itemtypenum.IsPrimary = false;
            cd_itemtypenum.IsIdentity = false;
            cd_itemtypenum.MaxNumKey = 0;
            ColumnDefinition cd_flags = new ColumnDefinition("flags", DataType.LONG);
            cd_flags.Property = "_flags";
            cd_flags.IsPrimary = false;
            cd_flags.IsIdentity = false;
            cd_flags.MaxNumKey = 0;
            ColumnDefinition cd_hashtype = new ColumnDefinition("hashtype", DataType.LONG);
            cd_hashtype.Property = "_hashtype";
            cd_hashtype.IsPrimary = false;
            cd_hashtype.IsIdentity = false;
            cd_hashtype.MaxNumKey = 0;
            ColumnDefinition cd_signaturetypenum = new ColumnDefinition("signaturetypenum", DataType.LONG);
            cd_signaturetypenum.Property = "_signaturetypenum";
            cd_signaturetypenum.IsPrimary = false;
            cd_signaturetypenum.IsIdentity = false;
            cd_signaturetypenum.MaxNumKey = 0;
            // Only the two CHAR columns take a length argument, 255 each; the LONG columns are
            // created without one.
            ColumnDefinition cd_sigdefinitionname = new ColumnDefinition("sigdefinitionname", DataType.CHAR, 255);
            cd_sigdefinitionname.Property = "_sigdefinitionname";
            cd_sigdefinitionname.IsPrimary = false;
            cd_sigdefinitionname.IsIdentity = false;
            cd_sigdefinitionname.MaxNumKey = 0;
            ColumnDefinition cd_sigtext = new ColumnDefinition("sigtext", DataType.CHAR, 255);
            cd_sigtext.Property = "_sigtext";
            cd_sigtext.IsPrimary = false;
            cd_sigtext.IsIdentity = false;
            cd_sigtext.MaxNumKey = 0;
            ColumnDefinition cd_siglocationnum = new ColumnDefinition("siglocationnum", DataType.LONG);
            cd_siglocationnum.Property = "_siglocationnum";
            cd_siglocationnum.IsPrimary = false;
            cd_siglocationnum.IsIdentity = false;
            cd_siglocationnum.MaxNumKey = 0;

            var colDefs = new ColumnDefinition[]
            {
                cd_sigdefnum, cd_itemtypenum, cd_flags, cd_hashtype, cd_signaturetypenum, cd_sigdefinitionname, cd_sigtext, cd_siglocationnum
            };
            // signaturedefinition1 sets IsUnique on sigdefnum, so duplicate keys are rejected at
            // the index; signaturedefinition2 is a non-unique index on itemtypenum, letting many
            // definitions share one item type.
            var indDefs = new IndexDefinition[]
            {
                new IndexDefinition("signaturedefinition1", new[] { cd_sigdefnum }, DbSpace.Default ) {IsUnique = true},
                new IndexDefinition("signaturedefinition2", new[] { cd_itemtypenum }, DbSpace.Default ),
            };

            // The table name matches TableName; the column and index arrays built above, the
            // default space and the mapped type complete the schema.
            return new TableDefinition("signaturedefinition", colDefs, indDefs, DbSpace.Default, typeof(signaturedefinition), "dranerel");
        }

        //don't change below code! default constructor used by dataset
        public signaturedefinition()
        {
        }
    }
}
