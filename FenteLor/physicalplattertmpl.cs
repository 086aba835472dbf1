/*
 * Maps one row of the physicalplattertmpl table onto a serializable data object with twelve
 * columns: two integer key columns, four text columns and six other integer columns. A static
 * TableDefinition built once by initTableDef supplies the column types, lengths, key flags and the
 * single index. The Columns descriptors, GetTableDefinition and the map action in
 * InitializeColumns all read from that one definition. Property setters send every change, with
 * its column name, through the base class's setFieldIfDifferent. The map action binds the same
 * backing fields by reference, so the mapper reaches the stored values directly rather than
 * through the properties.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor{

    [Serializable]
    public sealed class physicalplattertmpl : DataObject {
        /// <summary>
        /// Typed column descriptors created against _tableDef. Reading any of them first forces the
        /// outer class's static fields to initialize, so initTableDef has already run and _tableDef
        /// is non-null when DatabaseColumn.Create receives it. All gathers the twelve descriptors
        /// in the same order as COLUMN_SET.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly CharColumn PHYSICALPLATTERNAME = DatabaseColumn.Create<CharColumn>("physicalplattername", _tableDef);
            public static readonly IntegerColumn PLATTERTYPE = DatabaseColumn.Create<IntegerColumn>("plattertype", _tableDef);
            public static readonly IntegerColumn BLOCKSIZE = DatabaseColumn.Create<IntegerColumn>("blocksize", _tableDef);
            public static readonly IntegerColumn MAXLOGICALPLATTER = DatabaseColumn.Create<IntegerColumn>("maxlogicalplatter", _tableDef);
            public static readonly IntegerColumn MINLOGICALPLATTER = DatabaseColumn.Create<IntegerColumn>("minlogicalplatter", _tableDef);
            public static readonly CharColumn FTPFILEPATH = DatabaseColumn.Create<CharColumn>("ftpfilepath", _tableDef);
            public static readonly CharColumn FTPUSERNAME = DatabaseColumn.Create<CharColumn>("ftpusername", _tableDef);
            public static readonly CharColumn FTPPASSWORD = DatabaseColumn.Create<CharColumn>("ftppassword", _tableDef);
            public static readonly IntegerColumn PLATTERTYPE2 = DatabaseColumn.Create<IntegerColumn>("plattertype2", _tableDef);
            public static readonly IntegerColumn STORAGESYSTEM = DatabaseColumn.Create<IntegerColumn>("storagesystem", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                PHYSICALPLATTERNUM, 
                DISKGROUPNUM, 
                PHYSICALPLATTERNAME, 
                PLATTERTYPE, 
                BLOCKSIZE, 
                MAXLOGICALPLATTER, 
                MINLOGICALPLATTER, 
                FTPFILEPATH, 
                FTPUSERNAME, 
                FTPPASSWORD, 
                PLATTERTYPE2, 
                STORAGESYSTEM);
        }

        /// <summary>
        /// Compile-time string literals equal to the names passed to the Columns descriptors and
        /// the ColumnDefinitions. They are not read from _tableDef, so renaming a column means
        /// editing this class, Columns, COLUMN_SET and the setter's name argument separately.
        /// </summary>
        public static class ColumnNames {
            public const string PHYSICALPLATTERNUM = "physicalplatternum";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string PHYSICALPLATTERNAME = "physicalplattername";
            public const string PLATTERTYPE = "plattertype";
            public const string BLOCKSIZE = "blocksize";
            public const string MAXLOGICALPLATTER = "maxlogicalplatter";
            public const string MINLOGICALPLATTER = "minlogicalplatter";
            public const string FTPFILEPATH = "ftpfilepath";
            public const string FTPUSERNAME = "ftpusername";
            public const string FTPPASSWORD = "ftppassword";
            public const string PLATTERTYPE2 = "plattertype2";
            public const string STORAGESYSTEM = "storagesystem";
        }

        /// <summary>
        /// Returns the shared static definition, so every instance reports the same table metadata
        /// and no per-instance copy is built.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// INTEGER columns are held as long. The setter passes the field by reference along with
        /// the literal column name, the same text used in COLUMN_SET and ColumnNames, instead of
        /// assigning the field directly.
        /// </summary>
        public long physicalplatternum {
            get {
                return _physicalplatternum;
            }
            set {
                setFieldIfDifferent<long>(ref _physicalplatternum, value, "physicalplatternum");
            }
        }
        public long diskgroupnum {
            get {
                return _diskgroupnum;
            }
            set {
                setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum");
            }
        }
        /// <summary>
        /// Starts at the shared default string rather than null. The column is CHAR 100 in the
        /// table definition, and this setter does no trimming or length check before handing the
        /// value on.
        /// </summary>
        public string physicalplattername {
            get {
                return _physicalplattername;
            }
            set {
                setFieldIfDifferent<string>(ref _physicalplattername, value, "physicalplattername");
            }
        }
        public long plattertype {
            get {
                return _plattertype;
            }
            set {
                setFieldIfDifferent<long>(ref _plattertype, value, "plattertype");
            }
        }
        public long blocksize {
            get {
                return _blocksize;
            }
            set {
                setFieldIfDifferent<long>(ref _blocksize, value, "blocksize");
            }
        }
        public long maxlogicalplatter {
            get {
                return _maxlogicalplatter;
            }
            set {
                setFieldIfDifferent<long>(ref _maxlogicalplatter, value, "maxlogicalplatter");
            }
        }
        public long minlogicalplatter {
            get {
                return _minlogicalplatter;
            }
            set {
                setFieldIfDifferent<long>(ref _minlogicalplatter, value, "minlogicalplatter");
            }
        }
        /// <summary>
        /// The three text settings from here on are CHAR columns of 255, 30 and 255 characters.
        /// Like the name, they start at the shared default string and are not length-checked in
        /// these setters.
        /// </summary>
        public string ftpfilepath {
            get {
                return _ftpfilepath;
            }
            set {
                setFieldIfDifferent<string>(ref _ftpfilepath, value, "ftpfilepath");
            }
        }
        public string ftpusername {
            get {
                return _ftpusername;
            }
            set {
                setFieldIfDifferent<string>(ref _ftpusername, value, "ftpusername");
            }
        }
        public string ftppassword {
            get {
                return _ftppassword;
            }
            set {
                setFieldIfDifferent<string>(ref _ftppassword, value, "ftppassword");
            }
        }
        public long plattertype2 {
            get {
                return _plattertype2;
            }
            set {
                setFieldIfDifferent<long>(ref _plattertype2, value, "plattertype2");
            }
        }
        public long storagesystem {
            get {
                return _storagesystem;
            }
            set {
                setFieldIfDifferent<long>(ref _storagesystem, value, "storagesystem");
            }
        }
        /// <summary>
        /// These backing fields are what InitializeColumns binds by reference. Numeric fields start
        /// at 0 and text fields at the shared default string, which is what a new, unloaded
        /// instance reports.
        /// </summary>
        long _physicalplatternum;
        long _diskgroupnum;
        string _physicalplattername = Default.ONBASE_DEFAULT_STRING;
        long _plattertype;
        long _blocksize;
        long _maxlogicalplatter;
        long _minlogicalplatter;
        string _ftpfilepath = Default.ONBASE_DEFAULT_STRING;
        string _ftpusername = Default.ONBASE_DEFAULT_STRING;
        string _ftppassword = Default.ONBASE_DEFAULT_STRING;
        long _plattertype2;
        long _storagesystem;

        /// <summary>
        /// Filled on first read from the CLR type name, giving "physicalplattertmpl", the same text
        /// as the table name literal in initTableDef. Renaming the class would change this value
        /// but not that literal.
        /// </summary>
        static string _tableName;
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(physicalplattertmpl).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Only registers a map action; the mapping happens when the builder invokes it. Each
        /// MapColumn call pairs a backing field, passed by reference, with its descriptor from
        /// Columns: long fields with IntegerColumn descriptors and string fields with CharColumn
        /// ones.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper =>{
                objectMapper.MapColumn(ref _physicalplatternum, Columns.PHYSICALPLATTERNUM);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _physicalplattername, Columns.PHYSICALPLATTERNAME);
                objectMapper.MapColumn(ref _plattertype, Columns.PLATTERTYPE);
                objectMapper.MapColumn(ref _blocksize, Columns.BLOCKSIZE);
                objectMapper.MapColumn(ref _maxlogicalplatter, Columns.MAXLOGICALPLATTER);
                objectMapper.MapColumn(ref _minlogicalplatter, Columns.MINLOGICALPLATTER);
                objectMapper.MapColumn(ref _ftpfilepath, Columns.FTPFILEPATH);
                objectMapper.MapColumn(ref _ftpusername, Columns.FTPUSERNAME);
                objectMapper.MapColumn(ref _ftppassword, Columns.FTPPASSWORD);
                objectMapper.MapColumn(ref _plattertype2, Columns.PLATTERTYPE2);
                objectMapper.MapColumn(ref _storagesystem, Columns.STORAGESYSTEM);
            });
        }
        /// <summary>
        /// Does nothing for this table. No ColumnDefinition here sets a MaxNumKey other than 0 or
        /// marks IsIdentity, which matches UseNonStandardKeyGeneration returning false.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Built once when the type initializes. Columns, GetTableDefinition and the mapper all
        /// depend on this single instance.
        /// </summary>
        [NonSerialized] static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each ColumnDefinition's Property names the private backing field, not the public
        /// property, so renaming a field means updating the string here too.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] COLUMN_SET = new ColumnDefinition[]{
                new ColumnDefinition("physicalplatternum", DataType.INTEGER){
                    // physicalplatternum and diskgroupnum are both marked primary, so a row is
                    // identified by the pair. For example, platter 3 can appear once under disk
                    // group 1 and again under disk group 2.
                    Property = "_physicalplatternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("diskgroupnum", DataType.INTEGER){
                    Property = "_diskgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("physicalplattername", DataType.CHAR, 100){
                    Property = "_physicalplattername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("plattertype", DataType.INTEGER){
                    Property = "_plattertype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("blocksize", DataType.INTEGER){
                    Property = "_blocksize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("maxlogicalplatter", DataType.INTEGER){
                    Property = "_maxlogicalplatter", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("minlogicalplatter", DataType.INTEGER){
                    Property = "_minlogicalplatter", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("ftpfilepath", DataType.CHAR, 255){
                    Property = "_ftpfilepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("ftpusername", DataType.CHAR, 30){
                    Property = "_ftpusername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("ftppassword", DataType.CHAR, 255){
                    Property = "_ftppassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("plattertype2", DataType.INTEGER){
                    Property = "_plattertype2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
                new ColumnDefinition("storagesystem", DataType.INTEGER){
                    Property = "_storagesystem", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
            };

            // The one index lists diskgroupnum first and physicalplatternum second, the reverse of
            // their column order, so it leads with the disk group. Both the index and the table
            // sit in DbSpace.SYS.
            IndexDefinition[] INDEX_SET = new IndexDefinition[]{
                new IndexDefinition("physicalplattertmpl1", new ColumnDefinition[]{COLUMN_SET[1], COLUMN_SET[0]}, DbSpace.SYS),
            };

            // Together, the table name literal, column set, index set, storage space and CLR type
            // form the definition that GetTableDefinition hands out. The final string argument is
            // passed through as given.
            return new TableDefinition(
                "physicalplattertmpl",
                COLUMN_SET,
                INDEX_SET,
                DbSpace.SYS,
                typeof(physicalplattertmpl),
                "dranerel");
        }
    }
}
