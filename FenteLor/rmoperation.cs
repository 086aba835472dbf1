/*
 * Maps one row of the rmoperation table onto a DataObject subclass with ten long fields and two
 * string fields. One static TableDefinition declares the twelve columns, the primary key
 * rmoperationid and a unique index on it. The nested Columns class builds typed column objects
 * from that definition. InitializeColumns binds every private field to its column object by ref.
 * Property setters send each change through the base class helper, keyed by column name.
 * TableName, ColumnNames, and the key-generation overrides follow the same pattern as the other
 * row classes in this namespace.
 */
using System;
using Meldanix.Data;
using System.ComponentModel;								   

namespace FenteLor
{
    /// <summary>
    /// Marked serializable; the twelve instance fields carry the row state, while the static
    /// definition and cached table name stay with the type.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class rmoperation : DataObject
    {
        #region class properties

        /// <summary>
        /// There are twelve backing fields, one per column. The map action and the Property strings
        /// in initTableDef both depend on their names, so a rename must be made in both places.
        /// </summary>
        private long _rmoperationid;
        private long _operationtype;
        private long _operationproperty;
        /// <summary>
        /// The two string fields start at the shared default constant rather than null, so a new,
        /// unloaded instance returns that constant from value and testdataaddress; the long fields
        /// start at 0.
        /// </summary>
        private string _value = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _seqnum;
        private long _parentid;
        private long _rmdescriptionid;
        private long _testoperator;
        private string _testdataaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _rmobjectkey;
        private long _rmobjecttype;
        /// <summary>
        /// Null until TableName is first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Created by the static initializer the first time the type is used. Columns reads it, and
        /// that read triggers this class's static initialization first, so the definition is in
        /// place before any column object is built.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion

        #region Table Definition Methods

        /// <summary>
        /// Every instance returns the same shared definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region "Object Properties"

        /// <summary>
        /// Primary key for table.
        /// </summary>
        public long rmoperationid
        {
            get { return _rmoperationid; }
            set
            {
                // Each setter gives the base helper the field by ref, the new value and the column
                // name, rather than assigning the field itself.
                base.setFieldIfDifferent(ref _rmoperationid, value, "rmoperationid");
            }
        }

        /// <summary>
        /// Operation type that is performed.  Image, Earliest Date, etc.
        /// </summary>
        public long operationtype
        {
            get { return _operationtype; }
            set
            {
                base.setFieldIfDifferent(ref _operationtype, value, "operationtype");
            }
        }

        /// <summary>
        /// Operation Property.  ImageBeforeCoverPages, Latest Date, etc.
        /// </summary>
        public long operationproperty
        {
            get { return _operationproperty; }
            set
            {
                base.setFieldIfDifferent(ref _operationproperty, value, "operationproperty");
            }
        }

        /// <summary>
        /// Value for the operation.
        /// </summary>
        public string value
        {
            get { return _value; }
            set
            {
                // Inside this setter, the bare word value is the incoming argument, not the
                // property of the same name. The field is reached through _value, and the string
                // "value" is the column name.
                base.setFieldIfDifferent(ref _value, value, "value");
            }
        }

        /// <summary>
        /// Flags.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set
            {
                base.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// As operations can occur in a particular sequence and execute together, the sequence order is maintained with this property.
        /// </summary>
        public long seqnum
        {
            // The class enforces no ordering or uniqueness on seqnum; the number is stored as
            // given.
            get { return _seqnum; }
            set
            {
                base.setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }

        /// <summary>
        /// Not used.
        /// </summary>
        public long parentid
        {
            get { return _parentid; }
            set
            {
                base.setFieldIfDifferent(ref _parentid, value, "parentid");
            }
        }

        /// <summary>
        /// Foreign key that associates this column with the description table to build the final right to be applied.
        /// </summary>
        public long rmdescriptionid
        {
            get { return _rmdescriptionid; }
            set
            {
                // initTableDef declares no index or constraint on this column, so the link to a
                // description row rests on the stored number alone.
                base.setFieldIfDifferent(ref _rmdescriptionid, value, "rmdescriptionid");
            }
        }

        /// <summary>
        /// For date operations, the operator for testing the dates.
        /// </summary>
        public long testoperator
        {
            get { return _testoperator; }
            set
            {
                base.setFieldIfDifferent(ref _testoperator, value, "testoperator");
            }
        }

        /// <summary>
        /// When testing for date operations, the name of the table and column to use in testing.
        /// </summary>
        public string testdataaddress
        {
            get { return _testdataaddress; }
            set
            {
                base.setFieldIfDifferent(ref _testdataaddress, value, "testdataaddress");
            }
        }

        /// <summary>
        /// If the operation is Key Exists, the Object Key associated with the testing.
        /// </summary>
        public long rmobjectkey
        {
            get { return _rmobjectkey; }
            set
            {
                base.setFieldIfDifferent(ref _rmobjectkey, value, "rmobjectkey");
            }
        }

        /// <summary>
        /// If the operation is Key Exists, the Object Type associated with the testing.
        /// </summary>
        public long rmobjecttype
        {
            get { return _rmobjecttype; }
            set
            {
                base.setFieldIfDifferent(ref _rmobjecttype, value, "rmobjecttype");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Example: the first call caches "rmoperation", the class name, which matches
                    // the table name passed to TableDefinition; later calls return the cached
                    // string.
                    _tableName = typeof(rmoperation).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Defines Class Member Variables as Database Table Columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The twelve MapColumn calls follow the column order of initTableDef. Passing the
            // fields by ref lets the mapper read or fill them in place.
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _rmoperationid, rmoperation.Columns.RMOPERATIONID);
                objectMapper.MapColumn(ref _operationtype, rmoperation.Columns.OPERATIONTYPE);
                objectMapper.MapColumn(ref _operationproperty, rmoperation.Columns.OPERATIONPROPERTY);
                objectMapper.MapColumn(ref _value, rmoperation.Columns.VALUE);
                objectMapper.MapColumn(ref _flags, rmoperation.Columns.FLAGS);
                objectMapper.MapColumn(ref _seqnum, rmoperation.Columns.SEQNUM);
                objectMapper.MapColumn(ref _parentid, rmoperation.Columns.PARENTID);
                objectMapper.MapColumn(ref _rmdescriptionid, rmoperation.Columns.RMDESCRIPTIONID);
                objectMapper.MapColumn(ref _testoperator, rmoperation.Columns.TESTOPERATOR);
                objectMapper.MapColumn(ref _testdataaddress, rmoperation.Columns.TESTDATAADDRESS);
                objectMapper.MapColumn(ref _rmobjectkey, rmoperation.Columns.RMOBJECTKEY);
                objectMapper.MapColumn(ref _rmobjecttype, rmoperation.Columns.RMOBJECTTYPE);
            });
        }

        /// <summary>
        /// Empty override; calling it changes no state.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        public override bool UseNonStandardKeyGeneration
        {
            // Always true. With SetMaxnumKey empty and MaxNumKey 0 on every column, nothing in
            // this class produces a key, so rmoperationid holds whatever the caller assigns (0 on
            // a new instance).
            get { return true; }
        }

        internal static TableDefinition initTableDef()
        {
            // value and testdataaddress are the only text columns, each declared Char with length
            // 255. The other ten are Integer columns held in long fields.
            ColumnDefinition[] columns = { 
                new ColumnDefinition("rmoperationid", DataType.Integer),
                new ColumnDefinition("operationtype", DataType.Integer),
                new ColumnDefinition("operationproperty", DataType.Integer),
                new ColumnDefinition("value", DataType.Char, 255),
                new ColumnDefinition("flags", DataType.Integer),
                new ColumnDefinition("seqnum", DataType.Integer),
                new ColumnDefinition("parentid", DataType.Integer),
                new ColumnDefinition("rmdescriptionid", DataType.Integer),
                new ColumnDefinition("testoperator", DataType.Integer),
                new ColumnDefinition("testdataaddress", DataType.Char, 255),
                new ColumnDefinition("rmobjectkey", DataType.Integer),
                new ColumnDefinition("rmobjecttype", DataType.Integer)
            };
            // Array positions follow the initializer above, so columns[3] is value and columns[9]
            // is testdataaddress. Each Property string must match a private field name exactly,
            // which the compiler does not check. Only column 0 is primary.
            columns[0].Property = "_rmoperationid";
            columns[0].IsPrimary = true; columns[0].IsIdentity = false; columns[0].MaxNumKey = 0;
            columns[1].Property = "_operationtype";
            columns[1].IsPrimary = false; columns[1].IsIdentity = false; columns[1].MaxNumKey = 0;
            columns[2].Property = "_operationproperty";
            columns[2].IsPrimary = false; columns[2].IsIdentity = false; columns[2].MaxNumKey = 0;
            columns[3].Property = "_value";
            columns[3].IsPrimary = false; columns[3].IsIdentity = false; columns[3].MaxNumKey = 0;
            columns[4].Property = "_flags";
            columns[4].IsPrimary = false; columns[4].IsIdentity = false; columns[4].MaxNumKey = 0;
            columns[5].Property = "_seqnum";
            columns[5].IsPrimary = false; columns[5].IsIdentity = false; columns[5].MaxNumKey = 0;
            columns[6].Property = "_parentid";
            columns[6].IsPrimary = false; columns[6].IsIdentity = false; columns[6].MaxNumKey = 0;
            columns[7].Property = "_rmdescriptionid";
            columns[7].IsPrimary = false; columns[7].IsIdentity = false; columns[7].MaxNumKey = 0;
            columns[8].Property = "_testoperator";
            columns[8].IsPrimary = false; columns[8].IsIdentity = false; columns[8].MaxNumKey = 0;
            columns[9].Property = "_testdataaddress";
            columns[9].IsPrimary = false; columns[9].IsIdentity = false; columns[9].MaxNumKey = 0;
            columns[10].Property = "_rmobjectkey";
            columns[10].IsPrimary = false; columns[10].IsIdentity = false; columns[10].MaxNumKey = 0;
            columns[11].Property = "_rmobjecttype";
            columns[11].IsPrimary = false; columns[11].IsIdentity = false; columns[11].MaxNumKey = 0;
            // rmoperation1 covers rmoperationid alone and is marked unique through the object
            // initializer.
            IndexDefinition[] indexes = { 
                new IndexDefinition("rmoperation1", new ColumnDefinition[] { columns[0] }, DbSpace.ImageRightData)
                {IsUnique = true}
            };
            // The table name literal, the column and index arrays, the space and the CLR type are
            // combined into the one definition that GetTableDefinition returns.
            return new TableDefinition("rmoperation", columns, indexes, DbSpace.ImageRightData, typeof(rmoperation), "dranerel");
        }
        #endregion

        #region Class Constructor

        public rmoperation()
        {
        }

        #endregion

        #region tiger columns
        
        /// <summary>
        /// Defines Database Columns
        /// 
        /// Can be used when using TigerOperations 
        /// to Query data without filling the 
        /// entire object instance.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each field is created by column name against _tableDef; the names repeat those in
            /// initTableDef.
            /// </summary>
            public readonly static Meldanix.Data.IntegerColumn RMOPERATIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rmoperationid", rmoperation._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn OPERATIONTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("operationtype", rmoperation._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn OPERATIONPROPERTY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("operationproperty", rmoperation._tableDef); 
            /// <summary>
            /// VALUE and TESTDATAADDRESS are CharColumn to match their Char definitions; the other
            /// ten are IntegerColumn.
            /// </summary>
            public readonly static Meldanix.Data.CharColumn VALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("value", rmoperation._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", rmoperation._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", rmoperation._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn PARENTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parentid", rmoperation._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn RMDESCRIPTIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rmdescriptionid", rmoperation._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn TESTOPERATOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("testoperator", rmoperation._tableDef); 
            public readonly static Meldanix.Data.CharColumn TESTDATAADDRESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("testdataaddress", rmoperation._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn RMOBJECTKEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rmobjectkey", rmoperation._tableDef); 
            public readonly static Meldanix.Data.IntegerColumn RMOBJECTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rmobjecttype", rmoperation._tableDef); 
            /// <summary>
            /// Lists all twelve columns in definition order.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{RMOPERATIONID, OPERATIONTYPE, OPERATIONPROPERTY, VALUE, FLAGS, SEQNUM, PARENTID, RMDESCRIPTIONID, TESTOPERATOR, TESTDATAADDRESS, RMOBJECTKEY, RMOBJECTTYPE});
        }

        #endregion

        /// <summary>
        /// Compile-time string constants with the same names, for places where a constant is
        /// required, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string RMOPERATIONID = "rmoperationid"; 
            public const string OPERATIONTYPE = "operationtype"; 
            public const string OPERATIONPROPERTY = "operationproperty"; 
            public const string VALUE = "value"; 
            public const string FLAGS = "flags"; 
            public const string SEQNUM = "seqnum"; 
            public const string PARENTID = "parentid"; 
            public const string RMDESCRIPTIONID = "rmdescriptionid"; 
            public const string TESTOPERATOR = "testoperator"; 
            public const string TESTDATAADDRESS = "testdataaddress"; 
            public const string RMOBJECTKEY = "rmobjectkey"; 
            public const string RMOBJECTTYPE = "rmobjecttype"; 
        }

    }
}
