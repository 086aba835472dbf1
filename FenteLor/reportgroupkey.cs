/*
 * Maps a row of reportgroupkey, which pairs a report group with a keyword type number and a
 * default keyword value. All three columns are marked primary, so the whole row is the key and
 * SetMaxnumKey generates nothing. Setters, Columns descriptors, the map action and initTableDef
 * share the one static table definition built at type initialization.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// KEYTYPENUM - ONBASE RESERVED KEYWORD TYPE NUM DEFAULTS USED BY REPORT.
    ///REPORTGROUPNUM - FOREIGN KEY, REPORT ID.
    ///DEFAULTKEYWORDVALUE - DEFAULT VALUE FOR REPORTS. OFTEN USED ON REPORT CONTROL SCREEN.
    /// </summary>
    [Serializable]
    public sealed class reportgroupkey : DataObject
    {
        #region Instance Fields

        private Int64 _keytypenum;
        private Int64 _reportgroupnum;
        /// <summary>
        /// This field is part of the primary key too. Two rows can therefore share keytypenum and
        /// reportgroupnum as long as their default values differ. It starts at the shared default
        /// string, not null.
        /// </summary>
        private String _defaultkeywordvalue = Default.ONBASE_DEFAULT_STRING;
        #endregion

        #region Virtual Methods

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        
        /// <summary>
        /// </summary>
        public Int64 keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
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
        public String defaultkeywordvalue
        {
            get
            {
                return _defaultkeywordvalue;
            }
            set
            {
                setFieldIfDifferent(ref _defaultkeywordvalue, value, "defaultkeywordvalue");
            }
        }
        

        #endregion

        #region Static Methods, Properties, & Fields

        /// <summary>
        /// Created once by initTableDef and read by GetTableDefinition and by every Columns
        /// descriptor.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(reportgroupkey).Name;
                }
                return _tableName;
            }
        }

        public static class Columns
        {
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn REPORTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("reportgroupnum", _tableDef);
            public static readonly CharColumn DEFAULTKEYWORDVALUE = DatabaseColumn.Create<CharColumn>("defaultkeywordvalue", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(KEYTYPENUM, REPORTGROUPNUM, DEFAULTKEYWORDVALUE);
        }

        public static class ColumnNames
        {
            public const string KEYTYPENUM = "keytypenum";
            public const string REPORTGROUPNUM = "reportgroupnum";
            public const string DEFAULTKEYWORDVALUE = "defaultkeywordvalue";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the three fields by ref in the same order as columnDefs and Columns.All.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _reportgroupnum, Columns.REPORTGROUPNUM);
                objectMapper.MapColumn(ref _defaultkeywordvalue, Columns.DEFAULTKEYWORDVALUE);

            });
        }

        

        /// <summary>
        /// Empty because every key column comes from the caller. A zero keytypenum or
        /// reportgroupnum is kept as 0.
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
            // defaultkeywordvalue is a primary key column declared as VarChar with width 250.
            // Every MaxNumKey here is 0.
            ColumnDefinition[] columnDefs = {
                   new ColumnDefinition ( "keytypenum", DataType.Integer ) { Property = "_keytypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "reportgroupnum", DataType.Integer ) { Property = "_reportgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
                ,  new ColumnDefinition ( "defaultkeywordvalue", DataType.VarChar, 250 ) { Property = "_defaultkeywordvalue", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }
            };

            // reportgroupkey1 indexes only columnDefs[1], which is reportgroupnum, and is not
            // unique, so several keyword defaults can sit under one report group.
            IndexDefinition[] indexDefs = {
                  new IndexDefinition ( "reportgroupkey1", new [] { columnDefs[1] }, DbSpace.Table ) 
            };

            return new TableDefinition ( "reportgroupkey", columnDefs, indexDefs, DbSpace.Table, typeof ( reportgroupkey ), "dranerel" );
        }
        #endregion // STATIC METHODS AND FIELDS
    }
}
