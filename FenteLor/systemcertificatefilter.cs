/*
 * Describes the systemcertificatefilter table to the Meldanix data layer and holds one row of it
 * in typed fields. The static initTableDef builds the schema once for the type. The nested Columns
 * class turns that schema into typed column handles, and InitializeColumns ties those handles to
 * this instance's backing fields. SetMaxnumKey fills the primary key from KeyGenerator only while
 * it is still 0, so an instance whose key is already set keeps it.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    /// <summary>
    /// Maps one row of the systemcertificatefilter table owned by dranerel; each property setter records
    /// a change only when the new value differs from the current one.
    /// </summary>
    [Serializable]
    public sealed class systemcertificatefilter:
        Meldanix.Data.DataObject 
    {
        #region static metadata
        /// <summary>
        /// Built once when the type is first initialized and shared by every instance. Columns
        /// reads this field, so initTableDef must not touch Columns: Columns would see null while
        /// this assignment is still in progress. Static fields are never part of a serialized row,
        /// so each process builds its own definition.
        /// </summary>
        [NonSerialized] // metadata to make it much easier to interact with this table
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each handle is created by column name against _tableDef. The first use of any member
        /// here forces the outer type's static setup, so _tableDef is ready before these run.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn SYSCERTFILTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("syscertfilternum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn INSTITUTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("institution", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CERTIFICATEFILTERTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("certificatefiltertype", _tableDef);
            public static readonly Meldanix.Data.CharColumn CERTIFICATEFILTER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("certificatefilter", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All lists the five handles in the same order as the column array in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(SYSCERTFILTERNUM, INSTITUTION, CERTIFICATEFILTERTYPE, CERTIFICATEFILTER, FLAGS);
        }

        /// <summary>
        /// These are compile-time constants, so their text is copied into callers at build time.
        /// Renaming a column means rebuilding those callers, and each value must stay equal to the
        /// name given in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string SYSCERTFILTERNUM = "syscertfilternum";
            public const string INSTITUTION = "institution";
            public const string CERTIFICATEFILTERTYPE = "certificatefiltertype";
            public const string CERTIFICATEFILTER = "certificatefilter";
            public const string FLAGS = "flags";
        }
        #endregion static metadata

        #region instance metadata
        /// <summary>
        /// Every instance returns the one shared definition, so schema data is not duplicated per
        /// row.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion instance metadata

        #region constructor
        public systemcertificatefilter():base()
        {
        }
        #endregion constructor

        #region columns
        /// <summary>
        /// Numeric fields start at 0, and SetMaxnumKey treats 0 in _syscertfilternum as no key
        /// assigned yet.
        /// </summary>
        private long _syscertfilternum;
        private long _institution;
        private long _certificatefiltertype;
        private string _certificatefilter = Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        public long syscertfilternum
        {
            get
            {
                return _syscertfilternum;
            }
            set
            {
                // The third argument is the column name as plain text and matches
                // ColumnNames.SYSCERTFILTERNUM. A typo here would not be caught at compile time.
                setFieldIfDifferent(ref _syscertfilternum, value, "syscertfilternum");
            }
        }
        public long institution
        {
            get
            {
                return _institution;
            }
            set
            {
                setFieldIfDifferent(ref _institution, value, "institution");
            }
        }
        public long certificatefiltertype
        {
            get
            {
                return _certificatefiltertype;
            }
            set
            {
                setFieldIfDifferent(ref _certificatefiltertype, value, "certificatefiltertype");
            }
        }
        public string certificatefilter
        {
            get
            {
                return _certificatefilter;
            }
            set
            {
                setFieldIfDifferent(ref _certificatefilter, value, "certificatefilter");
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
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        #endregion columns

        #region static members
        private static string _tableName;
        public static string TableName
        {
            get {
                // Filled on first read from the class's own type name, which equals the table name
                // passed to TableDefinition only while the two stay the same. Concurrent first
                // reads may each compute it, but they store the same string.
                if (_tableName == null) {
                     _tableName = typeof(systemcertificatefilter).Name; // assumes object name remains 
                }
                return _tableName;
            }
        }
        #endregion static members
        #region instance methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda is handed to the builder rather than run now. It captures this instance
            // and passes each backing field by ref, so whatever runs it reads or writes the fields
            // directly, without going through the property setters.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper)=> {
            objectMapper.MapColumn(ref this._syscertfilternum, Columns.SYSCERTFILTERNUM);
            objectMapper.MapColumn(ref this._institution, Columns.INSTITUTION);
            objectMapper.MapColumn(ref this._certificatefiltertype, Columns.CERTIFICATEFILTERTYPE);
            objectMapper.MapColumn(ref this._certificatefilter, Columns.CERTIFICATEFILTER);
            objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
           });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. For example, an instance holding 17 keeps 17, while one
            // holding 0 gets a new legacy key for dataSourceName. The assignment goes through the
            // property setter, not the field.
            if (this.syscertfilternum == 0)
            {
                this.syscertfilternum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SysCertFilterNum);
            }
        }
        public override bool UseNonStandardKeyGeneration
        {
            get {
                return false;
            }
        }
        #endregion instance methods

        #region table definition
        internal static TableDefinition initTableDef()
        {
           // Array positions matter: the index below picks columns[0] by position, so reordering
           // this array changes which column is indexed.
           ColumnDefinition[] columns = new ColumnDefinition[5];
            columns[0] = new ColumnDefinition(/*columnName:*/"syscertfilternum", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            // Property names the private backing field, not the public property.
            columns[0].Property = "_syscertfilternum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the key column carries a nonzero MaxNumKey; the other four use 0.
            columns[0].MaxNumKey = 844;
            columns[1] = new ColumnDefinition(/*columnName:*/"institution", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[1].Property = "_institution";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(/*columnName:*/"certificatefiltertype", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[2].Property = "_certificatefiltertype";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // The 255 limit is in bytes, so text with multi-byte characters may fit fewer than 255
            // characters.
            columns[3] = new ColumnDefinition(/*columnName:*/"certificatefilter", /*dataType:*/(Meldanix.Data.DataType)DataType.VarChar,/*sizeInBytes:*/255);
            columns[3].Property = "_certificatefilter";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition(/*columnName:*/"flags", /*dataType:*/(Meldanix.Data.DataType)DataType.Integer);
            columns[4].Property = "_flags";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The only index covers the key column alone, and the next line marks it unique, so
            // the schema requires each syscertfilternum to be distinct.
            indexes[0] = new IndexDefinition(/*name:*/"systemcertificatefilter1", /*indexColumns*/new ColumnDefinition[]{columns[0]},/*dbspace:*/(DbSpace)DbSpace.DataPrimary);
            indexes[0].IsUnique = true;
            return new TableDefinition(/*tableName*/"systemcertificatefilter",/*columns*/ columns, /*indexes*/ indexes,/*dbspace*/(DbSpace)DbSpace.DataPrimary, /*dataObjectType*/typeof(systemcertificatefilter),/*owner*/"dranerel");
        }
        #endregion table definition
    }
}
