/*
 * Represents one row of the olisnote table as a serializable DataObject with three long number
 * columns, five fixed-width character columns and one variable-length comment column. initTableDef
 * builds a single static TableDefinition of types, widths and one index, which the nested Columns
 * descriptors are created from. InitializeColumns links each descriptor to its private backing
 * field for mapping. Properties read those fields and route writes through the inherited
 * setFieldIfDifferent. No column is primary, identity or given a MaxNumKey, and SetMaxnumKey
 * returns without doing anything.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// olisnote table data object.
    /// </summary>
    [Serializable]
    public sealed class olisnote : DataObject
    {        
        /// <summary>
        /// Column names and descriptors for olisnote table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading olisnote._tableDef triggers the outer class's static initializer before this
            /// descriptor is built, so the definition is never missing here; each name is the same
            /// ColumnNames constant used in initTableDef.
            /// </summary>
            public static readonly IntegerColumn OLISOBSERVENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OLISOBSERVENUM, olisnote._tableDef);
            public static readonly IntegerColumn OLISSESSIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OLISSESSIONNUM, olisnote._tableDef);
            public static readonly IntegerColumn OLISNOTETYPEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OLISNOTETYPEID, olisnote._tableDef);
            public static readonly CharColumn OLISNOTECMNTSRC = DatabaseColumn.Create<CharColumn>(ColumnNames.OLISNOTECMNTSRC, olisnote._tableDef);
            /// <summary>
            /// OLISNOTECOMMENT is the only VarcharColumn, to match its Varchar definition, while
            /// the other string columns are Char and use CharColumn.
            /// </summary>
            public static readonly VarcharColumn OLISNOTECOMMENT = DatabaseColumn.Create<VarcharColumn>(ColumnNames.OLISNOTECOMMENT, olisnote._tableDef);
            public static readonly CharColumn OLISNOTECMNTTYPETEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.OLISNOTECMNTTYPETEXT, olisnote._tableDef);
            public static readonly CharColumn OLISNOTECMNTTYPEID = DatabaseColumn.Create<CharColumn>(ColumnNames.OLISNOTECMNTTYPEID, olisnote._tableDef);
            public static readonly CharColumn OLISNOTESRCUID = DatabaseColumn.Create<CharColumn>(ColumnNames.OLISNOTESRCUID, olisnote._tableDef);
            public static readonly CharColumn OLISNOTESRCUIDTYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.OLISNOTESRCUIDTYPE, olisnote._tableDef);
            
            /// <summary>
            /// All lists the nine descriptors in the same order as colDefs in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                OLISOBSERVENUM, OLISSESSIONNUM, OLISNOTETYPEID, OLISNOTECMNTSRC, OLISNOTECOMMENT, OLISNOTECMNTTYPETEXT, OLISNOTECMNTTYPEID, OLISNOTESRCUID, OLISNOTESRCUIDTYPE
            });
        }

        /// <summary>
        /// Column names for olisnote table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These lower-case names feed both the descriptors and the ColumnDefinitions, so a
            /// rename here changes the two together.
            /// </summary>
            public const string OLISOBSERVENUM = "olisobservenum";   
            public const string OLISSESSIONNUM = "olissessionnum";   
            public const string OLISNOTETYPEID = "olisnotetypeid";   
            public const string OLISNOTECMNTSRC = "olisnotecmntsrc";   
            public const string OLISNOTECOMMENT = "olisnotecomment";   
            public const string OLISNOTECMNTTYPETEXT = "olisnotecmnttypetext";   
            public const string OLISNOTECMNTTYPEID = "olisnotecmnttypeid";   
            public const string OLISNOTESRCUID = "olisnotesrcuid";   
            public const string OLISNOTESRCUIDTYPE = "olisnotesrcuidtype";   
        }

        /// <summary>
        /// Holds the value of TableName after its first read; null before that.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Default constructor for olisnote. Sets default values.
        /// </summary>
        public olisnote()
        {
        }

        /// <summary>
        /// Gets the table definition for olisnote.
        /// </summary>
        /// <returns>The table definition for olisnote.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, so every olisnote instance reports the same
            // object.
            return _tableDef;
        }

        /// <summary>
        /// Backs the Integer column olisobservenum, the first column of the olisnote1 index; 0
        /// until set or mapped.
        /// </summary>
        private long _olisobservenum;
        
        /// <summary>
        /// olisobservenum
        /// </summary>
        public long olisobservenum
        {
            get
            {
                return _olisobservenum;
            }

            set
            {
                // Gives the backing field by ref, along with the new value and the property name,
                // to the inherited setFieldIfDifferent, so the base class performs the write.
                setFieldIfDifferent<long>(ref _olisobservenum, value, "olisobservenum");
            }
        }

        /// <summary>
        /// Backs olissessionnum; unlike in olisdiagnosis, this column is not part of this table's
        /// index.
        /// </summary>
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
        /// Backs olisnotetypeid, the second column of the olisnote1 index.
        /// </summary>
        private long _olisnotetypeid;
        
        /// <summary>
        /// olisnotetypeid
        /// </summary>
        public long olisnotetypeid
        {
            get
            {
                return _olisnotetypeid;
            }

            set
            {
                setFieldIfDifferent<long>(ref _olisnotetypeid, value, "olisnotetypeid");
            }
        }

        /// <summary>
        /// String fields begin at Default.ONBASE_DEFAULT_STRING instead of null; this one is
        /// defined as Char of length 1.
        /// </summary>
        private string _olisnotecmntsrc = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// olisnotecmntsrc
        /// </summary>
        public string olisnotecmntsrc
        {
            get
            {
                return _olisnotecmntsrc;
            }

            set
            {
                setFieldIfDifferent<string>(ref _olisnotecmntsrc, value, "olisnotecmntsrc");
            }
        }

        /// <summary>
        /// The comment column is Varchar with length 64000, far wider than any Char column in this
        /// table.
        /// </summary>
        private string _olisnotecomment = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// olisnotecomment
        /// </summary>
        public string olisnotecomment
        {
            get
            {
                return _olisnotecomment;
            }

            set
            {
                setFieldIfDifferent<string>(ref _olisnotecomment, value, "olisnotecomment");
            }
        }

        /// <summary>
        /// Defined as Char of length 200.
        /// </summary>
        private string _olisnotecmnttypetext = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// olisnotecmnttypetext
        /// </summary>
        public string olisnotecmnttypetext
        {
            get
            {
                return _olisnotecmnttypetext;
            }

            set
            {
                setFieldIfDifferent<string>(ref _olisnotecmnttypetext, value, "olisnotecmnttypetext");
            }
        }

        /// <summary>
        /// A string despite the id in its name, defined as Char of length 20; olisnotetypeid, by
        /// contrast, is a long.
        /// </summary>
        private string _olisnotecmnttypeid = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// olisnotecmnttypeid
        /// </summary>
        public string olisnotecmnttypeid
        {
            get
            {
                return _olisnotecmnttypeid;
            }

            set
            {
                setFieldIfDifferent<string>(ref _olisnotecmnttypeid, value, "olisnotecmnttypeid");
            }
        }

        /// <summary>
        /// Defined as Char of length 255, the widest Char column here.
        /// </summary>
        private string _olisnotesrcuid = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// olisnotesrcuid
        /// </summary>
        public string olisnotesrcuid
        {
            get
            {
                return _olisnotesrcuid;
            }

            set
            {
                setFieldIfDifferent<string>(ref _olisnotesrcuid, value, "olisnotesrcuid");
            }
        }

        /// <summary>
        /// Defined as Char of length 6.
        /// </summary>
        private string _olisnotesrcuidtype = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// olisnotesrcuidtype
        /// </summary>
        public string olisnotesrcuidtype
        {
            get
            {
                return _olisnotesrcuidtype;
            }

            set
            {
                setFieldIfDifferent<string>(ref _olisnotesrcuidtype, value, "olisnotesrcuidtype");
            }
        }


        /// <summary>
        /// The name of the olisnote table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Worked out on first read and then reused; the value is the class name
                // "olisnote", equal to the literal given to TableDefinition, so renaming the class
                // would make the two differ.
                if (_tableName == null)
                {
                    _tableName = typeof(olisnote).Name;
                }

                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // All nine fields are passed by ref, so these lines reach the backing fields directly
            // and never call the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _olisobservenum, Columns.OLISOBSERVENUM);
                objectMapper.MapColumn(ref _olissessionnum, Columns.OLISSESSIONNUM);
                objectMapper.MapColumn(ref _olisnotetypeid, Columns.OLISNOTETYPEID);
                objectMapper.MapColumn(ref _olisnotecmntsrc, Columns.OLISNOTECMNTSRC);
                objectMapper.MapColumn(ref _olisnotecomment, Columns.OLISNOTECOMMENT);
                objectMapper.MapColumn(ref _olisnotecmnttypetext, Columns.OLISNOTECMNTTYPETEXT);
                objectMapper.MapColumn(ref _olisnotecmnttypeid, Columns.OLISNOTECMNTTYPEID);
                objectMapper.MapColumn(ref _olisnotesrcuid, Columns.OLISNOTESRCUID);
                objectMapper.MapColumn(ref _olisnotesrcuidtype, Columns.OLISNOTESRCUIDTYPE);
            });
        }

        /// <summary>
        /// Ignores dataSourceName and returns; this agrees with every ColumnDefinition here having
        /// MaxNumKey 0 and IsIdentity and IsPrimary false.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            return;
        }

        /// <summary>
        /// Assigned by the static initializer when the class is first used; GetTableDefinition and
        /// all Columns descriptors share this instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        override public bool UseNonStandardKeyGeneration { get { return false; }}

        /// <summary>
        /// Entry order in colDefs matters, because the index below chooses columns by position.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var colDefs = new ColumnDefinition[]
            {
                new ColumnDefinition(ColumnNames.OLISOBSERVENUM, Meldanix.Data.DataType.Integer)
                {
                    // Property gives the exact name of the private backing field, so renaming a
                    // field needs this string changed to match.
                    Property = "_olisobservenum", 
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
                new ColumnDefinition(ColumnNames.OLISNOTETYPEID, Meldanix.Data.DataType.Integer)
                {
                    Property = "_olisnotetypeid", 
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.OLISNOTECMNTSRC, Meldanix.Data.DataType.Char, 1)
                {
                    Property = "_olisnotecmntsrc", 
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.OLISNOTECOMMENT, Meldanix.Data.DataType.Varchar, 64000)
                {
                    Property = "_olisnotecomment", 
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.OLISNOTECMNTTYPETEXT, Meldanix.Data.DataType.Char, 200)
                {
                    Property = "_olisnotecmnttypetext", 
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.OLISNOTECMNTTYPEID, Meldanix.Data.DataType.Char, 20)
                {
                    Property = "_olisnotecmnttypeid", 
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.OLISNOTESRCUID, Meldanix.Data.DataType.Char, 255)
                {
                    Property = "_olisnotesrcuid", 
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.OLISNOTESRCUIDTYPE, Meldanix.Data.DataType.Char, 6)
                {
                    Property = "_olisnotesrcuidtype", 
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // The only index, olisnote1, takes colDefs[0] and colDefs[2], that is olisobservenum
            // and olisnotetypeid, and skips olissessionnum at position 1; inserting or moving a
            // column before position 3 would change which columns it covers.
            var indexDefinitions = new IndexDefinition[]
            {
                new IndexDefinition("olisnote1", new ColumnDefinition[] { colDefs[0], colDefs[2] }, DbSpace.DataSource)
            };

            // The "dranerel" argument and DbSpace.DataSource are the same as in olisdiagnosis, so both
            // tables are placed alike. There is no primary key, so identical rows may coexist.
            return new TableDefinition("olisnote", colDefs, indexDefinitions, DbSpace.DataSource, typeof(olisnote), "dranerel" );
        }
    }
}
