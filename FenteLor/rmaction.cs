/*
 * Maps rows of the rmaction table to a serializable object with ten fields: six integers and four
 * strings. A static TableDefinition built by initTableDef gives each column a type and length,
 * makes actionid the primary column with a unique index, and places both the table and the index
 * in DbSpace.Tables. Columns creates typed handles (Integer, Char or Varchar) from that
 * definition, and InitializeColumns binds each field to its handle by reference. Property setters
 * pass changes to the DataObject base. Column names and order are repeated across these members
 * and must be kept in step.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Only the ten backing fields are instance state; the definition in _tableDef is shared by
    /// every instance.
    /// </summary>
    [Serializable]
    public sealed class rmaction : DataObject
    {
        /// <summary>
        /// Backs the only column marked IsPrimary, which also carries the unique index rmaction1.
        /// </summary>
        private long _actionid;
        /// <summary>
        /// All four string fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null,
        /// so a new instance holds that configured value until it is assigned or mapped.
        /// </summary>
        private string _rmactionname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _actiontype;
        /// <summary>
        /// Kept as a long in an Integer column rather than as a bool.
        /// </summary>
        private long _bsharable;
        /// <summary>
        /// Its Char column is declared with length 250 in initTableDef.
        /// </summary>
        private string _cmdtext = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rmdescription = Common.Default.ONBASE_DEFAULT_STRING;
        private long _largeimagenum;
        private long _smallimagenum;
        private string _uieffect = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        /// <summary>
        /// Cache for TableName, left null until that getter is first read.
        /// </summary>
        private static string _tableName = null;

        /// <summary>
        /// Returns the shared static definition, the same object for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Only calls the base constructor; field initializers supply the starting values.
        /// </summary>
        public rmaction() : base(){}

        /// <summary>
        /// Every setter here passes the backing field by reference, the new value and the column
        /// name to setFieldIfDifferent; the name must match the ColumnNames constant.
        /// </summary>
        public long actionid
        {
            get { return _actionid; }
            set { setFieldIfDifferent(ref _actionid,value,"actionid"); }
        }

        /// <summary>
        /// String properties use the same setter call as the long ones. The declared Char length of
        /// 100 is not checked in this class.
        /// </summary>
        public string rmactionname
        {
            get { return _rmactionname; }
            set { setFieldIfDifferent(ref _rmactionname,value,"rmactionname"); }
        }

        public long actiontype
        {
            get { return _actiontype; }
            set { setFieldIfDifferent(ref _actiontype,value,"actiontype"); }
        }

        public long bsharable
        {
            get { return _bsharable; }
            set { setFieldIfDifferent(ref _bsharable,value,"bsharable"); }
        }

        public string cmdtext
        {
            get { return _cmdtext; }
            set { setFieldIfDifferent(ref _cmdtext,value,"cmdtext"); }
        }

        /// <summary>
        /// The only Varchar column, with length 1024; the other three string columns are Char.
        /// </summary>
        public string rmdescription
        {
            get { return _rmdescription; }
            set { setFieldIfDifferent(ref _rmdescription,value,"rmdescription"); }
        }

        public long largeimagenum
        {
            get { return _largeimagenum; }
            set { setFieldIfDifferent(ref _largeimagenum,value,"largeimagenum"); }
        }

        public long smallimagenum
        {
            get { return _smallimagenum; }
            set { setFieldIfDifferent(ref _smallimagenum,value,"smallimagenum"); }
        }

        public string uieffect
        {
            get { return _uieffect; }
            set { setFieldIfDifferent(ref _uieffect,value,"uieffect"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags,value,"flags"); }
        }


        /// <summary>
        /// Caches "rmaction", the class name, which equals the table name given to TableDefinition.
        /// A class rename would change only this value.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rmaction).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The registered lambda captures this instance and hands each backing field to MapColumn
        /// by ref, so the mapper can read or write it directly without going through the setters.
        /// The order matches Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(new System.Action<IDataObjectMapper>((DataObjectMapper) => 
                {
                    DataObjectMapper.MapColumn(ref _actionid, Columns.ACTIONID);
                    DataObjectMapper.MapColumn(ref _rmactionname, Columns.RMACTIONNAME);
                    DataObjectMapper.MapColumn(ref _actiontype, Columns.ACTIONTYPE);
                    DataObjectMapper.MapColumn(ref _bsharable, Columns.BSHARABLE);
                    DataObjectMapper.MapColumn(ref _cmdtext, Columns.CMDTEXT);
                    DataObjectMapper.MapColumn(ref _rmdescription, Columns.RMDESCRIPTION);
                    DataObjectMapper.MapColumn(ref _largeimagenum, Columns.LARGEIMAGENUM);
                    DataObjectMapper.MapColumn(ref _smallimagenum, Columns.SMALLIMAGENUM);
                    DataObjectMapper.MapColumn(ref _uieffect, Columns.UIEFFECT);
                    DataObjectMapper.MapColumn(ref _flags, Columns.FLAGS);
                }
            ));
        }

        /// <summary>
        /// The handle type follows the DataType in initTableDef: IntegerColumn for Integer,
        /// CharColumn for Char, VarcharColumn for Varchar. Reading _tableDef from here runs the
        /// outer type's static initializer first.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ACTIONID = DatabaseColumn.Create<IntegerColumn>("actionid", _tableDef);
            public static readonly CharColumn RMACTIONNAME = DatabaseColumn.Create<CharColumn>("rmactionname", _tableDef);
            public static readonly IntegerColumn ACTIONTYPE = DatabaseColumn.Create<IntegerColumn>("actiontype", _tableDef);
            public static readonly IntegerColumn BSHARABLE = DatabaseColumn.Create<IntegerColumn>("bsharable", _tableDef);
            public static readonly CharColumn CMDTEXT = DatabaseColumn.Create<CharColumn>("cmdtext", _tableDef);
            public static readonly VarcharColumn RMDESCRIPTION = DatabaseColumn.Create<VarcharColumn>("rmdescription", _tableDef);
            public static readonly IntegerColumn LARGEIMAGENUM = DatabaseColumn.Create<IntegerColumn>("largeimagenum", _tableDef);
            public static readonly IntegerColumn SMALLIMAGENUM = DatabaseColumn.Create<IntegerColumn>("smallimagenum", _tableDef);
            public static readonly CharColumn UIEFFECT = DatabaseColumn.Create<CharColumn>("uieffect", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Contains all ten handles in definition order; a new column must be added here too.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ACTIONID, RMACTIONNAME, ACTIONTYPE, BSHARABLE, CMDTEXT, RMDESCRIPTION, LARGEIMAGENUM, SMALLIMAGENUM, UIEFFECT, FLAGS });
        }

        /// <summary>
        /// Literal copies of the names used in Columns, the setters and initTableDef; a rename has
        /// to touch each one.
        /// </summary>
        public static class ColumnNames
        {
            public const string ACTIONID = "actionid";
            public const string RMACTIONNAME = "rmactionname";
            public const string ACTIONTYPE = "actiontype";
            public const string BSHARABLE = "bsharable";
            public const string CMDTEXT = "cmdtext";
            public const string RMDESCRIPTION = "rmdescription";
            public const string LARGEIMAGENUM = "largeimagenum";
            public const string SMALLIMAGENUM = "smallimagenum";
            public const string UIEFFECT = "uieffect";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// An empty override: calling it does nothing for this type, whatever the data source name.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Returns true with no condition. Each column also declares MaxNumKey 0, including the
        /// primary actionid.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get {
                return true;
            }
        }

        /// <summary>
        /// Assigned once when the type initializes, after _tableName, which is declared earlier.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds each ColumnDefinition from its name and DataType, adding a length for the string
        /// columns. Property names the private field that backs the column. It then builds the
        /// unique index and returns a new TableDefinition; only the first result is kept, in
        /// _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The only column with IsPrimary set, and the key column of the unique index below.
            ColumnDefinition _actionidColumn = new ColumnDefinition("actionid", DataType.Integer);
            _actionidColumn.Property = "_actionid";
            _actionidColumn.IsPrimary = true;
            _actionidColumn.IsIdentity = false;
            _actionidColumn.MaxNumKey = 0;
            // Char with length 100. The rmactionname field must keep the name in the
            // "_rmactionname" Property string.
            ColumnDefinition _rmactionnameColumn = new ColumnDefinition("rmactionname", DataType.Char, 100);
            _rmactionnameColumn.Property = "_rmactionname";
            _rmactionnameColumn.IsPrimary = false;
            _rmactionnameColumn.IsIdentity = false;
            _rmactionnameColumn.MaxNumKey = 0;
            ColumnDefinition _actiontypeColumn = new ColumnDefinition("actiontype", DataType.Integer);
            _actiontypeColumn.Property = "_actiontype";
            _actiontypeColumn.IsPrimary = false;
            _actiontypeColumn.IsIdentity = false;
            _actiontypeColumn.MaxNumKey = 0;
            ColumnDefinition _bsharableColumn = new ColumnDefinition("bsharable", DataType.Integer);
            _bsharableColumn.Property = "_bsharable";
            _bsharableColumn.IsPrimary = false;
            _bsharableColumn.IsIdentity = false;
            _bsharableColumn.MaxNumKey = 0;
            // Char with length 250, the same length as uieffect.
            ColumnDefinition _cmdtextColumn = new ColumnDefinition("cmdtext", DataType.Char, 250);
            _cmdtextColumn.Property = "_cmdtext";
            _cmdtextColumn.IsPrimary = false;
            _cmdtextColumn.IsIdentity = false;
            _cmdtextColumn.MaxNumKey = 0;
            // Varchar with length 1024, matching the VarcharColumn handle for RMDESCRIPTION.
            ColumnDefinition _rmdescriptionColumn = new ColumnDefinition("rmdescription", DataType.Varchar, 1024);
            _rmdescriptionColumn.Property = "_rmdescription";
            _rmdescriptionColumn.IsPrimary = false;
            _rmdescriptionColumn.IsIdentity = false;
            _rmdescriptionColumn.MaxNumKey = 0;
            ColumnDefinition _largeimagenumColumn = new ColumnDefinition("largeimagenum", DataType.Integer);
            _largeimagenumColumn.Property = "_largeimagenum";
            _largeimagenumColumn.IsPrimary = false;
            _largeimagenumColumn.IsIdentity = false;
            _largeimagenumColumn.MaxNumKey = 0;
            ColumnDefinition _smallimagenumColumn = new ColumnDefinition("smallimagenum", DataType.Integer);
            _smallimagenumColumn.Property = "_smallimagenum";
            _smallimagenumColumn.IsPrimary = false;
            _smallimagenumColumn.IsIdentity = false;
            _smallimagenumColumn.MaxNumKey = 0;
            ColumnDefinition _uieffectColumn = new ColumnDefinition("uieffect", DataType.Char, 250);
            _uieffectColumn.Property = "_uieffect";
            _uieffectColumn.IsPrimary = false;
            _uieffectColumn.IsIdentity = false;
            _uieffectColumn.MaxNumKey = 0;
            ColumnDefinition _flagsColumn = new ColumnDefinition("flags", DataType.Integer);
            _flagsColumn.Property = "_flags";
            _flagsColumn.IsPrimary = false;
            _flagsColumn.IsIdentity = false;
            _flagsColumn.MaxNumKey = 0;
            // One index on actionid alone, placed in DbSpace.Tables like the table itself rather
            // than in DbSpace.Index.
            IndexDefinition[] _indices = new IndexDefinition[] {
                new IndexDefinition("rmaction1", new ColumnDefinition[] {
                    _actionidColumn}, DbSpace.Tables)
                    {
                        // Makes rmaction1 unique, so no two rows may share an actionid value.
                        IsUnique = true}
                };  
            // Stored in DbSpace.Tables under the owner "dranerel". The column order matches
            // Columns.All.
            return new TableDefinition("rmaction", new ColumnDefinition[] {
                    _actionidColumn,
                    _rmactionnameColumn,
                    _actiontypeColumn,
                    _bsharableColumn,
                    _cmdtextColumn,
                    _rmdescriptionColumn,
                    _largeimagenumColumn,
                    _smallimagenumColumn,
                    _uieffectColumn,
                    _flagsColumn}, _indices, DbSpace.Tables, typeof(rmaction), "dranerel")
            {
            };
        }

    }

}
