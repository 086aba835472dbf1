/*
 * Defines the record type for the iheruleset table, with two columns: an integer primary key and
 * an 80-character name. The static _tableDef is built once by initTableDef and read by the Columns
 * descriptors and GetTableDefinition. InitializeColumns binds the two backing fields to their
 * descriptors. SetMaxnumKey fills the key from the legacy generator only while it is 0.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class iheruleset : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Creating these descriptors reads _tableDef, so the outer class's static initializer
            /// and initTableDef run first.
            /// </summary>
            public static readonly IntegerColumn IHERULESETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IHERULESETNUM,_tableDef);
            public static readonly CharColumn IHERULESETNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.IHERULESETNAME,_tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                IHERULESETNUM,
                IHERULESETNAME });
        }

        public static class ColumnNames
        {
            public const string IHERULESETNUM = "iherulesetnum";
            public const string IHERULESETNAME = "iherulesetname";
        }
        
        /// <summary>
        /// Shared schema built once at type initialization and returned to every instance by
        /// GetTableDefinition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _iherulesetnum; 
        /// <summary>
        /// Starts at the library's default string constant instead of null.
        /// </summary>
        private string _iherulesetname = Default.ONBASE_DEFAULT_STRING; 

        private static string _tableName;

        public long iherulesetnum
        {
            get
            {
                return _iherulesetnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _iherulesetnum, value, "iherulesetnum");
            }
        }
        
        public string iherulesetname
        {
            get
            {
                return _iherulesetname;
            }
            set
            {
                // The name string passed here must stay equal to the property name, as it does in
                // every other setter.
                setFieldIfDifferent<string>(ref _iherulesetname, value, "iherulesetname");
            }
        }
        
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(iheruleset).Name;
                }
                return _tableName;
            }
        }
        
        /// <inheritdoc />
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _iherulesetnum, Columns.IHERULESETNUM);
                objectMapper.MapColumn(ref _iherulesetname, Columns.IHERULESETNAME);
            });
        }

        /// <summary>
        /// Leaves a nonzero key alone; only a record whose iherulesetnum is still 0 draws a new key
        /// from the IHERulesetNum legacy sequence.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.iherulesetnum == 0)
            {
                this.iherulesetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHERulesetNum);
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
        /// Two columns, with the key column first; the order matches Columns.All and the map
        /// action.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] newColumnDefs = new ColumnDefinition[2];
            
            newColumnDefs[0] = new ColumnDefinition(ColumnNames.IHERULESETNUM, DataType.INTEGER);
            newColumnDefs[0].Property = "_iherulesetnum";
            newColumnDefs[0].IsPrimary = true;
            newColumnDefs[0].IsIdentity = false;
            newColumnDefs[0].MaxNumKey = 1276;
            
            // The name column is limited to 80 characters.
            newColumnDefs[1] = new ColumnDefinition(ColumnNames.IHERULESETNAME, DataType.CHAR, 80);
            newColumnDefs[1].Property = "_iherulesetname";
            newColumnDefs[1].IsPrimary = false;
            newColumnDefs[1].IsIdentity = false;
            newColumnDefs[1].MaxNumKey = 0;
            
            IndexDefinition[] indexDefs = new IndexDefinition[1];
            // Unique index on the key column only; the name column has no index and no uniqueness
            // rule, so two sets may share a name.
            indexDefs[0] = new IndexDefinition("iheruleset1", new ColumnDefinition[] { newColumnDefs[0] }, DbSpace.DEFAULT);
            indexDefs[0].IsUnique = true;

            return new TableDefinition("iheruleset", newColumnDefs, indexDefs, DbSpace.DEFAULT, typeof(iheruleset), "dranerel");
        }
    }
}
