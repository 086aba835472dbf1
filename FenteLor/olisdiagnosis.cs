/*
 * Represents one row of the olisdiagnosis table as a serializable DataObject with two long number
 * columns and three fixed-width character columns. initTableDef builds a single static
 * TableDefinition that holds column types, widths and the one index. The nested Columns
 * descriptors are created from that same definition, and InitializeColumns ties each descriptor to
 * its private backing field. Properties read the backing fields directly and send writes through
 * the inherited setFieldIfDifferent. No column is primary, identity or given a MaxNumKey, and
 * nothing in this class generates values for the number columns.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// olisdiagnosis table data object.
    /// </summary>
    [Serializable]
    public sealed class olisdiagnosis : DataObject
    {        
        /// <summary>
        /// Column names and descriptors for olisdiagnosis table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading olisdiagnosis._tableDef here runs the outer class's static initializer
            /// first, so the definition exists before any descriptor is created; each name comes
            /// from the same ColumnNames constant that initTableDef uses.
            /// </summary>
            public static readonly IntegerColumn OLISORDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OLISORDERNUM, olisdiagnosis._tableDef);
            public static readonly IntegerColumn OLISSESSIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OLISSESSIONNUM, olisdiagnosis._tableDef);
            public static readonly CharColumn DIAGIDENTIFIER = DatabaseColumn.Create<CharColumn>(ColumnNames.DIAGIDENTIFIER, olisdiagnosis._tableDef);
            public static readonly CharColumn DIAGTEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.DIAGTEXT, olisdiagnosis._tableDef);
            public static readonly CharColumn DIAGCODINGSYS = DatabaseColumn.Create<CharColumn>(ColumnNames.DIAGCODINGSYS, olisdiagnosis._tableDef);
            
            /// <summary>
            /// All holds the five descriptors in the same order as the ColumnDefinitions in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                OLISORDERNUM, OLISSESSIONNUM, DIAGIDENTIFIER, DIAGTEXT, DIAGCODINGSYS
            });
        }

        /// <summary>
        /// Column names for olisdiagnosis table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These lower-case names are used both by the descriptors above and by the
            /// ColumnDefinitions in initTableDef, so a rename here changes both at once.
            /// </summary>
            public const string OLISORDERNUM = "olisordernum";   
            public const string OLISSESSIONNUM = "olissessionnum";   
            public const string DIAGIDENTIFIER = "diagidentifier";   
            public const string DIAGTEXT = "diagtext";   
            public const string DIAGCODINGSYS = "diagcodingsys";   
        }

        /// <summary>
        /// Holds the value of TableName once it has been read; null until then.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Default constructor for olisdiagnosis. Sets default values.
        /// </summary>
        public olisdiagnosis()
        {
        }

        /// <summary>
        /// Gets the table definition for olisdiagnosis.
        /// </summary>
        /// <returns>The table definition for olisdiagnosis.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Backs the Integer column olisordernum; held as a long and 0 until it is set or mapped.
        /// </summary>
        private long _olisordernum;
        
        /// <summary>
        /// olisordernum
        /// </summary>
        public long olisordernum
        {
            get
            {
                return _olisordernum;
            }

            set
            {
                // Passes the backing field by ref, with the new value and the property name, to
                // the inherited setFieldIfDifferent, so the write goes through the base class and
                // not through a plain assignment here.
                setFieldIfDifferent<long>(ref _olisordernum, value, "olisordernum");
            }
        }

        private long _olissessionnum;
        
        /// <summary>
        /// olissessionnum
        /// </summary>
        public long olissessionnum
        {
            get
            {
                return _olissessionnum;
            }

            set
            {
                setFieldIfDifferent<long>(ref _olissessionnum, value, "olissessionnum");
            }
        }

        /// <summary>
        /// String fields start at Default.ONBASE_DEFAULT_STRING rather than null; this column is
        /// defined as Char of length 20.
        /// </summary>
        private string _diagidentifier = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// diagidentifier
        /// </summary>
        public string diagidentifier
        {
            get
            {
                return _diagidentifier;
            }

            set
            {
                setFieldIfDifferent<string>(ref _diagidentifier, value, "diagidentifier");
            }
        }

        /// <summary>
        /// diagtext is defined as Char of length 200, ten times the width of the other two string
        /// columns.
        /// </summary>
        private string _diagtext = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// diagtext
        /// </summary>
        public string diagtext
        {
            get
            {
                return _diagtext;
            }

            set
            {
                setFieldIfDifferent<string>(ref _diagtext, value, "diagtext");
            }
        }

        private string _diagcodingsys = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// diagcodingsys
        /// </summary>
        public string diagcodingsys
        {
            get
            {
                return _diagcodingsys;
            }

            set
            {
                setFieldIfDifferent<string>(ref _diagcodingsys, value, "diagcodingsys");
            }
        }


        /// <summary>
        /// The name of the olisdiagnosis table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Worked out on the first read and then reused; the value is the class name
                // "olisdiagnosis", which equals the literal passed to TableDefinition, so renaming
                // the class would make the two differ.
                if (_tableName == null)
                {
                    _tableName = typeof(olisdiagnosis).Name;
                }

                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each backing field is handed over by ref, so these lines reach the fields directly
            // and never call the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _olisordernum, Columns.OLISORDERNUM);
                objectMapper.MapColumn(ref _olissessionnum, Columns.OLISSESSIONNUM);
                objectMapper.MapColumn(ref _diagidentifier, Columns.DIAGIDENTIFIER);
                objectMapper.MapColumn(ref _diagtext, Columns.DIAGTEXT);
                objectMapper.MapColumn(ref _diagcodingsys, Columns.DIAGCODINGSYS);
            });
        }

        /// <summary>
        /// Ignores dataSourceName and returns; this matches every ColumnDefinition here having
        /// MaxNumKey 0 with IsIdentity and IsPrimary false.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            return;
        }

        /// <summary>
        /// Assigned once by the static initializer; GetTableDefinition and every Columns descriptor
        /// share this one instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        override public bool UseNonStandardKeyGeneration { get { return false; }}

        /// <summary>
        /// The position of each entry matters, because the index below picks its columns from
        /// colDefs by position.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var colDefs = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.OLISORDERNUM, Meldanix.Data.DataType.Integer)
                {
                    // Property holds the exact name of the private backing field, so renaming the
                    // field means changing this string too.
                    Property = "_olisordernum", 
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.OLISSESSIONNUM, Meldanix.Data.DataType.Integer)
                {
                    Property = "_olissessionnum", 
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.DIAGIDENTIFIER, Meldanix.Data.DataType.Char, 20)
                {
                    Property = "_diagidentifier", 
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.DIAGTEXT, Meldanix.Data.DataType.Char, 200)
                {
                    Property = "_diagtext", 
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.DIAGCODINGSYS, Meldanix.Data.DataType.Char, 20)
                {
                    Property = "_diagcodingsys", 
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The only index, olisdiagnosis1, covers olisordernum and then olissessionnum as
            // colDefs[0] and colDefs[1]; reordering colDefs would change which columns it covers.
            var indexDefinitions = new IndexDefinition[]
            {
                new IndexDefinition("olisdiagnosis1", new ColumnDefinition[] { colDefs[0], colDefs[1] }, DbSpace.DataSource)
            };

            // The table name here is a literal separate from TableName, and DbSpace.DataSource is
            // used for both the table and its index.
            return new TableDefinition("olisdiagnosis", colDefs, indexDefinitions, DbSpace.DataSource, typeof(olisdiagnosis), "dranerel" );
        }
    }
}
