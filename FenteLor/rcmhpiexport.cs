/*
 * Defines a serializable row type for the rcmhpiexport table. Each row holds a host system number,
 * output and archive locations, a file name format, a name and an integer flags value. A static
 * TableDefinition from initTableDef backs the typed handles in Columns. Property setters route
 * writes through setFieldIfDifferent, InitializeColumns maps the backing fields by reference, and
 * SetMaxnumKey fills rcmhpiexportnum from the legacy key generator only while it is zero. The
 * table and its single index are placed in the CONFIGURATION space rather than DATA.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor {
    [Serializable()]
    public sealed  class rcmhpiexport : DataObject {
        
        /// <summary>
        /// Initialized during type initialization, and Columns reads it, so initTableDef must stay
        /// free of any reference to Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();  
        
        public static class Columns
        {
            
            public static readonly IntegerColumn RCMHPIEXPORTNUM = DatabaseColumn.Create<IntegerColumn>("rcmhpiexportnum", _tableDef);
            public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostsystemnum", _tableDef);
            public static readonly CharColumn OUTPUTLOCATION = DatabaseColumn.Create<CharColumn>("outputlocation", _tableDef);
            public static readonly CharColumn ARCHIVELOCATION = DatabaseColumn.Create<CharColumn>("archivelocation", _tableDef);
            public static readonly CharColumn FILENAMEFORMAT = DatabaseColumn.Create<CharColumn>("filenameformat", _tableDef);
            public static readonly CharColumn RCMHPIEXPORTNAME = DatabaseColumn.Create<CharColumn>("rcmhpiexportname", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Holds the seven handles in the same order as the definition array and the MapColumn
            /// calls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(RCMHPIEXPORTNUM, RCMHOSTSYSTEMNUM, OUTPUTLOCATION, ARCHIVELOCATION, FILENAMEFORMAT, RCMHPIEXPORTNAME, FLAGS);
        }

        /// <summary>
        /// Compile-time copies of the column names for places that need constants. They must match
        /// the literals in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMHPIEXPORTNUM = "rcmhpiexportnum";
            public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
            public const string OUTPUTLOCATION = "outputlocation";
            public const string ARCHIVELOCATION = "archivelocation";
            public const string FILENAMEFORMAT = "filenameformat";
            public const string RCMHPIEXPORTNAME = "rcmhpiexportname";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// The four text fields start from the library's default string, while the two long fields
        /// and flags start at 0.
        /// </summary>
        private string _outputlocation = Default.ONBASE_DEFAULT_STRING;
        private string _archivelocation = Default.ONBASE_DEFAULT_STRING;
        private string _filenameformat = Default.ONBASE_DEFAULT_STRING;
        private string _rcmhpiexportname = Default.ONBASE_DEFAULT_STRING;
        
        public rcmhpiexport ()
        {
        }


        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        /// <summary>
        /// Primary key field. A value of 0 marks a row that has no key yet, which is the condition
        /// SetMaxnumKey checks.
        /// </summary>
        private long _rcmhpiexportnum;

        public long rcmhpiexportnum
        {
            get{return this._rcmhpiexportnum;}
            set { setFieldIfDifferent(ref _rcmhpiexportnum, value, nameof(rcmhpiexportnum)); }
        }


        #region rcmhostsystemnum
        private long _rcmhostsystemnum;

        public long rcmhostsystemnum
        {
            get{return this._rcmhostsystemnum;}
            set { setFieldIfDifferent(ref _rcmhostsystemnum, value, nameof(rcmhostsystemnum)); }
        }

        #endregion



        #region outputlocation
        /// <summary>
        /// Char column of width 255, as are archivelocation, filenameformat and rcmhpiexportname.
        /// </summary>
        public string outputlocation
        {
            get{return this._outputlocation;}
            set { setFieldIfDifferent(ref _outputlocation, value, nameof(outputlocation)); }
        }

        #endregion



        #region archivelocation
        public string archivelocation
        {
            get{return this._archivelocation;}
            set { setFieldIfDifferent(ref _archivelocation, value, nameof(archivelocation)); }
        }

        #endregion



        #region filenameformat
        public string filenameformat
        {
            get{return this._filenameformat;}
            set { setFieldIfDifferent(ref _filenameformat, value, nameof(filenameformat)); }
        }

        #endregion



        #region rcmhpiexportname
        public string rcmhpiexportname
        {
            get{return this._rcmhpiexportname;}
            set { setFieldIfDifferent(ref _rcmhpiexportname, value, nameof(rcmhpiexportname)); }
        }

        #endregion



        #region flags
        private long _flags;

        public long flags
        {
            get{return this._flags;}
            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }

        #endregion


        private static string _tableName;

        /// <summary>
        /// Yields "rcmhpiexport" from the class name and caches it after the first read. It matches
        /// the literal given to TableDefinition only as long as the class keeps its name.
        /// </summary>
        public static new string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmhpiexport).Name;
                }
                return _tableName;
            }
        }



        
        /// <summary>
        /// Fields are passed by ref, so the mapper writes them directly and skips the setters. The
        /// order follows Columns.All and initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _rcmhpiexportnum, Columns.RCMHPIEXPORTNUM);
                    objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
                    objectMapper.MapColumn(ref _outputlocation, Columns.OUTPUTLOCATION);
                    objectMapper.MapColumn(ref _archivelocation, Columns.ARCHIVELOCATION);
                    objectMapper.MapColumn(ref _filenameformat, Columns.FILENAMEFORMAT);
                    objectMapper.MapColumn(ref _rcmhpiexportname, Columns.RCMHPIEXPORTNAME);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                }
            );
        }



        /// <summary>
        /// Leaves any nonzero key untouched, so repeated calls generate at most one key per object.
        /// The generated value is assigned through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.rcmhpiexportnum == 0)
            {
                this.rcmhpiexportnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementHPIExportNum);
            }
        }
        
        

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        

        /// <summary>
        /// Seven columns in all. The primary column alone has a nonzero MaxNumKey and is
        /// non-identity. Only the unique index rcmhpiexport1 on that key is defined, so
        /// rcmhostsystemnum has no index here, unlike in rcmhpi.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[7];
            columns[0] = new ColumnDefinition("rcmhpiexportnum", DataType.Int) { Property = "_rcmhpiexportnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1229};
            columns[1] = new ColumnDefinition("rcmhostsystemnum", DataType.Int) { Property = "_rcmhostsystemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[2] = new ColumnDefinition("outputlocation", DataType.Char, 255) { Property = "_outputlocation", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[3] = new ColumnDefinition("archivelocation", DataType.Char, 255) { Property = "_archivelocation", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[4] = new ColumnDefinition("filenameformat", DataType.Char, 255) { Property = "_filenameformat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[5] = new ColumnDefinition("rcmhpiexportname", DataType.Char, 255) { Property = "_rcmhpiexportname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            columns[6] = new ColumnDefinition("flags", DataType.Int) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("rcmhpiexport1", new ColumnDefinition[] { columns[0] }, DbSpace.CONFIGURATION) { IsUnique = true };
            return new TableDefinition("rcmhpiexport", columns, indexes, DbSpace.CONFIGURATION, typeof(rcmhpiexport), "dranerel");
        }

    }
}
