/*
 * Defines the record type for the iherule table: fifteen typed columns, their backing fields, the
 * table schema and primary-key assignment. The schema is built once by initTableDef into the
 * static _tableDef. The Columns descriptors read _tableDef, and InitializeColumns pairs each
 * backing field with its descriptor so the data layer can read and write rows. Property setters
 * route changes through the base class's setFieldIfDifferent. SetMaxnumKey fills the primary key
 * from the legacy key generator only while it is still 0, so a key set by the caller is kept.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class iherule : DataObject
    {
        /// <summary>
        /// Typed column descriptors used to refer to this table's columns; each one is created
        /// against the shared _tableDef, so it carries this table's definition with it.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading any field here first runs the outer class's static initializer, so _tableDef
            /// is built by initTableDef before these descriptors are created; initTableDef uses
            /// only the ColumnNames constants and not this class, which keeps that order free of a
            /// circular wait that would leave _tableDef null here.
            /// </summary>
            public static readonly IntegerColumn IHERULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHERULENUM,_tableDef);
            public static readonly IntegerColumn IHERULESETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHERULESETNUM,_tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM,_tableDef);
            public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECOMMUNITYNUM,_tableDef);
            public static readonly IntegerColumn IHEATTRIBUTENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHEATTRIBUTENUM,_tableDef);
            public static readonly IntegerColumn METHODTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.METHODTYPE,_tableDef);
            public static readonly IntegerColumn KEYWORDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYWORDNUM,_tableDef);
            public static readonly IntegerColumn IHEOPTIONALITY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHEOPTIONALITY,_tableDef);
            public static readonly IntegerColumn IHECARDINALITY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECARDINALITY,_tableDef);
            public static readonly IntegerColumn IHECODEDVALUENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECODEDVALUENUM,_tableDef);
            public static readonly IntegerColumn IHECODEDVALUESETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECODEDVALUESETNUM,_tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS,_tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM,_tableDef);
            public static readonly IntegerColumn HL7FLDTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7FLDTEMPLATENUM,_tableDef);
            public static readonly CharColumn IHESTATICVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.IHESTATICVALUE,_tableDef);
            /// <summary>
            /// Groups every descriptor in the same order as the backing fields, the map action in
            /// InitializeColumns and the column array in initTableDef; a column added to the table
            /// needs an entry in all four places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                IHERULENUM,
                IHERULESETNUM,
                SEQNUM,
                IHECOMMUNITYNUM,
                IHEATTRIBUTENUM,
                METHODTYPE,
                KEYWORDNUM,
                IHEOPTIONALITY,
                IHECARDINALITY,
                IHECODEDVALUENUM,
                IHECODEDVALUESETNUM,
                FLAGS,
                KEYTYPENUM,
                HL7FLDTEMPLATENUM,
                IHESTATICVALUE });
        }

        /// <summary>
        /// Raw column-name strings shared by the Columns descriptors and initTableDef, so both
        /// resolve to the same column; as const fields they are compiled into any caller that uses
        /// them.
        /// </summary>
        public static class ColumnNames
        {
            public const string IHERULENUM = "iherulenum";
            public const string IHERULESETNUM = "iherulesetnum";
            public const string SEQNUM = "seqnum";
            public const string IHECOMMUNITYNUM = "ihecommunitynum";
            public const string IHEATTRIBUTENUM = "iheattributenum";
            public const string METHODTYPE = "methodtype";
            public const string KEYWORDNUM = "keywordnum";
            public const string IHEOPTIONALITY = "iheoptionality";
            public const string IHECARDINALITY = "ihecardinality";
            public const string IHECODEDVALUENUM = "ihecodedvaluenum";
            public const string IHECODEDVALUESETNUM = "ihecodedvaluesetnum";
            public const string FLAGS = "flags";
            public const string KEYTYPENUM = "keytypenum";
            public const string HL7FLDTEMPLATENUM = "hl7fldtemplatenum";
            public const string IHESTATICVALUE = "ihestaticvalue";
        }
        
        /// <summary>
        /// One table definition per type, built when the class is first initialized and never
        /// rebuilt; every instance returns this same object, so any change made to it is seen by
        /// all of them.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Gives the base class the schema for this type by handing back the shared static
        /// definition rather than building a new one per call.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key backing field; as a long it starts at 0, and SetMaxnumKey treats 0 as "no
        /// key assigned yet".
        /// </summary>
        private long _iherulenum; 
        private long _iherulesetnum; 
        private long _seqnum; 
        private long _ihecommunitynum; 
        private long _iheattributenum; 
        private long _methodtype; 
        private long _keywordnum; 
        private long _iheoptionality; 
        private long _ihecardinality; 
        private long _ihecodedvaluenum; 
        private long _ihecodedvaluesetnum; 
        private long _flags; 
        private long _keytypenum; 
        private long _hl7fldtemplatenum; 
        /// <summary>
        /// Starts at the library's default string constant instead of null, so a new unsaved record
        /// already holds a string value for this column.
        /// </summary>
        private string _ihestaticvalue = Default.ONBASE_DEFAULT_STRING; 

        /// <summary>
        /// Lazily filled cache for TableName; it stays null until the property is first read.
        /// </summary>
        private static string _tableName;

        public long iherulenum
        {
            get
            {
                return _iherulenum;
            }
            set
            {
                // Every setter passes its field by reference along with a name string equal to the
                // property name, so the base class can compare the old and new value and identify
                // which field it is; keep that string in step if a property is renamed.
                setFieldIfDifferent<long>(ref _iherulenum, value, "iherulenum");
            }
        }
        
        public long iherulesetnum
        {
            get
            {
                return _iherulesetnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _iherulesetnum, value, "iherulesetnum");
            }
        }
        
        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
            }
        }
        
        public long ihecommunitynum
        {
            get
            {
                return _ihecommunitynum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _ihecommunitynum, value, "ihecommunitynum");
            }
        }
        
        public long iheattributenum
        {
            get
            {
                return _iheattributenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _iheattributenum, value, "iheattributenum");
            }
        }
        
        public long methodtype
        {
            get
            {
                return _methodtype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _methodtype, value, "methodtype");
            }
        }
        
        public long keywordnum
        {
            get
            {
                return _keywordnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _keywordnum, value, "keywordnum");
            }
        }
        
        public long iheoptionality
        {
            get
            {
                return _iheoptionality;
            }
            set
            {
                setFieldIfDifferent<long>(ref _iheoptionality, value, "iheoptionality");
            }
        }
        
        public long ihecardinality
        {
            get
            {
                return _ihecardinality;
            }
            set
            {
                setFieldIfDifferent<long>(ref _ihecardinality, value, "ihecardinality");
            }
        }
        
        public long ihecodedvaluenum
        {
            get
            {
                return _ihecodedvaluenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _ihecodedvaluenum, value, "ihecodedvaluenum");
            }
        }
        
        public long ihecodedvaluesetnum
        {
            get
            {
                return _ihecodedvaluesetnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _ihecodedvaluesetnum, value, "ihecodedvaluesetnum");
            }
        }
        
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        
        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum");
            }
        }
        
        public long hl7fldtemplatenum
        {
            get
            {
                return _hl7fldtemplatenum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _hl7fldtemplatenum, value, "hl7fldtemplatenum");
            }
        }
        
        public string ihestaticvalue
        {
            get
            {
                return _ihestaticvalue;
            }
            set
            {
                setFieldIfDifferent<string>(ref _ihestaticvalue, value, "ihestaticvalue");
            }
        }
        
        /// <summary>
        /// Returns the CLR type name, "iherule", which matches the table name passed to
        /// TableDefinition in initTableDef only because the two strings are spelled alike; renaming
        /// the class changes this value but not the schema.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Unsynchronized lazy fill: two threads reading it at the same time may both
                // assign, but they assign the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(iherule).Name;
                }
                return _tableName;
            }
        }
        
        /// <inheritdoc />
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers one callback that binds each backing field by reference to its column
            // descriptor, so the mapper can copy values between the row and the object in both
            // directions.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _iherulenum, Columns.IHERULENUM);
                objectMapper.MapColumn(ref _iherulesetnum, Columns.IHERULESETNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _ihecommunitynum, Columns.IHECOMMUNITYNUM);
                objectMapper.MapColumn(ref _iheattributenum, Columns.IHEATTRIBUTENUM);
                objectMapper.MapColumn(ref _methodtype, Columns.METHODTYPE);
                objectMapper.MapColumn(ref _keywordnum, Columns.KEYWORDNUM);
                objectMapper.MapColumn(ref _iheoptionality, Columns.IHEOPTIONALITY);
                objectMapper.MapColumn(ref _ihecardinality, Columns.IHECARDINALITY);
                objectMapper.MapColumn(ref _ihecodedvaluenum, Columns.IHECODEDVALUENUM);
                objectMapper.MapColumn(ref _ihecodedvaluesetnum, Columns.IHECODEDVALUESETNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _hl7fldtemplatenum, Columns.HL7FLDTEMPLATENUM);
                // The only string column; it is mapped through a CharColumn, and its width is
                // fixed at 255 in initTableDef.
                objectMapper.MapColumn(ref _ihestaticvalue, Columns.IHESTATICVALUE);
            });
        }

        /// <summary>
        /// Assigns a primary key from the legacy key sequence only when none is present. For
        /// example, a new record with iherulenum 0 gets the next generated key, while one loaded
        /// with iherulenum 42 keeps 42. A second call after a key was generated changes nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.iherulenum == 0)
            {
                this.iherulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHERuleNum);
            }
        }

        /// <summary>
        /// Always false, so this type uses the standard key path and not a custom one.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the schema from scratch on each call; the class calls it once to fill _tableDef.
        /// The column order here must match Columns.All and the map action.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The size must equal the number of columns filled in below; an unfilled slot would
            // stay null.
            ColumnDefinition[] newColumnDefs = new ColumnDefinition[15];
            
            newColumnDefs[0] = new ColumnDefinition(ColumnNames.IHERULENUM, DataType.INTEGER);
            // Property names the private backing field bound to the column, not the public
            // property, so it must track field renames.
            newColumnDefs[0].Property = "_iherulenum";
            // Only column 0 is primary, and its MaxNumKey is the only nonzero one in the table;
            // every other column sets 0.
            newColumnDefs[0].IsPrimary = true;
            newColumnDefs[0].IsIdentity = false;
            newColumnDefs[0].MaxNumKey = 929;
            
            newColumnDefs[1] = new ColumnDefinition(ColumnNames.IHERULESETNUM, DataType.INTEGER);
            newColumnDefs[1].Property = "_iherulesetnum";
            newColumnDefs[1].IsPrimary = false;
            newColumnDefs[1].IsIdentity = false;
            newColumnDefs[1].MaxNumKey = 0;
            
            newColumnDefs[2] = new ColumnDefinition(ColumnNames.SEQNUM, DataType.INTEGER);
            newColumnDefs[2].Property = "_seqnum";
            newColumnDefs[2].IsPrimary = false;
            newColumnDefs[2].IsIdentity = false;
            newColumnDefs[2].MaxNumKey = 0;
            
            newColumnDefs[3] = new ColumnDefinition(ColumnNames.IHECOMMUNITYNUM, DataType.INTEGER);
            newColumnDefs[3].Property = "_ihecommunitynum";
            newColumnDefs[3].IsPrimary = false;
            newColumnDefs[3].IsIdentity = false;
            newColumnDefs[3].MaxNumKey = 0;
            
            newColumnDefs[4] = new ColumnDefinition(ColumnNames.IHEATTRIBUTENUM, DataType.INTEGER);
            newColumnDefs[4].Property = "_iheattributenum";
            newColumnDefs[4].IsPrimary = false;
            newColumnDefs[4].IsIdentity = false;
            newColumnDefs[4].MaxNumKey = 0;
            
            newColumnDefs[5] = new ColumnDefinition(ColumnNames.METHODTYPE, DataType.INTEGER);
            newColumnDefs[5].Property = "_methodtype";
            newColumnDefs[5].IsPrimary = false;
            newColumnDefs[5].IsIdentity = false;
            newColumnDefs[5].MaxNumKey = 0;
            
            newColumnDefs[6] = new ColumnDefinition(ColumnNames.KEYWORDNUM, DataType.INTEGER);
            newColumnDefs[6].Property = "_keywordnum";
            newColumnDefs[6].IsPrimary = false;
            newColumnDefs[6].IsIdentity = false;
            newColumnDefs[6].MaxNumKey = 0;
            
            newColumnDefs[7] = new ColumnDefinition(ColumnNames.IHEOPTIONALITY, DataType.INTEGER);
            newColumnDefs[7].Property = "_iheoptionality";
            newColumnDefs[7].IsPrimary = false;
            newColumnDefs[7].IsIdentity = false;
            newColumnDefs[7].MaxNumKey = 0;
            
            newColumnDefs[8] = new ColumnDefinition(ColumnNames.IHECARDINALITY, DataType.INTEGER);
            newColumnDefs[8].Property = "_ihecardinality";
            newColumnDefs[8].IsPrimary = false;
            newColumnDefs[8].IsIdentity = false;
            newColumnDefs[8].MaxNumKey = 0;
            
            newColumnDefs[9] = new ColumnDefinition(ColumnNames.IHECODEDVALUENUM, DataType.INTEGER);
            newColumnDefs[9].Property = "_ihecodedvaluenum";
            newColumnDefs[9].IsPrimary = false;
            newColumnDefs[9].IsIdentity = false;
            newColumnDefs[9].MaxNumKey = 0;

            newColumnDefs[10] = new ColumnDefinition(ColumnNames.IHECODEDVALUESETNUM, DataType.INTEGER);
            newColumnDefs[10].Property = "_ihecodedvaluesetnum";
            newColumnDefs[10].IsPrimary = false;
            newColumnDefs[10].IsIdentity = false;
            newColumnDefs[10].MaxNumKey = 0;
            
            newColumnDefs[11] = new ColumnDefinition(ColumnNames.FLAGS, DataType.INTEGER);
            newColumnDefs[11].Property = "_flags";
            newColumnDefs[11].IsPrimary = false;
            newColumnDefs[11].IsIdentity = false;
            newColumnDefs[11].MaxNumKey = 0;
            
            newColumnDefs[12] = new ColumnDefinition(ColumnNames.KEYTYPENUM, DataType.INTEGER);
            newColumnDefs[12].Property = "_keytypenum";
            newColumnDefs[12].IsPrimary = false;
            newColumnDefs[12].IsIdentity = false;
            newColumnDefs[12].MaxNumKey = 0;
            
            newColumnDefs[13] = new ColumnDefinition(ColumnNames.HL7FLDTEMPLATENUM, DataType.INTEGER);
            newColumnDefs[13].Property = "_hl7fldtemplatenum";
            newColumnDefs[13].IsPrimary = false;
            newColumnDefs[13].IsIdentity = false;
            newColumnDefs[13].MaxNumKey = 0;
            
            // The only CHAR column, with a length of 255; the other fourteen are INTEGER with no
            // length.
            newColumnDefs[14] = new ColumnDefinition(ColumnNames.IHESTATICVALUE, DataType.CHAR, 255);
            newColumnDefs[14].Property = "_ihestaticvalue";
            newColumnDefs[14].IsPrimary = false;
            newColumnDefs[14].IsIdentity = false;
            newColumnDefs[14].MaxNumKey = 0;
            
            // One index, named iherule1, that is unique over the primary key column alone, so no
            // two rows can share an iherulenum.
            IndexDefinition[] indexDefs = new IndexDefinition[1];
            indexDefs[0] = new IndexDefinition("iherule1", new ColumnDefinition[] { newColumnDefs[0] }, DbSpace.DEFAULT);
            indexDefs[0].IsUnique = true;

            // The table and its index are both placed in the DEFAULT db space and belong to the
            // "dranerel" schema.
            return new TableDefinition("iherule", newColumnDefs, indexDefs, DbSpace.DEFAULT, typeof(iherule), "dranerel");
        }
    }
}
