/*
 * Maps one row of the ssinfosource table onto a DataObject: a numeric key, a name and an address
 * string. When the class initialises, initTableDef runs once to build the shared table definition.
 * The nested Columns class then creates its column objects against that definition, and
 * InitializeColumns gives the mapper a delegate that binds each backing field by reference to one
 * of those columns. The property setters pass every change through setFieldIfDifferent in the base
 * class. SetMaxnumKey fills infosourcenum from the legacy key generator only when the key is still
 * zero.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    /// <summary>
    /// Row of the ssinfosource table, keyed by infosourcenum, which comes from the InfoSourceNum
    /// legacy counter.
    /// </summary>
    [Serializable()]
    public sealed class ssinfosource : DataObject
    {
        /// <summary>
        /// This class reads _tableDef, which is declared further down; static initialisers run in
        /// textual order only within one class, and the field is set when ssinfosource initialises,
        /// before Columns can be used.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each name string matches a ColumnDefinition name in initTableDef and the matching
            /// ColumnNames constant; the three copies are kept in step by hand.
            /// </summary>
            public static readonly IntegerColumn INFOSOURCENUM = DatabaseColumn.Create<IntegerColumn>("infosourcenum", _tableDef);
            public static readonly CharColumn INFOSOURCENAME = DatabaseColumn.Create<CharColumn>("infosourcename", _tableDef);
            public static readonly CharColumn SSINFOIPADDRESS = DatabaseColumn.Create<CharColumn>("ssinfoipaddress", _tableDef);
            /// <summary>
            /// Same order as the columns array in initTableDef: key, name, address.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                INFOSOURCENUM, 
                INFOSOURCENAME, 
                SSINFOIPADDRESS);
        }
        /// <summary>
        /// These are compile-time constants, so unlike Columns, reading them does not touch
        /// _tableDef or start static initialisation.
        /// </summary>
        public static class ColumnNames
        {
            public const string INFOSOURCENUM = "infosourcenum";
            public const string INFOSOURCENAME = "infosourcename";
            public const string SSINFOIPADDRESS = "ssinfoipaddress";
        }
        #region Database Table Definition
        /// <summary>
        /// Built once when ssinfosource is first initialised and returned by GetTableDefinition to
        /// every instance, so all rows share one definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        /// <summary>
        /// Zero means no key yet, and SetMaxnumKey replaces the value only in that case.
        /// </summary>
        private long _infosourcenum;
        private static string _tableName;

        public long infosourcenum
        {
            get
            {
                return _infosourcenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _infosourcenum, value, "infosourcenum");
            }
        }
        
        /// <summary>
        /// The column takes up to 255 characters, and the default string holds until the setter or
        /// the mapper writes a value.
        /// </summary>
        private string _infosourcename = Common.Default.ONBASE_DEFAULT_STRING;
        public string infosourcename
        {
            get
            {
                return _infosourcename;
            }
            set
            {
                base.setFieldIfDifferent(ref _infosourcename, value, "infosourcename");
            }
        }
        
        /// <summary>
        /// Up to 255 characters, as set in initTableDef; the default string applies until a value
        /// is assigned.
        /// </summary>
        private string _ssinfoipaddress = Common.Default.ONBASE_DEFAULT_STRING;
        public string ssinfoipaddress
        {
            get
            {
                return _ssinfoipaddress;
            }
            set
            {
                base.setFieldIfDifferent(ref _ssinfoipaddress, value, "ssinfoipaddress");
            }
        }

        public ssinfosource()
        {
        }

        /// <summary>
        /// Gives the class name, "ssinfosource", which equals the table name literal in
        /// initTableDef only while the two are spelled alike.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ssinfosource).Name;
                }
                return _tableName;
            }

        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {   
                    // There is one call per field, so adding a column needs a field, a Columns
                    // entry, a ColumnDefinition and a call here.
                    objectMapper.MapColumn(ref _infosourcenum, Columns.INFOSOURCENUM);
                    objectMapper.MapColumn(ref _infosourcename, Columns.INFOSOURCENAME);
                    objectMapper.MapColumn(ref _ssinfoipaddress, Columns.SSINFOIPADDRESS);
                });
        }
        /// <summary>
        /// A new key is fetched only while infosourcenum is still zero, which keeps existing rows
        /// and keys set by the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: a new object with infosourcenum 0 gets the next InfoSourceNum key for the
            // data source named by dataSourceName, while an object holding 12 keeps 12.
            if (infosourcenum == 0)
            {
                this.infosourcenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.InfoSourceNum);
            }
        }
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Returns a new TableDefinition on each call, but the class keeps only the one made during
        /// static initialisation in _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
           ColumnDefinition[] columns = new ColumnDefinition[] 
           {
               new ColumnDefinition("infosourcenum", DataType.Integer) {
                    // Property names the private field as a string, so renaming _infosourcenum
                    // means changing this string too; only this primary column has a nonzero
                    // MaxNumKey.
                    Property = "_infosourcenum",
                    IsPrimary = true, 
                    IsIdentity = false, 
                    MaxNumKey = 77
                },
               new ColumnDefinition("infosourcename", (DataType.Char), 255) {
                    Property = "_infosourcename",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                },
               new ColumnDefinition("ssinfoipaddress", (DataType.Char), 255) {
                    Property = "_ssinfoipaddress",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                }
           };
           // The unique index on the primary key column rejects duplicate infosourcenum values.
           IndexDefinition[] indices = new IndexDefinition[] 
           {
               new IndexDefinition("ssinfosource1", new ColumnDefinition[] {
                   columns[0]
               }, DbSpace.Table) { IsUnique = true }
           };
           // Built with typeof(ssinfosource) and the unique index on columns[0]; the table name
           // literal must stay equal to what TableName returns, which comes from the class name.
           TableDefinition tableDef = new TableDefinition("ssinfosource", columns, indices, DbSpace.Table, typeof(ssinfosource), "dranerel"); ;
           return tableDef;
        }
    }
}
