/*
 * Maps one row of the rcmedireasoncode table, a numbered reason code with a description, to a
 * serializable object, following the same layout as rcmedigroupcode. Its static TableDefinition
 * holds three columns and a unique index on rcmreasoncodenum. The nested Columns and ColumnNames
 * classes expose the same three names, and InitializeColumns hands the mapper refs to the backing
 * fields. SetMaxnumKey draws a key from KeyGenerator only when rcmreasoncodenum is still zero and
 * leaves any other value as it is.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor{
    
    [Serializable]
    
    public sealed class rcmedireasoncode : Meldanix.Data.DataObject
    {
        
        /// <summary>
        /// Primary key; SetMaxnumKey treats 0 as unassigned.
        /// </summary>
        private long _rcmreasoncodenum;
        
        /// <summary>
        /// Defaults to Default.ONBASE_DEFAULT_STRING, so a fresh object does not return null here;
        /// the column is declared 10 characters long.
        /// </summary>
        private string _rcmreasoncode = Default.ONBASE_DEFAULT_STRING;
        
        private string _description = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Initialized once when the type is first used; Columns depends on it being in place
        /// before its own fields are created.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long rcmreasoncodenum
        {
            get
            {
                return _rcmreasoncodenum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmreasoncodenum, value, "rcmreasoncodenum");
            }
        }
        
        public string rcmreasoncode
        {
            get
            {
                return _rcmreasoncode;
            }
            set
            {
                setFieldIfDifferent(ref _rcmreasoncode, value, "rcmreasoncode");
            }
        }
        
        public string description
        {
            get
            {
                return _description;
            }
            set
            {
                setFieldIfDifferent(ref _description, value, "description");
            }
        }
        
        public static string TableName
        {
            get
            {
                // Lazy cache of the class name, which is the same string as the table name in
                // initTableDef.
                if ((_tableName == null))
                {
                    _tableName = typeof(rcmedireasoncode).Name;
                }
                return _tableName;
            }
        }
        
        public static class Columns
        {
            
            /// <summary>
            /// Each column object is created from a name and _tableDef, so these strings must match
            /// the names in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMREASONCODENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmreasoncodenum", _tableDef);
            
            public static readonly Meldanix.Data.CharColumn RCMREASONCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmreasoncode", _tableDef);
            
            public static readonly Meldanix.Data.CharColumn DESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("description", _tableDef);
            
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        RCMREASONCODENUM,
                        RCMREASONCODE,
                        DESCRIPTION});
        }
        
        public static class ColumnNames
        {
            
            public const string RCMREASONCODENUM = "rcmreasoncodenum";
            
            public const string RCMREASONCODE = "rcmreasoncode";
            
            public const string DESCRIPTION = "description";
        }
        
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The mapper gets refs to the three private fields and writes them directly, bypassing
            // the property setters.
            builder.SetMapAction(((Action<Meldanix.Data.IDataObjectMapper>)((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _rcmreasoncodenum, Columns.RCMREASONCODENUM);
                objectMapper.MapColumn(ref _rcmreasoncode, Columns.RCMREASONCODE);
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
            })));
        }
        
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: rcmreasoncodenum 0 is replaced with the key generated for dataSourceName; a
            // value of 30 is kept, and no key is generated.
            if ((this.rcmreasoncodenum == 0))
            {
                this.rcmreasoncodenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementEDIReasonCodeNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = new ColumnDefinition("rcmreasoncodenum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_rcmreasoncodenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // The key is the only column with a nonzero MaxNumKey.
            columns[0].MaxNumKey = 1064;
            columns[1] = new ColumnDefinition("rcmreasoncode", Meldanix.Data.DataType.Char, 10);
            columns[1].Property = "_rcmreasoncode";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("description", Meldanix.Data.DataType.Char, 255);
            columns[2].Property = "_description";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("rcmedireasoncode1", new ColumnDefinition[] {
                        columns[0]}, Meldanix.Data.DbSpace.Table);
            // Marks the single key index unique.
            indexes[0].IsUnique = true;
            // The table name, column array, index array, type and owner passed here must stay
            // consistent with TableName and with the properties above.
            return new TableDefinition("rcmedireasoncode", columns, indexes, Meldanix.Data.DbSpace.Table, typeof(rcmedireasoncode), "dranerel");
        }
    }
}
