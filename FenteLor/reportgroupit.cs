/*
 * Maps a row of reportgroupit, which ties a report group to an item type and stores, for that
 * pair, a print format, a statement number, a copy count, flags and a sequence number. The key is
 * the pair itemtypenum and reportgroupnum, and SetMaxnumKey is empty, so neither key is generated.
 * Setters pass fields to setFieldIfDifferent, and InitializeColumns binds them by ref to the
 * Columns descriptors. Those descriptors depend on the static table definition that initTableDef
 * builds when the type is first used.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    ///     ITEMTYPENUM - ITEMTYPE NUMBER OF REPORT. Also see ITEMTYPENUM in RepItem table.
    ///     REPORTGROUPNUM - FOREIGN KEY, THE REPORT ID.
    ///     PRINTFORMATNUM - REFERENCES THE 'HOW TO' IS DEFINED.
    ///     STATEMENTNUM - REFERENCES THE 'WHAT TO' IS DEFINED.
    ///     NUMBERCOPIES - NUMBER OF COPIES TO PRINT.
    ///     REPORTITFLAGS - DEFINES THE SORT YES/NO/SECONDARY INDEX.
    ///     SEQNUM - THE SORT ORDER FOR MULTI ITEM REPORTS.
    /// </summary>
    [Serializable]
    public sealed class reportgroupit : DataObject
    {
        #region Instance Fields

        /// <summary>
        /// This is the first half of the composite key. Together with _reportgroupnum it identifies
        /// one row, so two objects holding the same pair stand for the same row.
        /// </summary>
        private Int64 _itemtypenum;
        private Int64 _reportgroupnum;
        private Int64 _printformatnum;
        private Int64 _statementnum;
        /// <summary>
        /// A plain Int64 with no range check, so 0 or negative counts are stored exactly as given.
        /// </summary>
        private Int64 _numbercopies;
        private Int64 _reportitflags;
        /// <summary>
        /// Not part of the key, so changing it does not alter which row the object stands for.
        /// </summary>
        private Int64 _seqnum;
        #endregion

        #region Virtual Methods

        /// <summary>
        /// Every instance returns the same static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        
        /// <summary>
        /// </summary>
        public Int64 itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                // As with each property here, the write goes through setFieldIfDifferent with the
                // column name, never straight into the field.
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }
        
        /// <summary>
        /// </summary>
        public Int64 reportgroupnum
        {
            get
            {
                return _reportgroupnum;
            }
            set
            {
                setFieldIfDifferent(ref _reportgroupnum, value, "reportgroupnum");
            }
        }
        
        /// <summary>
        /// </summary>
        public Int64 printformatnum
        {
            get
            {
                return _printformatnum;
            }
            set
            {
                setFieldIfDifferent(ref _printformatnum, value, "printformatnum");
            }
        }
        
        /// <summary>
        /// </summary>
        public Int64 statementnum
        {
            get
            {
                return _statementnum;
            }
            set
            {
                setFieldIfDifferent(ref _statementnum, value, "statementnum");
            }
        }
        
        /// <summary>
        /// </summary>
        public Int64 numbercopies
        {
            get
            {
                return _numbercopies;
            }
            set
            {
                setFieldIfDifferent(ref _numbercopies, value, "numbercopies");
            }
        }
        
        /// <summary>
        /// </summary>
        public Int64 reportitflags
        {
            get
            {
                return _reportitflags;
            }
            set
            {
                setFieldIfDifferent(ref _reportitflags, value, "reportitflags");
            }
        }
        
        /// <summary>
        /// </summary>
        public Int64 seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }
        

        #endregion

        #region Static Methods, Properties, & Fields

        /// <summary>
        /// Built by initTableDef during type initialization and shared by GetTableDefinition and
        /// all Columns descriptors.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;
        /// <summary>
        /// Caches typeof(reportgroupit).Name on first read, giving "reportgroupit", the same text
        /// used as the table name.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(reportgroupit).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Each descriptor is looked up by name in _tableDef, so these strings must agree with
        /// initTableDef. The same names are repeated as constants in ColumnNames.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn REPORTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("reportgroupnum", _tableDef);
            public static readonly IntegerColumn PRINTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("printformatnum", _tableDef);
            public static readonly IntegerColumn STATEMENTNUM = DatabaseColumn.Create<IntegerColumn>("statementnum", _tableDef);
            public static readonly IntegerColumn NUMBERCOPIES = DatabaseColumn.Create<IntegerColumn>("numbercopies", _tableDef);
            public static readonly IntegerColumn REPORTITFLAGS = DatabaseColumn.Create<IntegerColumn>("reportitflags", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(ITEMTYPENUM, REPORTGROUPNUM, PRINTFORMATNUM, STATEMENTNUM, NUMBERCOPIES, REPORTITFLAGS, SEQNUM);
        }

        public static class ColumnNames
        {
            public const string ITEMTYPENUM = "itemtypenum";
            public const string REPORTGROUPNUM = "reportgroupnum";
            public const string PRINTFORMATNUM = "printformatnum";
            public const string STATEMENTNUM = "statementnum";
            public const string NUMBERCOPIES = "numbercopies";
            public const string REPORTITFLAGS = "reportitflags";
            public const string SEQNUM = "seqnum";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the seven fields by ref in columnDefs order, so the mapper can fill or read
            // them without triggering the setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _reportgroupnum, Columns.REPORTGROUPNUM);
                objectMapper.MapColumn(ref _printformatnum, Columns.PRINTFORMATNUM);
                objectMapper.MapColumn(ref _statementnum, Columns.STATEMENTNUM);
                objectMapper.MapColumn(ref _numbercopies, Columns.NUMBERCOPIES);
                objectMapper.MapColumn(ref _reportitflags, Columns.REPORTITFLAGS);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);

            });
        }

        

        /// <summary>
        /// Empty because neither key column has a nonzero MaxNumKey. Both itemtypenum and
        /// reportgroupnum are 0 unless set before use.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // The first two definitions form the primary key, and the index below refers to the
            // second one by its array position.
            ColumnDefinition[] columnDefs = {
                   new ColumnDefinition ( "itemtypenum", DataType.Integer ) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "reportgroupnum", DataType.Integer ) { Property = "_reportgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "printformatnum", DataType.Integer ) { Property = "_printformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "statementnum", DataType.Integer ) { Property = "_statementnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "numbercopies", DataType.Integer ) { Property = "_numbercopies", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "reportitflags", DataType.Integer ) { Property = "_reportitflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "seqnum", DataType.Integer ) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // reportgroupit1 covers only columnDefs[1], which is reportgroupnum, and is not marked
            // unique. One report group can appear with several item types, each pair being a
            // separate row.
            IndexDefinition[] indexDefs = {
                  new IndexDefinition ( "reportgroupit1", new [] { columnDefs[1] }, DbSpace.Table ) 
            };

            return new TableDefinition ( "reportgroupit", columnDefs, indexDefs, DbSpace.Table, typeof ( reportgroupit ), "dranerel" );
        }
        #endregion // STATIC METHODS AND FIELDS
    }
}
