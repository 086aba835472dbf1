/*
 * Maps a row of the rcmsplit table onto an object. It has a generated key rcmsplitnum; integer
 * columns parsefilenum, rcmsefconfignum, recalculateamounts and balanceamounts; and three
 * 255-character text columns, unmatcheddir, parsedir and parsefile. rcmsefconfignum has the same
 * column name as rcmsefconfig's primary key. Values pass between row and object through the map
 * action set in InitializeColumns, while the schema lives in the static _tableDef built once by
 * initTableDef. SetMaxnumKey fills rcmsplitnum from KeyGenerator only while it is 0.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class rcmsplit : DataObject
    {
        #region Public Classes
        /// <summary>
        /// Each descriptor is created against _tableDef. Reading any of them first runs the outer
        /// type's static initialization, so initTableDef has finished before DatabaseColumn.Create
        /// receives the definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RCMSPLITNUM = DatabaseColumn.Create<IntegerColumn>(
                "rcmsplitnum",
                _tableDef);
            public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>(
                "parsefilenum",
                _tableDef);
            public static readonly CharColumn UNMATCHEDDIR = DatabaseColumn.Create<CharColumn>(
                "unmatcheddir",
                _tableDef);
            public static readonly IntegerColumn RCMSEFCONFIGNUM = DatabaseColumn.Create<IntegerColumn>(
                "rcmsefconfignum",
                _tableDef);
            public static readonly IntegerColumn RECALCULATEAMOUNTS = DatabaseColumn.Create<IntegerColumn>(
                "recalculateamounts",
                _tableDef);
            public static readonly IntegerColumn BALANCEAMOUNTS = DatabaseColumn.Create<IntegerColumn>(
                "balanceamounts",
                _tableDef);
            public static readonly CharColumn PARSEDIR = DatabaseColumn.Create<CharColumn>(
                "parsedir",
                _tableDef);
            public static readonly CharColumn PARSEFILE = DatabaseColumn.Create<CharColumn>(
                "parsefile",
                _tableDef);
            /// <summary>
            /// Lists the eight descriptors in the same order as the array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                RCMSPLITNUM,
                PARSEFILENUM,
                UNMATCHEDDIR,
                RCMSEFCONFIGNUM,
                RECALCULATEAMOUNTS,
                BALANCEAMOUNTS,
                PARSEDIR,
                PARSEFILE);
        }
        
        /// <summary>
        /// The same names as plain constants. Each literal is repeated in Columns, in the setters
        /// and in initTableDef, so a rename must change every copy.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMSPLITNUM = "rcmsplitnum";
            public const string PARSEFILENUM = "parsefilenum";
            public const string UNMATCHEDDIR = "unmatcheddir";
            public const string RCMSEFCONFIGNUM = "rcmsefconfignum";
            public const string RECALCULATEAMOUNTS = "recalculateamounts";
            public const string BALANCEAMOUNTS = "balanceamounts";
            public const string PARSEDIR = "parsedir";
            public const string PARSEFILE = "parsefile";
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Returns the one static definition shared by all instances.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Primary key. SetMaxnumKey reads 0 as not yet assigned.
        /// </summary>
        public long rcmsplitnum
        {
            get { return _rcmsplitnum; }
            set { setFieldIfDifferent(ref _rcmsplitnum, value, "rcmsplitnum"); }
        }

        public long parsefilenum
        {
            get { return _parsefilenum; }
            set { setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum"); }
        }

        public string unmatcheddir
        {
            get { return _unmatcheddir; }
            set { setFieldIfDifferent(ref _unmatcheddir, value, "unmatcheddir"); }
        }

        /// <summary>
        /// Stored under the column name rcmsefconfignum, which is the primary key in rcmsefconfig.
        /// No lookup of that row happens in this class.
        /// </summary>
        public long rcmsefconfignum
        {
            get { return _rcmsefconfignum; }
            set { setFieldIfDifferent(ref _rcmsefconfignum, value, "rcmsefconfignum"); }
        }

        /// <summary>
        /// recalculateamounts and balanceamounts are Integer columns held as long and, like every
        /// numeric field here, default to 0.
        /// </summary>
        public long recalculateamounts
        {
            get { return _recalculateamounts; }
            set { setFieldIfDifferent(ref _recalculateamounts, value, "recalculateamounts"); }
        }

        public long balanceamounts
        {
            get { return _balanceamounts; }
            set { setFieldIfDifferent(ref _balanceamounts, value, "balanceamounts"); }
        }

        /// <summary>
        /// parsedir, parsefile and unmatcheddir are each Char(255) in initTableDef and start as the
        /// shared default string.
        /// </summary>
        public string parsedir
        {
            get { return _parsedir; }
            set { setFieldIfDifferent(ref _parsedir, value, "parsedir"); }
        }

        public string parsefile
        {
            get { return _parsefile; }
            set { setFieldIfDifferent(ref _parsefile, value, "parsefile"); }
        }

        /// <summary>
        /// Lazily yields the class name, rcmsplit, the same text passed to TableDefinition.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmsplit).Name;
                }
                return _tableName; 
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Each field is passed by ref with its descriptor, so the mapper works on the field itself
        /// rather than a copy. A new column needs a line here plus a field, a property, a
        /// descriptor, a name constant and a ColumnDefinition.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmsplitnum, Columns.RCMSPLITNUM);
                objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
                objectMapper.MapColumn(ref _unmatcheddir, Columns.UNMATCHEDDIR);
                objectMapper.MapColumn(ref _rcmsefconfignum, Columns.RCMSEFCONFIGNUM);
                objectMapper.MapColumn(ref _recalculateamounts, Columns.RECALCULATEAMOUNTS);
                objectMapper.MapColumn(ref _balanceamounts, Columns.BALANCEAMOUNTS);
                objectMapper.MapColumn(ref _parsedir, Columns.PARSEDIR);
                objectMapper.MapColumn(ref _parsefile, Columns.PARSEFILE);
            });
        }

        /// <summary>
        /// Replaces only an unassigned key (0), using KeyGenerator with the data source name and
        /// the RevenueCycleManagementSplitNum entry. Calling it again once a key exists changes
        /// nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

            if (this.rcmsplitnum == 0)
            {
                this.rcmsplitnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementSplitNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region Member Variables
        private long _rcmsplitnum;
        private long _parsefilenum;
        private string _unmatcheddir = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _rcmsefconfignum;
        private long _recalculateamounts;
        private long _balanceamounts;
        private string _parsedir = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _parsefile = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public rcmsplit() : base()
        {
        }

        /// <summary>
        /// Set during type initialization. Static initializers run in textual order, so it is ready
        /// before _tableName's initializer and before any instance exists.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;
        #endregion

        #region Table Definition

        /// <summary>
        /// Eight ColumnDefinitions whose Property strings give the private field names above,
        /// followed by one unique index on the key.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Inside this method the local array hides the nested Columns class.
            ColumnDefinition[] Columns = new ColumnDefinition[8];
            Columns[0] = new ColumnDefinition("rcmsplitnum", DataType.Integer);
            Columns[0].Property = "_rcmsplitnum";
            Columns[0].IsPrimary = true;
            Columns[0].IsIdentity = false;
            // Only the key column has IsPrimary true and a nonzero MaxNumKey. Every other column
            // repeats false, false and 0.
            Columns[0].MaxNumKey = 1192;
            Columns[1] = new ColumnDefinition("parsefilenum", DataType.Integer);
            Columns[1].Property = "_parsefilenum";
            Columns[1].IsPrimary = false;
            Columns[1].IsIdentity = false;
            Columns[1].MaxNumKey = 0;
            // Text columns here are all 255 characters: unmatcheddir, parsedir (Columns[6]) and
            // parsefile (Columns[7]).
            Columns[2] = new ColumnDefinition("unmatcheddir", DataType.Char, (long)255);
            Columns[2].Property = "_unmatcheddir";
            Columns[2].IsPrimary = false;
            Columns[2].IsIdentity = false;
            Columns[2].MaxNumKey = 0;
            Columns[3] = new ColumnDefinition("rcmsefconfignum", DataType.Integer);
            Columns[3].Property = "_rcmsefconfignum";
            Columns[3].IsPrimary = false;
            Columns[3].IsIdentity = false;
            Columns[3].MaxNumKey = 0;
            Columns[4] = new ColumnDefinition("recalculateamounts", DataType.Integer);
            Columns[4].Property = "_recalculateamounts";
            Columns[4].IsPrimary = false;
            Columns[4].IsIdentity = false;
            Columns[4].MaxNumKey = 0;
            Columns[5] = new ColumnDefinition("balanceamounts", DataType.Integer);
            Columns[5].Property = "_balanceamounts";
            Columns[5].IsPrimary = false;
            Columns[5].IsIdentity = false;
            Columns[5].MaxNumKey = 0;
            Columns[6] = new ColumnDefinition("parsedir", DataType.Char, (long)255);
            Columns[6].Property = "_parsedir";
            Columns[6].IsPrimary = false;
            Columns[6].IsIdentity = false;
            Columns[6].MaxNumKey = 0;
            Columns[7] = new ColumnDefinition("parsefile", DataType.Char, (long)255);
            Columns[7].Property = "_parsefile";
            Columns[7].IsPrimary = false;
            Columns[7].IsIdentity = false;
            Columns[7].MaxNumKey = 0;

            IndexDefinition[] Indexes = new IndexDefinition[1];
            // rcmsplit1 is the only index and is unique on rcmsplitnum. No index covers
            // parsefilenum or rcmsefconfignum.
            Indexes[0] = new IndexDefinition("rcmsplit1", new ColumnDefinition[] { Columns[0] }, DbSpace.Default);
            Indexes[0].IsUnique = true;

            // The final string argument matches the one used by the other table definitions.
            return new TableDefinition("rcmsplit",Columns, Indexes,DbSpace.Default, typeof(rcmsplit),"dranerel");
        }
        #endregion
    }
}
