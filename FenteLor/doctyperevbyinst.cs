/*
 * Maps rows of the doctyperevbyinst table onto objects holding three long values, which the data
 * layer fills and reads through the field mapping registered in InitializeColumns. The table
 * layout lives in one static TableDefinition that initTableDef builds once per type.
 * GetTableDefinition hands out that shared definition, and the Columns fields are created from it,
 * so the definition must exist before Columns is first used. A row is keyed by itemtypenum
 * together with institution, and itrevnum is the only non-key value.
 */
using System;
using Meldanix.Data;
using FenteLor;




namespace FenteLor
{
    [Serializable]
    public sealed class doctyperevbyinst : DataObject
    {

        /// <summary>
        /// These backing fields are passed by ref to the mapper, so a load can write them directly
        /// without going through the property setters.
        /// </summary>
        private long _itemtypenum;
        private long _institution;
        private long _itrevnum;
        private static string _tableName;
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// This is half of the composite key. Writes go through the base class's
        /// setFieldIfDifferent instead of plain assignment, like every setter here.
        /// </summary>
        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent(ref _itemtypenum, value);
            }
        }

        

        public long institution
        {
            get
            {
                return _institution;
            }
            set
            {
                setFieldIfDifferent(ref _institution, value);
            }
        }

        

        /// <summary>
        /// This is the only column outside the key, so it is the value an update to an existing
        /// itemtypenum and institution pair would change.
        /// </summary>
        public long itrevnum
        {
            get
            {
                return _itrevnum;
            }
            set
            {
                setFieldIfDifferent(ref _itrevnum, value);
            }
        }

        
        /// <summary>
        /// The name is worked out on first read from the CLR type name and then cached. It gives
        /// the same text as the table name passed to TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(doctyperevbyinst).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// The three MapColumn calls follow the order of the column definitions. Each one pairs a
        /// field with the Columns entry built from the shared definition.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
            });
        }        

        /// <summary>
        /// This does nothing. No column is an identity and every MaxNumKey is 0, so the key values
        /// are whatever the caller has set.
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

		/// <summary>
		/// Columns 0 and 1 are marked primary, which gives the two-column key. The unique index
		/// lists all three columns by array position, so reordering the array changes the index.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = {
		        new ColumnDefinition("itemtypenum", DataType.Integer)
		        {
		            Property ="_itemtypenum",
		            IsPrimary = true,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("institution", DataType.Integer)
		        {
		            Property ="_institution",
		            IsPrimary = true,
		            IsIdentity = false,
		            MaxNumKey=0
		        },
		        new ColumnDefinition("itrevnum", DataType.Integer)
		        {
		            Property ="_itrevnum",
		            IsPrimary = false,
		            IsIdentity = false,
		            MaxNumKey=0
		        }
		    };
		    IndexDefinition[] indexes = {
		        new IndexDefinition("doctyperevbyinst1",
		            new ColumnDefinition[] { columns[0], columns[1], columns[2] }, DbSpace.None)
		        {
		            IsUnique = true
		        }
		    };
			return new TableDefinition("doctyperevbyinst", columns, indexes, DbSpace.None, typeof(doctyperevbyinst),"dranerel");
		}

        /// <summary>
        /// This is set once by the type initializer. Columns reads it, so initTableDef must never
        /// refer to Columns, or those fields would be created against a null definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);
            public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);

            
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ITEMTYPENUM,           
                                                                                                INSTITUTION,           
                                                                                                ITREVNUM });
        }
        public static class ColumnNames
        {
            /// <summary>
            /// These are compile-time constants, so they are copied into calling code and callers
            /// must be rebuilt if one changes. They must match the names used in initTableDef.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            public const string INSTITUTION = "institution";
            public const string ITREVNUM = "itrevnum";
        }
    }
}
