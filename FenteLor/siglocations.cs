/*
 * Maps one row of the siglocations table to a serializable object holding nine long values. These
 * are a two-part primary key (siglocationnum and seqnum), an itempagenum, four edge values,
 * regionunits and sigflags. initTableDef builds the schema once during static initialization, and
 * the nested Columns class reads that schema to create its typed column handles. InitializeColumns
 * then binds each private field to one of those handles through a map action, and property setters
 * send every change through setFieldIfDifferent with the column name. Nothing in this class
 * assigns either key value.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
[Serializable]
    public sealed class siglocations : DataObject
    {
        /// <summary>
        /// Each initializer here reads _tableDef, which forces the outer class's static initializer
        /// to run first, so initTableDef has built the schema before any column handle is created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SIGLOCATIONNUM = DatabaseColumn.Create<IntegerColumn>("siglocationnum", _tableDef);
            public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
            public static readonly IntegerColumn SIGLEFT = DatabaseColumn.Create<IntegerColumn>("sigleft", _tableDef);
            public static readonly IntegerColumn SIGRIGHT = DatabaseColumn.Create<IntegerColumn>("sigright", _tableDef);
            public static readonly IntegerColumn SIGTOP = DatabaseColumn.Create<IntegerColumn>("sigtop", _tableDef);
            public static readonly IntegerColumn SIGBOTTOM = DatabaseColumn.Create<IntegerColumn>("sigbottom", _tableDef);
            public static readonly IntegerColumn REGIONUNITS = DatabaseColumn.Create<IntegerColumn>("regionunits", _tableDef);
            public static readonly IntegerColumn SIGFLAGS = DatabaseColumn.Create<IntegerColumn>("sigflags", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            /// <summary>
            /// All is declared after the nine columns because static initializers run in textual
            /// order; placed above them, its array would capture nulls. Its order matches colDefs
            /// in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                SIGLOCATIONNUM, ITEMPAGENUM, SIGLEFT, SIGRIGHT, SIGTOP, SIGBOTTOM, REGIONUNITS, SIGFLAGS, SEQNUM
            });
        }

        /// <summary>
        /// Compile-time string constants for the same names, usable where a constant is required,
        /// such as attribute arguments or switch cases; they must stay in step with the literals in
        /// Columns, the setters and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string SIGLOCATIONNUM = "siglocationnum";
            public const string ITEMPAGENUM = "itempagenum";
            public const string SIGLEFT = "sigleft";
            public const string SIGRIGHT = "sigright";
            public const string SIGTOP = "sigtop";
            public const string SIGBOTTOM = "sigbottom";
            public const string REGIONUNITS = "regionunits";
            public const string SIGFLAGS = "sigflags";
            public const string SEQNUM = "seqnum";
        }

        /// <summary>
        /// Built once when the type initializes and shared by every instance through
        /// GetTableDefinition, and by the Columns handles.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

          //REQUIRED COVERS
        private long _siglocationnum;      //key  
        /// <summary>
        /// These private fields are written only by the properties below or, by reference, by the
        /// map action in InitializeColumns.
        /// </summary>
        private long _itempagenum;            
        /// <summary>
        /// The four edge values are stored exactly as given; nothing here checks that sigleft is at
        /// most sigright or sigtop at most sigbottom.
        /// </summary>
        private long _sigleft;                
        private long _sigright;               
        private long _sigtop;                 
        private long _sigbottom;              
        private long _regionunits;            
        private long _sigflags;               
        /// <summary>
        /// Second half of the primary key: initTableDef marks both seqnum and siglocationnum
        /// IsPrimary, so a row is identified by the pair.
        /// </summary>
        private long _seqnum;              //key  

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

          
        /// <summary>
        /// Each setter passes its field by reference plus the column name, the same literal used in
        /// Columns, ColumnNames and initTableDef, so renaming a column means changing every one of
        /// those places.
        /// </summary>
        public long siglocationnum       //key  
        {
            get { return _siglocationnum; }
            set { setFieldIfDifferent(ref _siglocationnum, value, "siglocationnum"); }
        }
        public long itempagenum          
        {
            get { return _itempagenum; }
            set { setFieldIfDifferent(ref _itempagenum, value, "itempagenum"); }
        }
        public long sigleft              
        {
            get { return _sigleft; }
            set { setFieldIfDifferent(ref _sigleft, value, "sigleft"); }
        }
        public long sigright             
        {
            get { return _sigright; }
            set { setFieldIfDifferent(ref _sigright, value, "sigright"); }
        }
        public long sigtop               
        {
            get { return _sigtop; }
            set { setFieldIfDifferent(ref _sigtop, value, "sigtop"); }
        }
        public long sigbottom            
        {
            get { return _sigbottom; }
            set { setFieldIfDifferent(ref _sigbottom, value, "sigbottom"); }
        }
        public long regionunits          
        {
            get { return _regionunits; }
            set { setFieldIfDifferent(ref _regionunits, value, "regionunits"); }
        }
        public long sigflags             
        {
            get { return _sigflags; }
            set { setFieldIfDifferent(ref _sigflags, value, "sigflags"); }
        }
        public long seqnum               //key  
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

          //REQUIRED TABLE SPECIFIC CODE
        private static string _tableName = null;
        /// <summary>
        /// Filled on first read from the class's own type name, which equals the table name passed
        /// to TableDefinition; racing first reads all store the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(siglocations).Name;
                return _tableName;
            }
        }

          //END REQUIRED TABLE SPECIFIC CODE

   
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and pairs each backing field, by reference, with
            // its column handle; a new column needs an entry here, in Columns, ColumnNames, a
            // field and property, and colDefs.
            builder.SetMapAction( (objectMapper) =>
            {
                objectMapper.MapColumn(ref _siglocationnum, Columns.SIGLOCATIONNUM);
                objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
                objectMapper.MapColumn(ref _sigleft, Columns.SIGLEFT);
                objectMapper.MapColumn(ref _sigright, Columns.SIGRIGHT);
                objectMapper.MapColumn(ref _sigtop, Columns.SIGTOP);
                objectMapper.MapColumn(ref _sigbottom, Columns.SIGBOTTOM);
                objectMapper.MapColumn(ref _regionunits, Columns.REGIONUNITS);
                objectMapper.MapColumn(ref _sigflags, Columns.SIGFLAGS);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            } );
        }

        
        /// <summary>
        /// Empty, unlike signaturedefinition, which draws a key when its key is zero: here
        /// siglocationnum and seqnum keep whatever values were assigned, including 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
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
            // Property holds the private field name as a string, so renaming a backing field must
            // also change this literal; every column of this table gets MaxNumKey 0.
            ColumnDefinition cd_siglocationnum = new ColumnDefinition("siglocationnum", DataType.LONG);
            cd_siglocationnum.Property = "_siglocationnum";
            cd_siglocationnum.IsPrimary = true;
            cd_siglocationnum.IsIdentity = false;
            cd_siglocationnum.MaxNumKey = 0;
            ColumnDefinition cd_itempagenum = new ColumnDefinition("itempagenum", DataType.LONG);
            cd_itempagenum.Property = "_itempagenum";
            cd_itempagenum.IsPrimary = false;
            cd_itempagenum.IsIdentity = false;
            cd_itempagenum.MaxNumKey = 0;
            ColumnDefinition cd_sigleft = new ColumnDefinition("sigleft", DataType.LONG);
            cd_sigleft.Property = "_sigleft";
            cd_sigleft.IsPrimary = false;
            cd_sigleft.IsIdentity = false;
            cd_sigleft.MaxNumKey = 0;
            ColumnDefinition cd_sigright = new ColumnDefinition("sigright", DataType.LONG);
            cd_sigright.Property = "_sigright";
            cd_sigright.IsPrimary = false;
            cd_sigright.IsIdentity = false;
            cd_sigright.MaxNumKey = 0;
            ColumnDefinition cd_sigtop = new ColumnDefinition("sigtop", DataType.LONG);
            cd_sigtop.Property = "_sigtop";
            cd_sigtop.IsPrimary = false;
            cd_sigtop.IsIdentity = false;
            cd_sigtop.MaxNumKey = 0;
            ColumnDefinition cd_sigbottom = new ColumnDefinition("sigbottom", DataType.LONG);
            cd_sigbottom.Property = "_sigbottom";
            cd_sigbottom.IsPrimary = false;
            cd_sigbottom.IsIdentity = false;
            cd_sigbottom.MaxNumKey = 0;
            ColumnDefinition cd_regionunits = new ColumnDefinition("regionunits", DataType.LONG);
            cd_regionunits.Property = "_regionunits";
            cd_regionunits.IsPrimary = false;
            cd_regionunits.IsIdentity = false;
            cd_regionunits.MaxNumKey = 0;
            ColumnDefinition cd_sigflags = new ColumnDefinition("sigflags", DataType.LONG);
            cd_sigflags.Property = "_sigflags";
            cd_sigflags.IsPrimary = false;
            cd_sigflags.IsIdentity = false;
            cd_sigflags.MaxNumKey = 0;
            ColumnDefinition cd_seqnum = new ColumnDefinition("seqnum", DataType.LONG);
            cd_seqnum.Property = "_seqnum";
            // Setting IsPrimary here as well as on siglocationnum makes the primary key two
            // columns wide.
            cd_seqnum.IsPrimary = true;
            cd_seqnum.IsIdentity = false;
            cd_seqnum.MaxNumKey = 0;

            var colDefs = new ColumnDefinition[]
            {
                cd_siglocationnum, cd_itempagenum, cd_sigleft, cd_sigright, cd_sigtop, cd_sigbottom, cd_regionunits, cd_sigflags, cd_seqnum
            };
            // The only index covers siglocationnum alone and does not set IsUnique, so it does not
            // by itself stop two rows from sharing a siglocationnum with different seqnum values.
            var indDefs = new IndexDefinition[]
            {
                new IndexDefinition("siglocations1", new[] { cd_siglocationnum }, DbSpace.Default ),
            };

            // The name given here matches TableName; the column and index arrays built above, the
            // default space and the mapped type complete the definition.
            return new TableDefinition("siglocations", colDefs, indDefs, DbSpace.Default, typeof(siglocations), "dranerel");
        }

        //don't change below code! default constructor used by dataset
        public siglocations()
        {
        }

    }
}
