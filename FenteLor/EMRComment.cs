/*
 * Maps one row of the emrcomment table, owned by "dranerel", to an object with four long fields
 * and two string fields. The static initTableDef builds the column, length and index metadata
 * once, when the type is first used, and GetTableDefinition hands that shared definition to the
 * DataObject base. The nested Columns class binds typed column handles to the same definition.
 * InitializeColumns ties each private field to its handle, and every public setter routes through
 * setFieldIfDifferent with the matching ColumnNames constant instead of assigning directly.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable()]
    public sealed class emrcomment : DataObject
    {
        /// <summary>
        /// Returns the single static definition, so every instance shares one TableDefinition
        /// rather than building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public static class Columns
        {
            /// <summary>
            /// Each handle reads _tableDef, so touching any member of Columns makes emrcomment's
            /// static initializer run first, and the definition is already built when these handles
            /// are created.
            /// </summary>
            public static readonly IntegerColumn EMRSYSTEM = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.EMRSYSTEM, _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.USERNUM, _tableDef);
            public static readonly CharColumn EMRUSERID = DatabaseColumn.Create<CharColumn>
                (ColumnNames.EMRUSERID, _tableDef);
            public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.REGISTERNUM, _tableDef);
            public static readonly CharColumn DOCTYPECOMMENT = DatabaseColumn.Create<CharColumn>
                (ColumnNames.DOCTYPECOMMENT, _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>
                (ColumnNames.SEQNUM, _tableDef);
            /// <summary>
            /// Lists the six handles in the same order as the fields in InitializeColumns and the
            /// columns in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EMRSYSTEM, USERNUM, EMRUSERID, REGISTERNUM, DOCTYPECOMMENT, SEQNUM });
        }
        /// <summary>
        /// These strings must match the literal names passed to ColumnDefinition in initTableDef,
        /// which spells them out again instead of using these constants.
        /// </summary>
        public static class ColumnNames
        {
            public const string EMRSYSTEM = "emrsystem";
            public const string USERNUM = "usernum";
            public const string EMRUSERID = "emruserid";
            public const string REGISTERNUM = "registernum";
            public const string DOCTYPECOMMENT = "doctypecomment";
            public const string SEQNUM = "seqnum";
        }

        private long _emrsystem;
        public long emrsystem
        {
            get { return _emrsystem; }
            set
            {
                // The field is passed by ref together with its column name, so a setter changed to
                // assign _emrsystem directly would skip the base helper.
                setFieldIfDifferent(ref _emrsystem, value, ColumnNames.EMRSYSTEM);
            }
        }
        private long _usernum;
        public long usernum
        {
            get { return _usernum; }
            set
            {
                setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
            }
        }
        /// <summary>
        /// Starts at the shared Common.Default string instead of null; doctypecomment uses the same
        /// default.
        /// </summary>
        private string _emruserid = Common.Default.ONBASE_DEFAULT_STRING;
        public string emruserid
        {
            get { return _emruserid; }
            set
            {
                setFieldIfDifferent(ref _emruserid, value, ColumnNames.EMRUSERID);
            }
        }
        private long _registernum;
        public long registernum
        {
            get { return _registernum; }
            set
            {
                setFieldIfDifferent(ref _registernum, value, ColumnNames.REGISTERNUM);
            }
        }
        private string _doctypecomment = Common.Default.ONBASE_DEFAULT_STRING;
        public string doctypecomment
        {
            get { return _doctypecomment; }
            set
            {
                setFieldIfDifferent(ref _doctypecomment, value, ColumnNames.DOCTYPECOMMENT);
            }
        }
        private long _seqnum;
        public long seqnum
        {
            get { return _seqnum; }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM);
            }
        }

        /// <summary>
        /// Static fields are not part of an instance's serialized state, so a deserialized
        /// emrcomment still reaches the same shared definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        /// <summary>
        /// Filled on first read with the class name, "emrcomment", which is the same text passed as
        /// the table name in initTableDef; renaming the class changes this value but not the
        /// definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(emrcomment).Name;
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Passing each field by ref lets the mapper work on the private field itself rather
            // than on the public property and its setter.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _emrsystem, Columns.EMRSYSTEM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _emruserid, Columns.EMRUSERID);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _doctypecomment, Columns.DOCTYPECOMMENT);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

        /// <summary>
        /// Left empty, which matches initTableDef: every MaxNumKey there is 0, and
        /// UseNonStandardKeyGeneration returns false.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            // The Property string equals the private field's name and has to be kept equal when a
            // field is renamed; no column here is primary or identity.
            ColumnDefinition _colEMRSYSTEM = new ColumnDefinition("emrsystem", DataType.Integer) { Property = "_emrsystem", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colUSERNUM = new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // Char columns carry a length: 50 for emruserid and 255 for doctypecomment.
            ColumnDefinition _colEMRUSERID = new ColumnDefinition("emruserid", DataType.Char, 50) { Property = "_emruserid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colREGISTERNUM = new ColumnDefinition("registernum", DataType.Integer) { Property = "_registernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colDOCTYPECOMMENT = new ColumnDefinition("doctypecomment", DataType.Char, 255) { Property = "_doctypecomment", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition _colSEQNUM = new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            // The declared size 6 must equal the number of initializers, or the compiler rejects
            // the array.
            ColumnDefinition[] _cols = new ColumnDefinition[6] { _colEMRSYSTEM, _colUSERNUM, _colEMRUSERID, _colREGISTERNUM, _colDOCTYPECOMMENT, _colSEQNUM};
            // Both indexes lead with emrsystem, pairing it with usernum in emrcomment1 and with
            // registernum in emrcomment2.
            IndexDefinition[] _indexes = new IndexDefinition[] { 
                new IndexDefinition("emrcomment1", new ColumnDefinition[] { _colEMRSYSTEM, _colUSERNUM }, DbSpace.Default),
                new IndexDefinition("emrcomment2", new ColumnDefinition[] { _colEMRSYSTEM, _colREGISTERNUM }, DbSpace.Default) }; 
            // Uses the same "dranerel" owner and default space as the sibling tables.
            return new TableDefinition("emrcomment", _cols, _indexes, DbSpace.Default, typeof(emrcomment), "dranerel");
        }

        /// <summary>
        /// Only chains to the base constructor; the field defaults come from the initializers
        /// above.
        /// </summary>
        public emrcomment()
            : base()
        {
        }
    }
}
