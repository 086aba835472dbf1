/*
 * Maps one row of the doccheckout table, which pairs a document revision with the user, time and
 * session of its checkout, and holds the table schema. initTableDef builds the TableDefinition
 * once during type initialization. GetTableDefinition returns it, and the nested Columns are
 * resolved against it. Setters pass each edit and its column name to setFieldIfDifferent, while
 * InitializeColumns binds the backing fields by reference for reading and writing rows. No key is
 * generated here, so the caller must supply both key fields.
 */
using System;
using System.Data.SqlTypes;

using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>Checked Out Documents Table</summary> 
    [Serializable]
    public sealed class doccheckout : DataObject
    {        
        /// <summary>
        /// docrevnum and itemnum together form the primary key. The unique index doccheckout2
        /// covers the same pair, so one item revision has at most one row.
        /// </summary>
        private long _docrevnum;
        private long _itemnum;
        private long _usernum;
        /// <summary>
        /// Starts at the Default date-time constant, so an object that never had a time assigned
        /// carries that value into the column.
        /// </summary>
        private DateTime _checkouttime = Default.ONBASE_DEFAULT_DATETIME;
        private long _sessionid;
        private static string _tableName = null;
        
    
        // PROPERTIES
        
        protected internal override TableDefinition GetTableDefinition() {
            // Every instance returns the same static definition.
            return _tableDef;
        }

        /// <summary>Document Revision Number</summary>
        public long docrevnum
        {
            get { return _docrevnum; } 
            set { setFieldIfDifferent(ref _docrevnum, value, "docrevnum"); }
        }

        /// <summary>Document Num</summary>
        public long itemnum
        {
            get { return _itemnum; } 
            // The column name passed with each value must match ColumnNames and the
            // ColumnDefinition name in initTableDef.
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        /// <summary>Checked Out User ID</summary>
        public long usernum
        {
            get { return _usernum; } 
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        /// <summary>Checked Out Time</summary>
        public DateTime checkouttime
        {
            get { return _checkouttime; } 
            set { setFieldIfDifferent(ref _checkouttime, value, "checkouttime"); }
        }

        /// <summary>ID Of User Session that created this record</summary>
        public long sessionid
        {
            get { return _sessionid; } 
            set { setFieldIfDifferent(ref _sessionid, value, "sessionid"); }
        }




        #region Database Table Information

        /// <summary>Database table name.</summary>
        public static string TableName
        {
            get
            {
                // On the first read this caches the class name, "doccheckout", which matches the
                // table name in initTableDef.
                if (_tableName == null)
                    _tableName = typeof(doccheckout).Name;

                return _tableName;
            }
        }




        /// <summary>Database column information.</summary>
        public static class Columns
        {            
            /// <summary>
            /// Reading any column here forces doccheckout's static initializer to run, so _tableDef
            /// is built before these lookups by name.
            /// </summary>
            public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly DateTimeColumn CHECKOUTTIME = DatabaseColumn.Create<DateTimeColumn>("checkouttime", _tableDef);
            public static readonly IntegerColumn SESSIONID = DatabaseColumn.Create<IntegerColumn>("sessionid", _tableDef);
        
            /// <summary>
            /// Lists the columns in the same order as the ColumnDefinition array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DOCREVNUM, ITEMNUM, USERNUM, CHECKOUTTIME, SESSIONID });
        }

        /// <summary>
        /// Constant copies of the column names, usable in switch cases or attribute arguments; keep
        /// them equal to the names in initTableDef.
        /// </summary>
        public static class ColumnNames
        {            
            public const string DOCREVNUM = "docrevnum";
            public const string ITEMNUM = "itemnum";
            public const string USERNUM = "usernum";
            public const string CHECKOUTTIME = "checkouttime";
            public const string SESSIONID = "sessionid";
        }


        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The fields are bound by reference, so values loaded by the mapper are written
            // straight to the backing fields and skip setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
            {            
                objectMapper.MapColumn(ref _docrevnum, doccheckout.Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _itemnum, doccheckout.Columns.ITEMNUM);
                objectMapper.MapColumn(ref _usernum, doccheckout.Columns.USERNUM);
                objectMapper.MapColumn(ref _checkouttime, doccheckout.Columns.CHECKOUTTIME);
                objectMapper.MapColumn(ref _sessionid, doccheckout.Columns.SESSIONID);
            });
        }

        #endregion
        
        /// <summary>
        /// Empty, so neither docrevnum nor itemnum is generated. If a caller never sets them, both
        /// stay 0, and a second row with the pair 0, 0 would break the unique index doccheckout2.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {}
        
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
        





		/// <summary>Table Structure Initialization</summary> 
		[NonSerialized] 
		static private TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef() 
		{ 
			 // The first two columns are the composite key. usernum, checkouttime and sessionid
			 // are ordinary columns.
			 ColumnDefinition[] c = new ColumnDefinition[] {             
             new ColumnDefinition("docrevnum", DataType.Integer){Property = "_docrevnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("itemnum", DataType.Integer){Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("usernum", DataType.Integer){Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("checkouttime", DataType.DateTime){Property = "_checkouttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("sessionid", DataType.Integer){Property = "_sessionid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}			 
			 };
			     		 
			 // doccheckout2 puts itemnum first and docrevnum second, the reverse of the key's
			 // column order. doccheckout3 is non-unique over sessionid then usernum, so several
			 // checkouts can share one session and user.
			 IndexDefinition[] i = new IndexDefinition[] {             
             new IndexDefinition("doccheckout2", new ColumnDefinition[] {c[1],c[0]}, DbSpace.DocumentTables){IsUnique = true},
             new IndexDefinition("doccheckout3", new ColumnDefinition[] {c[4],c[2]}, DbSpace.DocumentTables)			 
			 };
			 
			 // The table and both indexes share DbSpace.DocumentTables.
			 return new TableDefinition("doccheckout", c, i, DbSpace.DocumentTables, typeof(doccheckout), "dranerel");
		} 
       #region Constructor

    


        /// <summary>
        /// Leaves the numeric fields at 0 and checkouttime at the Default constant.
        /// </summary>
        public doccheckout()
        {            
        }
        #endregion       
    }
}
