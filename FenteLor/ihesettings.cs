/*
 * Defines the record type for the ihesettings table, which stores a value string per community and
 * setting number, with an integer key and flags. initTableDef builds the schema once into the
 * static _tableDef. The Columns descriptors read that schema, and InitializeColumns binds the five
 * backing fields to them. SetMaxnumKey fills ihesettingnum from the legacy generator only while it
 * is 0. The schema also enforces, through a second unique index, at most one row per pair of
 * ihecommunitynum and settingnum.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class ihesettings : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Reading any descriptor first triggers the outer class's static initialization, which
            /// builds _tableDef before these fields are created.
            /// </summary>
            public static readonly IntegerColumn IHESETTINGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHESETTINGNUM,_tableDef);
            public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHECOMMUNITYNUM,_tableDef);
            public static readonly IntegerColumn SETTINGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SETTINGNUM,_tableDef);
            public static readonly CharColumn SETTINGVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.SETTINGVALUE,_tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS,_tableDef);
            /// <summary>
            /// Same column order as the backing fields, the map action and initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                IHESETTINGNUM,
                IHECOMMUNITYNUM,
                SETTINGNUM,
                SETTINGVALUE,
                FLAGS });
        }

        public static class ColumnNames
        {
            public const string IHESETTINGNUM = "ihesettingnum";
            public const string IHECOMMUNITYNUM = "ihecommunitynum";
            public const string SETTINGNUM = "settingnum";
            public const string SETTINGVALUE = "settingvalue";
            public const string FLAGS = "flags";
        }
        
        /// <summary>
        /// Built once when the type initializes; every instance shares this definition through
        /// GetTableDefinition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _ihesettingnum; 
        private long _ihecommunitynum; 
        private long _settingnum; 
        /// <summary>
        /// Starts at the library's default string constant instead of null; it is stored in a CHAR
        /// column of length 255.
        /// </summary>
        private string _settingvalue = Default.ONBASE_DEFAULT_STRING; 
        /// <summary>
        /// Starts at 0 like the other long fields.
        /// </summary>
        private long _flags; 

        private static string _tableName;

        public long ihesettingnum
        {
            get
            {
                return _ihesettingnum;
            }
            set
            {
                // The setter name strings here equal their property names, as the base class's
                // field tracking receives them.
                setFieldIfDifferent<long>(ref _ihesettingnum, value, "ihesettingnum");
            }
        }
        
        public long ihecommunitynum
        {
            get
            {
                return _ihecommunitynum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _ihecommunitynum, value, "ihecommunitynum");
            }
        }
        
        public long settingnum
        {
            get
            {
                return _settingnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _settingnum, value, "settingnum");
            }
        }
        
        public string settingvalue
        {
            get
            {
                return _settingvalue;
            }
            set
            {
                setFieldIfDifferent<string>(ref _settingvalue, value, "settingvalue");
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
                setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        
        /// <summary>
        /// Lazily caches the class name "ihesettings", which happens to equal the table name given
        /// in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ihesettings).Name;
                }
                return _tableName;
            }
        }
        
        /// <inheritdoc />
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each backing field by reference to its descriptor in column order; adding a
            // column means adding a line here as well.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _ihesettingnum, Columns.IHESETTINGNUM);
                objectMapper.MapColumn(ref _ihecommunitynum, Columns.IHECOMMUNITYNUM);
                objectMapper.MapColumn(ref _settingnum, Columns.SETTINGNUM);
                objectMapper.MapColumn(ref _settingvalue, Columns.SETTINGVALUE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Only a record whose ihesettingnum is still 0 gets a generated key, so a key the caller
        /// set explicitly survives, and repeated calls generate at most one key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.ihesettingnum == 0)
            {
                this.ihesettingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHESettingNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the two rule tables, the table and both of its indexes are placed in the
        /// IHEOBJECTS db space rather than DEFAULT.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] newColumnDefs = new ColumnDefinition[5];
            
            newColumnDefs[0] = new ColumnDefinition(ColumnNames.IHESETTINGNUM, DataType.INTEGER);
            newColumnDefs[0].Property = "_ihesettingnum";
            newColumnDefs[0].IsPrimary = true;
            newColumnDefs[0].IsIdentity = false;
            // The primary key column is the only one with a nonzero MaxNumKey.
            newColumnDefs[0].MaxNumKey = 923;
            
            newColumnDefs[1] = new ColumnDefinition(ColumnNames.IHECOMMUNITYNUM, DataType.INTEGER);
            newColumnDefs[1].Property = "_ihecommunitynum";
            newColumnDefs[1].IsPrimary = false;
            newColumnDefs[1].IsIdentity = false;
            newColumnDefs[1].MaxNumKey = 0;
            
            newColumnDefs[2] = new ColumnDefinition(ColumnNames.SETTINGNUM, DataType.INTEGER);
            newColumnDefs[2].Property = "_settingnum";
            newColumnDefs[2].IsPrimary = false;
            newColumnDefs[2].IsIdentity = false;
            newColumnDefs[2].MaxNumKey = 0;
            
            // The value is kept as text up to 255 characters, whatever the setting's type.
            newColumnDefs[3] = new ColumnDefinition(ColumnNames.SETTINGVALUE, DataType.CHAR, 255);
            newColumnDefs[3].Property = "_settingvalue";
            newColumnDefs[3].IsPrimary = false;
            newColumnDefs[3].IsIdentity = false;
            newColumnDefs[3].MaxNumKey = 0;

            newColumnDefs[4] = new ColumnDefinition(ColumnNames.FLAGS, DataType.INTEGER);
            newColumnDefs[4].Property = "_flags";
            newColumnDefs[4].IsPrimary = false;
            newColumnDefs[4].IsIdentity = false;
            newColumnDefs[4].MaxNumKey = 0;
            
            // Two unique indexes: one on the primary key and one on the community and setting
            // pair.
            IndexDefinition[] indexDefs = new IndexDefinition[2];
            indexDefs[0] = new IndexDefinition("ihesettings1", new ColumnDefinition[] { newColumnDefs[0] }, DbSpace.IHEOBJECTS);
            indexDefs[0].IsUnique = true;
            // Composite unique index on ihecommunitynum then settingnum. For example, a second row
            // with community 5 and setting 3 is rejected even if its ihesettingnum differs, so
            // each community holds one value per setting; code that changes a value must update
            // the existing row, not insert a new one.
            indexDefs[1] = new IndexDefinition("ihesettings2", new ColumnDefinition[] { newColumnDefs[1], newColumnDefs[2] }, DbSpace.IHEOBJECTS);
            indexDefs[1].IsUnique = true;

            return new TableDefinition("ihesettings", newColumnDefs, indexDefs, DbSpace.IHEOBJECTS, typeof(ihesettings), "dranerel");
        }
    }
}
