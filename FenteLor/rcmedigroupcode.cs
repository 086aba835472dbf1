/*
 * Maps one row of the rcmedigroupcode table, a numbered code with a description, to a serializable
 * object. A static TableDefinition built once by initTableDef describes three columns and a unique
 * index on the key. The Columns and ColumnNames nested classes repeat those column names, and
 * InitializeColumns binds the backing fields by ref to the column objects. SetMaxnumKey asks
 * KeyGenerator for a key only while rcmgroupcodenum is zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor{
    
    [Serializable]
    
    public sealed class rcmedigroupcode : Meldanix.Data.DataObject
    {
        
        /// <summary>
        /// Primary key; zero marks it as not yet assigned.
        /// </summary>
        private long _rcmgroupcodenum;
        
        /// <summary>
        /// Starts at Default.ONBASE_DEFAULT_STRING rather than null; initTableDef declares this
        /// column 10 characters long.
        /// </summary>
        private string _rcmgroupcode = Default.ONBASE_DEFAULT_STRING;
        
        private string _description = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Created during static initialization and shared by every instance and by Columns.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long rcmgroupcodenum
        {
            get
            {
                return _rcmgroupcodenum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmgroupcodenum, value, "rcmgroupcodenum");
            }
        }
        
        public string rcmgroupcode
        {
            get
            {
                return _rcmgroupcode;
            }
            set
            {
                setFieldIfDifferent(ref _rcmgroupcode, value, "rcmgroupcode");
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
                // Filled on first read from the class name, which matches the table name in
                // initTableDef.
                if ((_tableName == null))
                {
                    _tableName = typeof(rcmedigroupcode).Name;
                }
                return _tableName;
            }
        }
        
        public static class Columns
        {
            
            public static readonly Meldanix.Data.IntegerColumn RCMGROUPCODENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmgroupcodenum", _tableDef);
            
            public static readonly Meldanix.Data.CharColumn RCMGROUPCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmgroupcode", _tableDef);
            
            public static readonly Meldanix.Data.CharColumn DESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("description", _tableDef);
            
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        RCMGROUPCODENUM,
                        RCMGROUPCODE,
                        DESCRIPTION});
        }
        
        public static class ColumnNames
        {
            
            public const string RCMGROUPCODENUM = "rcmgroupcodenum";
            
            public const string RCMGROUPCODE = "rcmgroupcode";
            
            public const string DESCRIPTION = "description";
        }
        
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Binding by ref lets the mapper write the fields directly, so the values it writes
            // skip the property setters.
            builder.SetMapAction(((Action<Meldanix.Data.IDataObjectMapper>)((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _rcmgroupcodenum, Columns.RCMGROUPCODENUM);
                objectMapper.MapColumn(ref _rcmgroupcode, Columns.RCMGROUPCODE);
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
            })));
        }
        
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: an object with rcmgroupcodenum 0 gets a generated key for dataSourceName;
            // one already set to 12 keeps 12.
            if ((this.rcmgroupcodenum == 0))
            {
                this.rcmgroupcodenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementEdiGroupCodeNum);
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
            columns[0] = new ColumnDefinition("rcmgroupcodenum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_rcmgroupcodenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the key column carries a nonzero MaxNumKey.
            columns[0].MaxNumKey = 1063;
            // The code column is declared far shorter than the description: 10 characters against
            // 255.
            columns[1] = new ColumnDefinition("rcmgroupcode", Meldanix.Data.DataType.Char, 10);
            columns[1].Property = "_rcmgroupcode";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("description", Meldanix.Data.DataType.Char, 255);
            columns[2].Property = "_description";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("rcmedigroupcode1", new ColumnDefinition[] {
                        columns[0]}, Meldanix.Data.DbSpace.Table);
            // Marks the index on the key column unique.
            indexes[0].IsUnique = true;
            return new TableDefinition("rcmedigroupcode", columns, indexes, Meldanix.Data.DbSpace.Table, typeof(rcmedigroupcode), "dranerel");
        }
    }
}
