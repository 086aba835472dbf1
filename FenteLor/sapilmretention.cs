/*
 * Maps one row of the sapilmretention table onto a DataObject. Private fields hold the column
 * values, and public properties send each write through setFieldIfDifferent with the matching
 * ColumnNames constant. InitializeColumns gives the base class a map action that binds each field
 * by reference to its Columns entry. All rows share one static TableDefinition from initTableDef,
 * which lists twenty columns and a unique index on the three-column primary key archivelinkdocnum,
 * sapdocid and emptybinresource. Key generation is declared standard and SetMaxnumKey does
 * nothing.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    /// <summary>
    /// This class represents the sapilmretention row in the database.
    /// The schema for this row is below.
    /// </summary>
    /// <BEGIN SCHEMA
    /// TABLENAME:sapilmretention DATASPACE:"dranerel" DBSPACE:USER_DATA_DB
    ///		COL:archivelinkdocnum PROP:_archivelinkdocnum DATATYPE:INTEGER KEYFLAGS:KEY DBSPACE:USER_KEYS_DB
    ///		COL:sapdocid PROP:_sapdocid DATATYPE:CHAR SIZE:40 KEYFLAGS:KEY DBSPACE:USER_KEYS_DB DEFAULT:SPACE
    ///		COL:emptybinresource PROP:_emptybinresource DATATYPE:CHAR SIZE:128 KEYFLAGS:KEY DBSPACE:USER_KEYS_DB DEFAULT:SPACE
    ///		COL:startofretention PROP:_startofretention DATATYPE:DATETIME DEFAULT:MINDATE
    ///		COL:ilmexpirationdate PROP:_ilmexpirationdate DATATYPE:DATETIME DEFAULT:MINDATE
    ///		COL:ilmdestructiondate PROP:_ilmdestructiondate DATATYPE:DATETIME DEFAULT:MINDATE
    ///		COL:legalholdactive PROP:_legalholdactive DATATYPE:INTEGER
    ///		COL:datecreated PROP:_datecreated DATATYPE:DATETIME DEFAULT:MINDATE
    ///		COL:datemodified PROP:_datemodified DATATYPE:DATETIME DEFAULT:MINDATE
    ///		COL:altable PROP:_altable DATATYPE:CHAR SIZE:5 DEFAULT:SPACE
    ///		COL:alstoredate PROP:_alstoredate DATATYPE:DATETIME DEFAULT:MINDATE
    ///		COL:alcrepid PROP:_alcrepid DATATYPE:CHAR SIZE:40 DEFAULT:SPACE
    ///		COL:alobjtype PROP:_alobjtype DATATYPE:CHAR SIZE:10 DEFAULT:SPACE
    ///		COL:aldoctype PROP:_aldoctype DATATYPE:CHAR SIZE:10 DEFAULT:SPACE
    ///		COL:aldoclass PROP:_aldoclass DATATYPE:CHAR SIZE:20 DEFAULT:SPACE
    ///		COL:alobjid PROP:_alobjid DATATYPE:CHAR SIZE:40 DEFAULT:SPACE
    ///		COL:almimetype PROP:_almimetype DATATYPE:CHAR SIZE:128 DEFAULT:SPACE
    ///		COL:ilmorigin PROP:_ilmorigin DATATYPE:CHAR SIZE:74 DEFAULT:SPACE
    ///		COL:alsid PROP:_alsid DATATYPE:CHAR SIZE:8 DEFAULT:SPACE
    ///		COL:ilmstatus PROP:_ilmstatus DATATYPE:INTEGER
    ///	INDEX:sapilmretention1 UNIQUE PROPS:_archivelinkdocnum,_sapdocid,_emptybinresource
    /// END SCHEMA
    /// >
    /// </summary>
	[Serializable]
	public sealed class sapilmretention : DataObject
	{
        /// <summary>
        /// Constructor for the sapilmretention row.
        /// </summary>
        public sapilmretention() {}

        #region Default Values
        /// <summary>
        /// String columns start at the shared string default from Common.Default, which the schema
        /// comment lists as DEFAULT:SPACE; sapdocid and emptybinresource are key columns, so a row
        /// that never sets them keys on that default.
        /// </summary>
        private string _sapdocid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _emptybinresource = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// DateTime columns start at the shared date default from Common.Default, listed as MINDATE
        /// in the schema comment, so a new row's dates hold that constant until they are assigned.
        /// </summary>
        private DateTime _startofretention = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _ilmexpirationdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _ilmdestructiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _altable = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _alstoredate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _alcrepid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _alobjtype = Common.Default.ONBASE_DEFAULT_STRING;
        private string _aldoctype = Common.Default.ONBASE_DEFAULT_STRING;
        private string _aldoclass = Common.Default.ONBASE_DEFAULT_STRING;
        private string _alobjid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _almimetype = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ilmorigin = Common.Default.ONBASE_DEFAULT_STRING;
        private string _alsid = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion

        #region Columns

        /// <summary>
        /// Column definitions for the sapilmretention Row
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each typed column is created from its name and the shared _tableDef; since _tableDef
            /// is a static of the outer class, reading it here runs the outer type's static
            /// initializer, and so initTableDef, first if it has not run yet.
            /// </summary>
            public static readonly IntegerColumn ARCHIVELINKDOCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ARCHIVELINKDOCNUM, _tableDef);
            public static readonly CharColumn SAPDOCID = DatabaseColumn.Create<CharColumn>(ColumnNames.SAPDOCID, _tableDef);
            public static readonly CharColumn EMPTYBINRESOURCE = DatabaseColumn.Create<CharColumn>(ColumnNames.EMPTYBINRESOURCE, _tableDef);
            public static readonly DateTimeColumn STARTOFRETENTION = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.STARTOFRETENTION, _tableDef);
            public static readonly DateTimeColumn ILMEXPIRATIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ILMEXPIRATIONDATE, _tableDef);
            public static readonly DateTimeColumn ILMDESTRUCTIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ILMDESTRUCTIONDATE, _tableDef);
            /// <summary>
            /// LEGALHOLDACTIVE is an IntegerColumn although its backing field is a long; the column
            /// type follows the schema's INTEGER, and every INTEGER column in this class is held as
            /// long.
            /// </summary>
            public static readonly IntegerColumn LEGALHOLDACTIVE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LEGALHOLDACTIVE, _tableDef);
            public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATECREATED, _tableDef);
            public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEMODIFIED, _tableDef);
            public static readonly CharColumn ALTABLE = DatabaseColumn.Create<CharColumn>(ColumnNames.ALTABLE, _tableDef);
            public static readonly DateTimeColumn ALSTOREDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ALSTOREDATE, _tableDef);
            public static readonly CharColumn ALCREPID = DatabaseColumn.Create<CharColumn>(ColumnNames.ALCREPID, _tableDef);
            public static readonly CharColumn ALOBJTYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.ALOBJTYPE, _tableDef);
            public static readonly CharColumn ALDOCTYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.ALDOCTYPE, _tableDef);
            public static readonly CharColumn ALDOCLASS = DatabaseColumn.Create<CharColumn>(ColumnNames.ALDOCLASS, _tableDef);
            public static readonly CharColumn ALOBJID = DatabaseColumn.Create<CharColumn>(ColumnNames.ALOBJID, _tableDef);
            public static readonly CharColumn ALMIMETYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.ALMIMETYPE, _tableDef);
            public static readonly CharColumn ILMORIGIN = DatabaseColumn.Create<CharColumn>(ColumnNames.ILMORIGIN, _tableDef);
            public static readonly CharColumn ALSID = DatabaseColumn.Create<CharColumn>(ColumnNames.ALSID, _tableDef);
            public static readonly IntegerColumn ILMSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ILMSTATUS, _tableDef);
            /// <summary>
            /// All bundles the twenty columns in the same order as the column array in initTableDef
            /// and the map calls in InitializeColumns; a new column has to be added to all three
            /// lists and to ColumnNames.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
                {
                    ARCHIVELINKDOCNUM,
                    SAPDOCID,
                    EMPTYBINRESOURCE,
                    STARTOFRETENTION,
                    ILMEXPIRATIONDATE,
                    ILMDESTRUCTIONDATE,
                    LEGALHOLDACTIVE,
                    DATECREATED,
                    DATEMODIFIED,
                    ALTABLE,
                    ALSTOREDATE,
                    ALCREPID,
                    ALOBJTYPE,
                    ALDOCTYPE,
                    ALDOCLASS,
                    ALOBJID,
                    ALMIMETYPE,
                    ILMORIGIN,
                    ALSID,
                    ILMSTATUS
                });
        }

        /// <summary>
        /// String values for the names of the sapilmretention Columns.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These lowercase names are the database column names; initTableDef repeats them as
            /// string literals instead of reading these constants, so a rename has to change both
            /// places.
            /// </summary>
            public const string ARCHIVELINKDOCNUM = "archivelinkdocnum";
            public const string SAPDOCID = "sapdocid";
            public const string EMPTYBINRESOURCE = "emptybinresource";
            public const string STARTOFRETENTION = "startofretention";
            public const string ILMEXPIRATIONDATE = "ilmexpirationdate";
            public const string ILMDESTRUCTIONDATE = "ilmdestructiondate";
            public const string LEGALHOLDACTIVE = "legalholdactive";
            public const string DATECREATED = "datecreated";
            public const string DATEMODIFIED = "datemodified";
            public const string ALTABLE = "altable";
            public const string ALSTOREDATE = "alstoredate";
            public const string ALCREPID = "alcrepid";
            public const string ALOBJTYPE = "alobjtype";
            public const string ALDOCTYPE = "aldoctype";
            public const string ALDOCLASS = "aldoclass";
            public const string ALOBJID = "alobjid";
            public const string ALMIMETYPE = "almimetype";
            public const string ILMORIGIN = "ilmorigin";
            public const string ALSID = "alsid";
            public const string ILMSTATUS = "ilmstatus";
        }
		#endregion Columns

        #region Properties
        /// <summary>
        /// Built once when the type is initialized and handed to every row by GetTableDefinition;
        /// being static, it is not part of a serialized row's state.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// The three INTEGER columns are held as long and have no initializer, so a new row starts
		/// them at 0 rather than at a shared default like the string and date fields.
		/// </summary>
		private long _archivelinkdocnum;
		private long _legalholdactive;
		private long _ilmstatus;

        /// <summary>
        /// First of the three primary-key columns; the unique index sapilmretention1 allows no two
        /// rows with the same archivelinkdocnum, sapdocid and emptybinresource.
        /// </summary>
        public long archivelinkdocnum
        {
            get { return _archivelinkdocnum; }
            // Every setter passes the field by reference plus its ColumnNames constant, so
            // setFieldIfDifferent receives both the storage location and the name of the column it
            // belongs to.
            set { setFieldIfDifferent (ref _archivelinkdocnum, value, ColumnNames.ARCHIVELINKDOCNUM); }
        }
        /// <summary>
        /// Second key column, CHAR 40 in the table definition; the property itself checks no length
        /// against that size.
        /// </summary>
        public string sapdocid
        {
            get { return _sapdocid; }
            set { setFieldIfDifferent (ref _sapdocid, value, ColumnNames.SAPDOCID); }
        }
        /// <summary>
        /// Third key column, CHAR 128; like sapdocid it starts at the shared string default until
        /// set.
        /// </summary>
        public string emptybinresource
        {
            get { return _emptybinresource; }
            set { setFieldIfDifferent (ref _emptybinresource, value, ColumnNames.EMPTYBINRESOURCE); }
        }
        /// <summary>
        /// startofretention, ilmexpirationdate and ilmdestructiondate are plain DATETIME columns;
        /// nothing in this class orders them or derives one from another.
        /// </summary>
        public DateTime startofretention
        {
            get { return _startofretention; }
            set { setFieldIfDifferent (ref _startofretention, value, ColumnNames.STARTOFRETENTION); }
        }
        public DateTime ilmexpirationdate
        {
            get { return _ilmexpirationdate; }
            set { setFieldIfDifferent (ref _ilmexpirationdate, value, ColumnNames.ILMEXPIRATIONDATE); }
        }
        public DateTime ilmdestructiondate
        {
            get { return _ilmdestructiondate; }
            set { setFieldIfDifferent (ref _ilmdestructiondate, value, ColumnNames.ILMDESTRUCTIONDATE); }
        }
        /// <summary>
        /// legalholdactive is stored as a number, not a bool; the class puts no range on it, so the
        /// setter accepts any long value.
        /// </summary>
        public long legalholdactive
        {
            get { return _legalholdactive; }
            set { setFieldIfDifferent (ref _legalholdactive, value, ColumnNames.LEGALHOLDACTIVE); }
        }
        /// <summary>
        /// datecreated and datemodified are ordinary mapped columns; this class never assigns them
        /// itself.
        /// </summary>
        public DateTime datecreated
        {
            get { return _datecreated; }
            set { setFieldIfDifferent (ref _datecreated, value, ColumnNames.DATECREATED); }
        }
        public DateTime datemodified
        {
            get { return _datemodified; }
            set { setFieldIfDifferent (ref _datemodified, value, ColumnNames.DATEMODIFIED); }
        }
        /// <summary>
        /// CHAR 5, the smallest string column; the size is recorded only in initTableDef.
        /// </summary>
        public string altable
        {
            get { return _altable; }
            set { setFieldIfDifferent (ref _altable, value, ColumnNames.ALTABLE); }
        }
        public DateTime alstoredate
        {
            get { return _alstoredate; }
            set { setFieldIfDifferent (ref _alstoredate, value, ColumnNames.ALSTOREDATE); }
        }
        public string alcrepid
        {
            get { return _alcrepid; }
            set { setFieldIfDifferent (ref _alcrepid, value, ColumnNames.ALCREPID); }
        }
        public string alobjtype
        {
            get { return _alobjtype; }
            set { setFieldIfDifferent (ref _alobjtype, value, ColumnNames.ALOBJTYPE); }
        }
        public string aldoctype
        {
            get { return _aldoctype; }
            set { setFieldIfDifferent (ref _aldoctype, value, ColumnNames.ALDOCTYPE); }
        }
        public string aldoclass
        {
            get { return _aldoclass; }
            set { setFieldIfDifferent (ref _aldoclass, value, ColumnNames.ALDOCLASS); }
        }
        public string alobjid
        {
            get { return _alobjid; }
            set { setFieldIfDifferent (ref _alobjid, value, ColumnNames.ALOBJID); }
        }
        public string almimetype
        {
            get { return _almimetype; }
            set { setFieldIfDifferent (ref _almimetype, value, ColumnNames.ALMIMETYPE); }
        }
        public string ilmorigin
        {
            get { return _ilmorigin; }
            set { setFieldIfDifferent (ref _ilmorigin, value, ColumnNames.ILMORIGIN); }
        }
        public string alsid
        {
            get { return _alsid; }
            set { setFieldIfDifferent (ref _alsid, value, ColumnNames.ALSID); }
        }
        /// <summary>
        /// ilmstatus is the last entry in every column list and, like the other INTEGER columns,
        /// starts at 0.
        /// </summary>
        public long ilmstatus
        {
            get { return _ilmstatus; }
            set { setFieldIfDifferent (ref _ilmstatus, value, ColumnNames.ILMSTATUS); }
        }
                /// <summary>
        /// The table name for this DataObject.
        /// </summary>
        public static string TableName
        {
            // Lazily caches the type's own name, "sapilmretention", which is the same string
            // passed as the table name in initTableDef.
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof (sapilmretention).Name;
                }
                return _tableName; 
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Backing field for TableName; it stays null until TableName is first read.
        /// </summary>
        static string _tableName;

        /// <summary>
        /// Gets the TableDefinition for this row.
        /// </summary>
        /// <returns>The TableDefinition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, so every instance reports the same object.
            return _tableDef;
        }

        /// <summary>
        /// Initializes columns with the DataObjectMapper
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // Registers a lambda rather than mapping at once; the lambda captures this instance,
            // so when the mapper runs it, every ref points at this row's own fields.
            builder.SetMapAction(
                objectMapper =>
                    {
                        // Map calls follow the column order of Columns.All and initTableDef; the
                        // field types pair up as long with IntegerColumn, string with CharColumn
                        // and DateTime with DateTimeColumn.
                        objectMapper.MapColumn(ref _archivelinkdocnum, Columns.ARCHIVELINKDOCNUM);
                        objectMapper.MapColumn(ref _sapdocid, Columns.SAPDOCID);
                        objectMapper.MapColumn(ref _emptybinresource, Columns.EMPTYBINRESOURCE);
                        objectMapper.MapColumn(ref _startofretention, Columns.STARTOFRETENTION);
                        objectMapper.MapColumn(ref _ilmexpirationdate, Columns.ILMEXPIRATIONDATE);
                        objectMapper.MapColumn(ref _ilmdestructiondate, Columns.ILMDESTRUCTIONDATE);
                        objectMapper.MapColumn(ref _legalholdactive, Columns.LEGALHOLDACTIVE);
                        objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
                        objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
                        objectMapper.MapColumn(ref _altable, Columns.ALTABLE);
                        objectMapper.MapColumn(ref _alstoredate, Columns.ALSTOREDATE);
                        objectMapper.MapColumn(ref _alcrepid, Columns.ALCREPID);
                        objectMapper.MapColumn(ref _alobjtype, Columns.ALOBJTYPE);
                        objectMapper.MapColumn(ref _aldoctype, Columns.ALDOCTYPE);
                        objectMapper.MapColumn(ref _aldoclass, Columns.ALDOCLASS);
                        objectMapper.MapColumn(ref _alobjid, Columns.ALOBJID);
                        objectMapper.MapColumn(ref _almimetype, Columns.ALMIMETYPE);
                        objectMapper.MapColumn(ref _ilmorigin, Columns.ILMORIGIN);
                        objectMapper.MapColumn(ref _alsid, Columns.ALSID);
                        // Each of the twenty columns has exactly one map call; a column left out
                        // here would remain in the table definition while its field went unmapped.
                        objectMapper.MapColumn(ref _ilmstatus, Columns.ILMSTATUS);
                    }
            );
        } // InitializeColumns

        /// <summary>
        /// Sets the max num key data for the given data source into the cache.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName )
        {
        } // SetMaxNumKeyData
    
        /// <summary>
        /// Indicates whether this row uses non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Builds the table definition in three steps: one ColumnDefinition per column with its
        /// backing property name, key flag, identity flag and MaxNumKey, then the unique index over
        /// the key columns, then the TableDefinition tying them to this type. The static
        /// initializer of _tableDef calls it, and each call builds new objects.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Property holds the backing field's name, linking this column to _archivelinkdocnum;
            // IsPrimary true on this and the next two columns makes up the three-part key.
            ColumnDefinition archivelinkdocnum = new ColumnDefinition( "archivelinkdocnum", DataType.Integer );
            archivelinkdocnum.Property = "_archivelinkdocnum";
            archivelinkdocnum.IsPrimary = true;
            archivelinkdocnum.IsIdentity = false;
            // MaxNumKey is 0 for every column, in line with the empty SetMaxnumKey and
            // UseNonStandardKeyGeneration returning false.
            archivelinkdocnum.MaxNumKey = 0;
            // The third constructor argument is the CHAR size, matching SIZE:40 in the schema
            // comment; date and integer columns are created without a size.
            ColumnDefinition sapdocid = new ColumnDefinition( "sapdocid", DataType.Char, 40 );
            sapdocid.Property = "_sapdocid";
            sapdocid.IsPrimary = true;
            sapdocid.IsIdentity = false;
            sapdocid.MaxNumKey = 0;
            ColumnDefinition emptybinresource = new ColumnDefinition( "emptybinresource", DataType.Char, 128 );
            emptybinresource.Property = "_emptybinresource";
            emptybinresource.IsPrimary = true;
            emptybinresource.IsIdentity = false;
            emptybinresource.MaxNumKey = 0;
            // From here on every column has IsPrimary false; only the first three are key columns.
            ColumnDefinition startofretention = new ColumnDefinition( "startofretention", DataType.DateTime );
            startofretention.Property = "_startofretention";
            startofretention.IsPrimary = false;
            startofretention.IsIdentity = false;
            startofretention.MaxNumKey = 0;
            ColumnDefinition ilmexpirationdate = new ColumnDefinition( "ilmexpirationdate", DataType.DateTime );
            ilmexpirationdate.Property = "_ilmexpirationdate";
            ilmexpirationdate.IsPrimary = false;
            ilmexpirationdate.IsIdentity = false;
            ilmexpirationdate.MaxNumKey = 0;
            ColumnDefinition ilmdestructiondate = new ColumnDefinition( "ilmdestructiondate", DataType.DateTime );
            ilmdestructiondate.Property = "_ilmdestructiondate";
            ilmdestructiondate.IsPrimary = false;
            ilmdestructiondate.IsIdentity = false;
            ilmdestructiondate.MaxNumKey = 0;
            // legalholdactive and ilmstatus are declared Integer here, the type that pairs with
            // their long backing fields and IntegerColumn entries.
            ColumnDefinition legalholdactive = new ColumnDefinition( "legalholdactive", DataType.Integer );
            legalholdactive.Property = "_legalholdactive";
            legalholdactive.IsPrimary = false;
            legalholdactive.IsIdentity = false;
            legalholdactive.MaxNumKey = 0;
            ColumnDefinition datecreated = new ColumnDefinition( "datecreated", DataType.DateTime );
            datecreated.Property = "_datecreated";
            datecreated.IsPrimary = false;
            datecreated.IsIdentity = false;
            datecreated.MaxNumKey = 0;
            ColumnDefinition datemodified = new ColumnDefinition( "datemodified", DataType.DateTime );
            datemodified.Property = "_datemodified";
            datemodified.IsPrimary = false;
            datemodified.IsIdentity = false;
            datemodified.MaxNumKey = 0;
            ColumnDefinition altable = new ColumnDefinition( "altable", DataType.Char, 5 );
            altable.Property = "_altable";
            altable.IsPrimary = false;
            altable.IsIdentity = false;
            altable.MaxNumKey = 0;
            ColumnDefinition alstoredate = new ColumnDefinition( "alstoredate", DataType.DateTime );
            alstoredate.Property = "_alstoredate";
            alstoredate.IsPrimary = false;
            alstoredate.IsIdentity = false;
            alstoredate.MaxNumKey = 0;
            ColumnDefinition alcrepid = new ColumnDefinition( "alcrepid", DataType.Char, 40 );
            alcrepid.Property = "_alcrepid";
            alcrepid.IsPrimary = false;
            alcrepid.IsIdentity = false;
            alcrepid.MaxNumKey = 0;
            ColumnDefinition alobjtype = new ColumnDefinition( "alobjtype", DataType.Char, 10 );
            alobjtype.Property = "_alobjtype";
            alobjtype.IsPrimary = false;
            alobjtype.IsIdentity = false;
            alobjtype.MaxNumKey = 0;
            ColumnDefinition aldoctype = new ColumnDefinition( "aldoctype", DataType.Char, 10 );
            aldoctype.Property = "_aldoctype";
            aldoctype.IsPrimary = false;
            aldoctype.IsIdentity = false;
            aldoctype.MaxNumKey = 0;
            ColumnDefinition aldoclass = new ColumnDefinition( "aldoclass", DataType.Char, 20 );
            aldoclass.Property = "_aldoclass";
            aldoclass.IsPrimary = false;
            aldoclass.IsIdentity = false;
            aldoclass.MaxNumKey = 0;
            ColumnDefinition alobjid = new ColumnDefinition( "alobjid", DataType.Char, 40 );
            alobjid.Property = "_alobjid";
            alobjid.IsPrimary = false;
            alobjid.IsIdentity = false;
            alobjid.MaxNumKey = 0;
            ColumnDefinition almimetype = new ColumnDefinition( "almimetype", DataType.Char, 128 );
            almimetype.Property = "_almimetype";
            almimetype.IsPrimary = false;
            almimetype.IsIdentity = false;
            almimetype.MaxNumKey = 0;
            // ilmorigin is CHAR 74, a size no other column here shares.
            ColumnDefinition ilmorigin = new ColumnDefinition( "ilmorigin", DataType.Char, 74 );
            ilmorigin.Property = "_ilmorigin";
            ilmorigin.IsPrimary = false;
            ilmorigin.IsIdentity = false;
            ilmorigin.MaxNumKey = 0;
            ColumnDefinition alsid = new ColumnDefinition( "alsid", DataType.Char, 8 );
            alsid.Property = "_alsid";
            alsid.IsPrimary = false;
            alsid.IsIdentity = false;
            alsid.MaxNumKey = 0;
            ColumnDefinition ilmstatus = new ColumnDefinition( "ilmstatus", DataType.Integer );
            ilmstatus.Property = "_ilmstatus";
            ilmstatus.IsPrimary = false;
            ilmstatus.IsIdentity = false;
            ilmstatus.MaxNumKey = 0;
            // The index covers the same three columns as the primary key, in the same order, and
            // sits in DbSpace.UserData like the table. Example: rows (1001, "A", "R") and (1001,
            // "B", "R") can both exist, but a second (1001, "A", "R") breaks uniqueness.
            IndexDefinition sapilmretention1 = new IndexDefinition( "sapilmretention1", new ColumnDefinition[]{archivelinkdocnum,sapdocid,emptybinresource}, DbSpace.UserData );
            // IsUnique is set after construction rather than through the constructor, so this line
            // is what marks the index as unique.
            sapilmretention1.IsUnique = true;
            // The column array order sets the table column order and must match the Columns.All
            // list; "dranerel" is the data space named in the schema comment.
            return new TableDefinition( "sapilmretention", new ColumnDefinition[]{archivelinkdocnum,sapdocid,emptybinresource,startofretention,ilmexpirationdate,ilmdestructiondate,legalholdactive,datecreated,datemodified,altable,alstoredate,alcrepid,alobjtype,aldoctype,aldoclass,alobjid,almimetype,ilmorigin,alsid,ilmstatus}, new IndexDefinition[]{sapilmretention1}, DbSpace.UserData, typeof(sapilmretention), "dranerel" );
        } // function initTableDef

        #endregion Methods
	} // sapilmretention
} // namespace FenteLor
