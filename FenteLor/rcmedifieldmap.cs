/*
 * Maps one row of the rcmedifieldmap table, a record of four numbers, to a serializable object. It
 * follows the same pattern of backing fields, setters that call setFieldIfDifferent, a shared
 * static TableDefinition, typed Columns, ColumnNames constants and a ref-based map action. All
 * four columns are marked primary, so a row is identified only by the combination of
 * rcmediconfignum, destinationfield, rcmedisourcenum and rcmedifchfieldnum, and no key is
 * generated. The rcmedifchfieldnum column has the same name as the primary key of rcmedifchfield.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor{
    
    [Serializable]
    
    public sealed class rcmedifieldmap : Meldanix.Data.DataObject
    {
        
        /// <summary>
        /// First part of the composite key, and the only column indexed on its own
        /// (rcmedifieldmap1).
        /// </summary>
        private long _rcmediconfignum;
        
        private long _destinationfield;
        
        private long _rcmedisourcenum;
        
        /// <summary>
        /// Shares its column name with the primary key of rcmedifchfield; nothing in this class
        /// checks that a matching row exists.
        /// </summary>
        private long _rcmedifchfieldnum;
        
        /// <summary>
        /// Built at type initialization and shared by every instance and by Columns, which needs it
        /// before creating its column objects.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long rcmediconfignum
        {
            get
            {
                return _rcmediconfignum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmediconfignum, value, "rcmediconfignum");
            }
        }
        
        public long destinationfield
        {
            get
            {
                return _destinationfield;
            }
            set
            {
                setFieldIfDifferent(ref _destinationfield, value, "destinationfield");
            }
        }
        
        public long rcmedisourcenum
        {
            get
            {
                return _rcmedisourcenum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmedisourcenum, value, "rcmedisourcenum");
            }
        }
        
        public long rcmedifchfieldnum
        {
            get
            {
                return _rcmedifchfieldnum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmedifchfieldnum, value, "rcmedifchfieldnum");
            }
        }
        
        public static string TableName
        {
            get
            {
                // Lazily set to the class name, which matches the table name passed to
                // TableDefinition.
                if ((_tableName == null))
                {
                    _tableName = typeof(rcmedifieldmap).Name;
                }
                return _tableName;
            }
        }
        
        public static class Columns
        {
            
            public static readonly Meldanix.Data.IntegerColumn RCMEDICONFIGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmediconfignum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn DESTINATIONFIELD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("destinationfield", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn RCMEDISOURCENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmedisourcenum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn RCMEDIFCHFIELDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmedifchfieldnum", _tableDef);
            
            /// <summary>
            /// Same order as the columns array in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        RCMEDICONFIGNUM,
                        DESTINATIONFIELD,
                        RCMEDISOURCENUM,
                        RCMEDIFCHFIELDNUM});
        }
        
        public static class ColumnNames
        {
            
            public const string RCMEDICONFIGNUM = "rcmediconfignum";
            
            public const string DESTINATIONFIELD = "destinationfield";
            
            public const string RCMEDISOURCENUM = "rcmedisourcenum";
            
            public const string RCMEDIFCHFIELDNUM = "rcmedifchfieldnum";
        }
        
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref, so values the mapper writes land in the fields without
            // passing through the property setters.
            builder.SetMapAction(((Action<Meldanix.Data.IDataObjectMapper>)((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _rcmediconfignum, Columns.RCMEDICONFIGNUM);
                objectMapper.MapColumn(ref _destinationfield, Columns.DESTINATIONFIELD);
                objectMapper.MapColumn(ref _rcmedisourcenum, Columns.RCMEDISOURCENUM);
                objectMapper.MapColumn(ref _rcmedifchfieldnum, Columns.RCMEDIFCHFIELDNUM);
            })));
        }
        
        /// <summary>
        /// Left empty: no column has a nonzero MaxNumKey and all four are part of the key, so
        /// callers set every key value themselves, and on a new object any value they do not set
        /// stays 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Reports false to the base class, as the other tables in this document do.
                return false;
            }
        }
        
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("rcmediconfignum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_rcmediconfignum";
            // IsPrimary is true on all four columns, so the key is the full set of values, and two
            // rows that differ in any one column have different keys.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("destinationfield", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_destinationfield";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("rcmedisourcenum", Meldanix.Data.DataType.Integer);
            columns[2].Property = "_rcmedisourcenum";
            columns[2].IsPrimary = true;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("rcmedifchfieldnum", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_rcmedifchfieldnum";
            columns[3].IsPrimary = true;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The only index covers rcmediconfignum alone and leaves IsUnique unset, unlike the
            // single-key tables, whose first index is marked unique.
            indexes[0] = new IndexDefinition("rcmedifieldmap1", new ColumnDefinition[] {
                        columns[0]}, Meldanix.Data.DbSpace.Table);
            return new TableDefinition("rcmedifieldmap", columns, indexes, Meldanix.Data.DbSpace.Table, typeof(rcmedifieldmap), "dranerel");
        }
    }
}
