/*
 * Maps one row of the dcruntimelogdetail table to an object: its own key, the key of the log it
 * belongs to, a sequence number, a runtime object number and type, a message of up to 255
 * characters, and flags. initTableDef builds the table definition during type initialization. Both
 * GetTableDefinition and the Columns helpers use it, and InitializeColumns uses those helpers to
 * bind each backing field. Every setter passes through setFieldIfDifferent with its column name.
 * SetMaxnumKey fills the primary key from the legacy key generator only while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    /// <summary>
    /// Document Composition Runtime Log Detail records
    /// </summary>
    [Serializable()]
    public sealed class dcruntimelogdetail : DataObject
    {
        /// <summary>
        /// Each backing field is bound by reference in InitializeColumns and named as a string in
        /// the Property of its ColumnDefinition, so renaming a field means changing that string
        /// too.
        /// </summary>
        private long _dcruntimelgdtlnum;
        private long _dcruntimelognum;
        private long _sequencenum;
        private long _dcruntimeobjectnum;
        private long _dcruntimeobjecttype;
        private string _detailmessage = Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary Key
        /// </summary>
        public long dcruntimelgdtlnum
        {
            get { return _dcruntimelgdtlnum; }
            set { setFieldIfDifferent(ref _dcruntimelgdtlnum, value, "dcruntimelgdtlnum"); }
        }

        /// <summary>
        /// The log the detail refers to
        /// </summary>
        public long dcruntimelognum
        {
            get { return _dcruntimelognum; }
            set { setFieldIfDifferent(ref _dcruntimelognum, value, "dcruntimelognum"); }
        }

        /// <summary>
        /// What order this detail message was generated in
        /// </summary>
        public long sequencenum
        {
            get { return _sequencenum; }
            set { setFieldIfDifferent(ref _sequencenum, value, "sequencenum"); }
        }

        /// <summary>
        /// The object this detail entry applies to.  This maps to the actual run objects the runtime generates on execute.
        /// </summary>
        public long dcruntimeobjectnum
        {
            get { return _dcruntimeobjectnum; }
            set { setFieldIfDifferent(ref _dcruntimeobjectnum, value, "dcruntimeobjectnum"); }
        }

        /// <summary>
        /// The type of the dcobject
        /// </summary>
        public long dcruntimeobjecttype
        {
            get { return _dcruntimeobjecttype; }
            set { setFieldIfDifferent(ref _dcruntimeobjecttype, value, "dcruntimeobjecttype"); }
        }

        /// <summary>
        /// the detailed message
        /// </summary>
        public string detailmessage
        {
            get { return _detailmessage; }
            set { setFieldIfDifferent(ref _detailmessage, value, "detailmessage"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public static string TableName
        {
            get
            {
                // Set on first read from the class name, which equals the table name string passed
                // to TableDefinition in initTableDef; renaming the class would change this value
                // but not that one.
                if (_tableName == null)
                {
                    _tableName = typeof(dcruntimelogdetail).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// A new column needs all of these: a field, a property, a line here, a ColumnDefinition
        /// and its place in the array, a Columns entry, an All entry and a ColumnNames constant.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _dcruntimelgdtlnum, Columns.DCRUNTIMELGDTLNUM);
                objectMapper.MapColumn(ref _dcruntimelognum, Columns.DCRUNTIMELOGNUM);
                objectMapper.MapColumn(ref _sequencenum, Columns.SEQUENCENUM);
                objectMapper.MapColumn(ref _dcruntimeobjectnum, Columns.DCRUNTIMEOBJECTNUM);
                objectMapper.MapColumn(ref _dcruntimeobjecttype, Columns.DCRUNTIMEOBJECTTYPE);
                objectMapper.MapColumn(ref _detailmessage, Columns.DETAILMESSAGE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Set the legacy maxnum key if the primary key is unset
        /// </summary>
        /// <param name="dataSourceName"> The data source to use when determining the key </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only an exact zero counts as unset. A detail already holding key 57 keeps it and
            // GenerateLegacyKey is not called, while a new object still at 0 receives the
            // generated key for the given data source.
            if (dcruntimelgdtlnum == 0)
            {
                dcruntimelgdtlnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocCompRuntimeDetailLogNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // Only the key column is primary and only it has a nonzero MaxNumKey; no column is
            // marked identity, and the key value is set through SetMaxnumKey.
            var dcruntimelgdtlnum =   new ColumnDefinition("dcruntimelgdtlnum",   DataType.Long) { Property = "_dcruntimelgdtlnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1354 };
            var dcruntimelognum =     new ColumnDefinition("dcruntimelognum",     DataType.Long) { Property = "_dcruntimelognum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var sequencenum =         new ColumnDefinition("sequencenum",         DataType.Long) { Property = "_sequencenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var dcruntimeobjectnum =  new ColumnDefinition("dcruntimeobjectnum",  DataType.Long) { Property = "_dcruntimeobjectnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var dcruntimeobjecttype = new ColumnDefinition("dcruntimeobjecttype", DataType.Long) { Property = "_dcruntimeobjecttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var detailmessage =       new ColumnDefinition("detailmessage",       DataType.Char, 255) { Property = "_detailmessage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            var flags =               new ColumnDefinition("flags",               DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // The first index is unique on the primary key; the second, not unique, covers
            // dcruntimelognum, the column that ties many detail rows to one log.
            var indices = new IndexDefinition[]
            {
                     new IndexDefinition("dcruntimelogdetail1", new ColumnDefinition[] { dcruntimelgdtlnum }, DbSpace.KeyIndex) { IsUnique = true },
                     new IndexDefinition("dcruntimelogdetail2", new ColumnDefinition[] { dcruntimelognum }, DbSpace.KeyIndex),
            };

            // The column array order is the order that InitializeColumns and Columns.All follow;
            // the table and both indexes use DbSpace.KeyIndex.
            return new TableDefinition("dcruntimelogdetail", new ColumnDefinition[] { dcruntimelgdtlnum, dcruntimelognum, sequencenum, dcruntimeobjectnum, dcruntimeobjecttype, detailmessage, flags }, indices, DbSpace.KeyIndex, typeof(dcruntimelogdetail), "dranerel");
        }

        public dcruntimelogdetail() : base()
        {
        }

        public static class Columns
        {
            /// <summary>
            /// Each entry is looked up in _tableDef by name, and reading that field makes the outer
            /// type finish its static initialization first.
            /// </summary>
            public static readonly IntegerColumn DCRUNTIMELGDTLNUM = DatabaseColumn.Create<IntegerColumn>("dcruntimelgdtlnum", _tableDef);
            public static readonly IntegerColumn DCRUNTIMELOGNUM = DatabaseColumn.Create<IntegerColumn>("dcruntimelognum", _tableDef);
            public static readonly IntegerColumn SEQUENCENUM = DatabaseColumn.Create<IntegerColumn>("sequencenum", _tableDef);
            public static readonly IntegerColumn DCRUNTIMEOBJECTNUM = DatabaseColumn.Create<IntegerColumn>("dcruntimeobjectnum", _tableDef);
            public static readonly IntegerColumn DCRUNTIMEOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("dcruntimeobjecttype", _tableDef);
            public static readonly CharColumn DETAILMESSAGE = DatabaseColumn.Create<CharColumn>("detailmessage", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(DCRUNTIMELGDTLNUM, DCRUNTIMELOGNUM, SEQUENCENUM, DCRUNTIMEOBJECTNUM, DCRUNTIMEOBJECTTYPE, DETAILMESSAGE, FLAGS);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Constants need no table definition, so they can appear in constant contexts such as
            /// switch cases without starting type initialization.
            /// </summary>
            public const string DCRUNTIMELGDTLNUM = "dcruntimelgdtlnum";
            public const string DCRUNTIMELOGNUM = "dcruntimelognum";
            public const string SEQUENCENUM = "sequencenum";
            public const string DCRUNTIMEOBJECTNUM = "dcruntimeobjectnum";
            public const string DCRUNTIMEOBJECTTYPE = "dcruntimeobjecttype";
            public const string DETAILMESSAGE = "detailmessage";
            public const string FLAGS = "flags";
        }
    }
}
