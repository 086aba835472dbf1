/*
 * Maps rows of the encryptionkey table onto an object with eight fields for the Meldanix.Data
 * layer. A static table definition is built once by initTableDef. It lists the columns, a primary
 * key on encryptkeynum and a unique index. The nested Columns class creates typed column handles
 * from that definition, and InitializeColumns binds each backing field to its handle. Property
 * setters route every change through setFieldIfDifferent with the column's name, and SetMaxnumKey
 * fills in the primary key from a generator while it is still zero.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    [Serializable]
    public sealed class encryptionkey : DataObject
    {
        #region Table Definition
        /// <summary>
        /// Built by initTableDef during static initialization. Columns reads this field, so
        /// initTableDef must not touch Columns. If it did, the handles would be created while this
        /// field is still null.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the shared static definition, so every instance describes the same table.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() 
        {
            return encryptionkey._tableDef;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Primary key. Zero means no key has been assigned yet, and SetMaxnumKey uses that to
        /// decide whether to generate one.
        /// </summary>
        private long _encryptkeynum;
        public long encryptkeynum
        {
            get { return _encryptkeynum; }
            // Each setter passes its column's name as text. Keep that text equal to the name used
            // in initTableDef and ColumnNames when renaming anything.
            set { setFieldIfDifferent(ref _encryptkeynum, value, "encryptkeynum"); }
        }

        /// <summary>
        /// Starts at the library's default string rather than null. The column is defined in
        /// initTableDef as Char with length 255.
        /// </summary>
        private string _encryptkeydata = Common.Default.ONBASE_DEFAULT_STRING;
        public string encryptkeydata
        {
            get { return _encryptkeydata; }
            set { setFieldIfDifferent(ref _encryptkeydata, value, "encryptkeydata"); }
        }

        private long _encryptdatatype;
        public long encryptdatatype
        {
            get { return _encryptdatatype; }
            set { setFieldIfDifferent(ref _encryptdatatype, value, "encryptdatatype"); }
        }

        /// <summary>
        /// dataidentifier1, dataidentifier2 and encryptdatatype together make up the unique index
        /// encryptionkey2, so no two rows can share all three values.
        /// </summary>
        private long _dataidentifier1;
        public long dataidentifier1
        {
            get { return _dataidentifier1; }
            set { setFieldIfDifferent(ref _dataidentifier1, value, "dataidentifier1"); }
        }

        private long _dataidentifier2;
        public long dataidentifier2
        {
            get { return _dataidentifier2; }
            set { setFieldIfDifferent(ref _dataidentifier2, value, "dataidentifier2"); }
        }

        private long _flags;
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private long _encryptiontype;
        public long encryptiontype
        {
            get { return _encryptiontype; }
            set { setFieldIfDifferent(ref _encryptiontype, value, "encryptiontype"); }
        }

        private long _cryptotype;
        public long cryptotype
        {
            get { return _cryptotype; }
            set { setFieldIfDifferent(ref _cryptotype, value, "cryptotype"); }
        }

        #endregion

        #region TableName Constant

        static string _tableName;

        public static string TableName
        {
            get
            {
                // Computed from the class name on first read and then cached. Renaming the class
                // changes this value, which would then no longer match the "encryptionkey" literal
                // passed to TableDefinition.
                if (_tableName == null) _tableName = typeof(encryptionkey).Name;
                return _tableName;
            }
        }
        #endregion

        #region Column Initialization
        /// <summary>
        /// Hands the mapper each backing field by reference, paired with its typed handle from
        /// Columns, so writes made through these references skip setFieldIfDifferent. A new column
        /// has to be added here as well as in the properties, initTableDef, Columns and
        /// ColumnNames.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _encryptkeynum, Columns.ENCRYPTKEYNUM);
                objectMapper.MapColumn(ref _encryptkeydata, Columns.ENCRYPTKEYDATA);
                objectMapper.MapColumn(ref _encryptdatatype, Columns.ENCRYPTDATATYPE);
                objectMapper.MapColumn(ref _dataidentifier1, Columns.DATAIDENTIFIER1);
                objectMapper.MapColumn(ref _dataidentifier2, Columns.DATAIDENTIFIER2);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _encryptiontype, Columns.ENCRYPTIONTYPE);
                objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
            });
        }
        #endregion

        #region SetMaxNumKey

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. An object already holding key 42 keeps 42. A new object
            // at 0 gets a value from KeyGenerator for the given data source under
            // LegacyKeys.EncryptKeyNum. The assignment goes through the property setter.
            if (encryptkeynum == 0)
            {
                encryptkeynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EncryptKeyNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        #region Table Definition
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columns filled in below. The index
            // definitions refer to columns by their array position, so reordering entries changes
            // which columns those indexes cover.
            ColumnDefinition[] colsENCRYPTIONKEY = new ColumnDefinition[8];

            colsENCRYPTIONKEY[0] = new ColumnDefinition("encryptkeynum", DataType.Int);
            colsENCRYPTIONKEY[0].Property = "_encryptkeynum";
            colsENCRYPTIONKEY[0].IsPrimary = true;
            colsENCRYPTIONKEY[0].IsIdentity = false;
            // Only the key column gets a nonzero MaxNumKey; every other column sets 0.
            colsENCRYPTIONKEY[0].MaxNumKey = 512;

            colsENCRYPTIONKEY[1] = new ColumnDefinition("encryptkeydata", DataType.Char, 255);
            colsENCRYPTIONKEY[1].Property = "_encryptkeydata";
            colsENCRYPTIONKEY[1].IsPrimary = false;
            colsENCRYPTIONKEY[1].IsIdentity = false;
            colsENCRYPTIONKEY[1].MaxNumKey = 0;

            colsENCRYPTIONKEY[2] = new ColumnDefinition("encryptdatatype", DataType.Int);
            colsENCRYPTIONKEY[2].Property = "_encryptdatatype";
            colsENCRYPTIONKEY[2].IsPrimary = false;
            colsENCRYPTIONKEY[2].IsIdentity = false;
            colsENCRYPTIONKEY[2].MaxNumKey = 0;

            colsENCRYPTIONKEY[3] = new ColumnDefinition("dataidentifier1", DataType.Int);
            colsENCRYPTIONKEY[3].Property = "_dataidentifier1";
            colsENCRYPTIONKEY[3].IsPrimary = false;
            colsENCRYPTIONKEY[3].IsIdentity = false;
            colsENCRYPTIONKEY[3].MaxNumKey = 0;

            colsENCRYPTIONKEY[4] = new ColumnDefinition("dataidentifier2", DataType.Int);
            colsENCRYPTIONKEY[4].Property = "_dataidentifier2";
            colsENCRYPTIONKEY[4].IsPrimary = false;
            colsENCRYPTIONKEY[4].IsIdentity = false;
            colsENCRYPTIONKEY[4].MaxNumKey = 0;

            colsENCRYPTIONKEY[5] = new ColumnDefinition("flags", DataType.Int);
            colsENCRYPTIONKEY[5].Property = "_flags";
            colsENCRYPTIONKEY[5].IsPrimary = false;
            colsENCRYPTIONKEY[5].IsIdentity = false;
            colsENCRYPTIONKEY[5].MaxNumKey = 0;

            colsENCRYPTIONKEY[6] = new ColumnDefinition("encryptiontype", DataType.Int);
            colsENCRYPTIONKEY[6].Property = "_encryptiontype";
            colsENCRYPTIONKEY[6].IsPrimary = false;
            colsENCRYPTIONKEY[6].IsIdentity = false;
            colsENCRYPTIONKEY[6].MaxNumKey = 0;

            colsENCRYPTIONKEY[7] = new ColumnDefinition("cryptotype", DataType.Int);
            colsENCRYPTIONKEY[7].Property = "_cryptotype";
            colsENCRYPTIONKEY[7].IsPrimary = false;
            colsENCRYPTIONKEY[7].IsIdentity = false;
            colsENCRYPTIONKEY[7].MaxNumKey = 0;

            IndexDefinition[] idxENCRYPTIONKEY = new IndexDefinition[2];

            // Single-column index on the primary key column; IsUnique is not set for it.
            idxENCRYPTIONKEY[0] = new IndexDefinition("encryptionkey1", new ColumnDefinition[] { colsENCRYPTIONKEY[0] }, DbSpace.Data);

            // The unique index takes positions 3, 4 and 2 of the array above, in that order:
            // dataidentifier1, dataidentifier2, encryptdatatype.
            idxENCRYPTIONKEY[1] = new IndexDefinition("encryptionkey2", new ColumnDefinition[] { colsENCRYPTIONKEY[3], colsENCRYPTIONKEY[4], colsENCRYPTIONKEY[2] }, DbSpace.Data);
            idxENCRYPTIONKEY[1].IsUnique = true;

            // Combines the literal table name, the column and index arrays, the data space and the
            // mapped type into the single definition returned to the static field.
            return new TableDefinition("encryptionkey", colsENCRYPTIONKEY, idxENCRYPTIONKEY, DbSpace.Data, typeof(encryptionkey), "dranerel");
        }
        #endregion Table Definition

        #region Columns
        public static class Columns
        {
            /// <summary>
            /// Each handle is created from _tableDef by column name, so that name must exist in
            /// initTableDef. Reading any member here first runs the outer class's static
            /// initialization, which builds _tableDef.
            /// </summary>
            public static readonly IntegerColumn ENCRYPTKEYNUM = DatabaseColumn.Create<IntegerColumn>("encryptkeynum", _tableDef);
            public static readonly CharColumn ENCRYPTKEYDATA = DatabaseColumn.Create<CharColumn>("encryptkeydata", _tableDef);
            public static readonly IntegerColumn ENCRYPTDATATYPE = DatabaseColumn.Create<IntegerColumn>("encryptdatatype", _tableDef);
            public static readonly IntegerColumn DATAIDENTIFIER1 = DatabaseColumn.Create<IntegerColumn>("dataidentifier1", _tableDef);
            public static readonly IntegerColumn DATAIDENTIFIER2 = DatabaseColumn.Create<IntegerColumn>("dataidentifier2", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn ENCRYPTIONTYPE = DatabaseColumn.Create<IntegerColumn>("encryptiontype", _tableDef);
            public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
            /// <summary>
            /// All holds the eight handles in the same order as the table definition.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ENCRYPTKEYNUM,
                                                                          ENCRYPTKEYDATA,
                                                                          ENCRYPTDATATYPE,
                                                                          DATAIDENTIFIER1,
                                                                          DATAIDENTIFIER2,
                                                                          FLAGS,
                                                                          ENCRYPTIONTYPE,
                                                                          CRYPTOTYPE });
        }
        #endregion Columns

        #region ColumnNames
        public static class ColumnNames
        {
            /// <summary>
            /// The same column names as compile-time constants, usable where a constant is
            /// required, such as switch labels or attribute arguments.
            /// </summary>
            public const string ENCRYPTKEYNUM = "encryptkeynum";
            public const string ENCRYPTKEYDATA = "encryptkeydata";
            public const string ENCRYPTDATATYPE = "encryptdatatype";
            public const string DATAIDENTIFIER1 = "dataidentifier1";
            public const string DATAIDENTIFIER2 = "dataidentifier2";
            public const string FLAGS = "flags";
            public const string ENCRYPTIONTYPE = "encryptiontype";
            public const string CRYPTOTYPE = "cryptotype";
        }
        #endregion ColumnNames
    }
}
