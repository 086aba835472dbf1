/*
 * Maps rows of the encryptionkeyhist table onto an object for the Meldanix.Data layer. The table
 * has six columns, the encryptionkey columns minus flags and cryptotype. It follows the same
 * pattern: a static table definition built once, typed handles in Columns derived from it, and
 * InitializeColumns binding backing fields to those handles. Unlike encryptionkey, no column is
 * primary and SetMaxnumKey does nothing, so encryptkeynum keeps whatever value it was given. The
 * only index is a unique one over encryptdatatype, dataidentifier1 and dataidentifier2.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{
    [Serializable]
    public sealed class encryptionkeyhist : DataObject
    {
        #region Table Definition
        /// <summary>
        /// initTableDef runs during static initialization and must not read Columns, because the
        /// Columns handles are created from this field.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition() 
        {
            return encryptionkeyhist._tableDef;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Not a primary key in this table, and SetMaxnumKey never generates it. No index defined
        /// here covers it, so repeated values are not rejected by the definition.
        /// </summary>
        private long _encryptkeynum;
        public long encryptkeynum
        {
            get { return _encryptkeynum; }
            set { setFieldIfDifferent(ref _encryptkeynum, value, "encryptkeynum"); }
        }

        /// <summary>
        /// Starts at the library's default string instead of null. The column is defined as Char
        /// with length 255.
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
        /// Together with encryptdatatype and dataidentifier2, this column forms the unique index
        /// encryptionkeyhist1, so at most one row exists per combination of the three.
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

        private long _encryptiontype;
        public long encryptiontype
        {
            get { return _encryptiontype; }
            set { setFieldIfDifferent(ref _encryptiontype, value, "encryptiontype"); }
        }

        #endregion

        #region TableName Constant

        static string _tableName;

        public static string TableName
        {
            get
            {
                // Cached type name, which matches the "encryptionkeyhist" literal only while the
                // class keeps this name.
                if (_tableName == null) _tableName = typeof(encryptionkeyhist).Name;
                return _tableName;
            }
        }
        #endregion

        #region Column Initialization
        /// <summary>
        /// Binds the six backing fields by reference. The flags and cryptotype values that an
        /// encryptionkey row carries have no column here.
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
                objectMapper.MapColumn(ref _encryptiontype, Columns.ENCRYPTIONTYPE);
            });
        }
        #endregion

        #region SetMaxNumKey

        /// <summary>
        /// Empty on purpose in effect: no key is generated, so the object is stored with the
        /// encryptkeynum it already holds, which is 0 if never set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        #region Table Definition
        internal static TableDefinition initTableDef()
        {
            // Six columns, each with IsPrimary false and MaxNumKey 0.
            ColumnDefinition[] colsENCRYPTIONKEYHIST = new ColumnDefinition[6];

            colsENCRYPTIONKEYHIST[0] = new ColumnDefinition("encryptkeynum", DataType.Int);
            colsENCRYPTIONKEYHIST[0].Property = "_encryptkeynum";
            colsENCRYPTIONKEYHIST[0].IsPrimary = false;
            colsENCRYPTIONKEYHIST[0].IsIdentity = false;
            colsENCRYPTIONKEYHIST[0].MaxNumKey = 0;

            colsENCRYPTIONKEYHIST[1] = new ColumnDefinition("encryptkeydata", DataType.Char, 255);
            colsENCRYPTIONKEYHIST[1].Property = "_encryptkeydata";
            colsENCRYPTIONKEYHIST[1].IsPrimary = false;
            colsENCRYPTIONKEYHIST[1].IsIdentity = false;
            colsENCRYPTIONKEYHIST[1].MaxNumKey = 0;

            colsENCRYPTIONKEYHIST[2] = new ColumnDefinition("encryptdatatype", DataType.Int);
            colsENCRYPTIONKEYHIST[2].Property = "_encryptdatatype";
            colsENCRYPTIONKEYHIST[2].IsPrimary = false;
            colsENCRYPTIONKEYHIST[2].IsIdentity = false;
            colsENCRYPTIONKEYHIST[2].MaxNumKey = 0;

            colsENCRYPTIONKEYHIST[3] = new ColumnDefinition("dataidentifier1", DataType.Int);
            colsENCRYPTIONKEYHIST[3].Property = "_dataidentifier1";
            colsENCRYPTIONKEYHIST[3].IsPrimary = false;
            colsENCRYPTIONKEYHIST[3].IsIdentity = false;
            colsENCRYPTIONKEYHIST[3].MaxNumKey = 0;

            colsENCRYPTIONKEYHIST[4] = new ColumnDefinition("dataidentifier2", DataType.Int);
            colsENCRYPTIONKEYHIST[4].Property = "_dataidentifier2";
            colsENCRYPTIONKEYHIST[4].IsPrimary = false;
            colsENCRYPTIONKEYHIST[4].IsIdentity = false;
            colsENCRYPTIONKEYHIST[4].MaxNumKey = 0;

            colsENCRYPTIONKEYHIST[5] = new ColumnDefinition("encryptiontype", DataType.Int);
            colsENCRYPTIONKEYHIST[5].Property = "_encryptiontype";
            colsENCRYPTIONKEYHIST[5].IsPrimary = false;
            colsENCRYPTIONKEYHIST[5].IsIdentity = false;
            colsENCRYPTIONKEYHIST[5].MaxNumKey = 0;

            IndexDefinition[] idxENCRYPTIONKEYHIST = new IndexDefinition[1];

            // Column order here is encryptdatatype, dataidentifier1, dataidentifier2. That differs
            // from the order of encryptionkey's unique index over the same three columns.
            idxENCRYPTIONKEYHIST[0] = new IndexDefinition("encryptionkeyhist1", new ColumnDefinition[] { colsENCRYPTIONKEYHIST[2], colsENCRYPTIONKEYHIST[3], colsENCRYPTIONKEYHIST[4] }, DbSpace.Data);
            idxENCRYPTIONKEYHIST[0].IsUnique = true;

            return new TableDefinition("encryptionkeyhist", colsENCRYPTIONKEYHIST, idxENCRYPTIONKEYHIST, DbSpace.Data, typeof(encryptionkeyhist), "dranerel");
        }
        #endregion Table Definition

        #region Columns
        public static class Columns
        {
            /// <summary>
            /// Handles are looked up in _tableDef by name, so each name must exist in initTableDef.
            /// First access runs the outer class's static initialization.
            /// </summary>
            public static readonly IntegerColumn ENCRYPTKEYNUM = DatabaseColumn.Create<IntegerColumn>("encryptkeynum", _tableDef);
            public static readonly CharColumn ENCRYPTKEYDATA = DatabaseColumn.Create<CharColumn>("encryptkeydata", _tableDef);
            public static readonly IntegerColumn ENCRYPTDATATYPE = DatabaseColumn.Create<IntegerColumn>("encryptdatatype", _tableDef);
            public static readonly IntegerColumn DATAIDENTIFIER1 = DatabaseColumn.Create<IntegerColumn>("dataidentifier1", _tableDef);
            public static readonly IntegerColumn DATAIDENTIFIER2 = DatabaseColumn.Create<IntegerColumn>("dataidentifier2", _tableDef);
            public static readonly IntegerColumn ENCRYPTIONTYPE = DatabaseColumn.Create<IntegerColumn>("encryptiontype", _tableDef);
            /// <summary>
            /// All holds the six handles in the same order as the table definition.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ENCRYPTKEYNUM,
                                                                          ENCRYPTKEYDATA,
                                                                          ENCRYPTDATATYPE,
                                                                          DATAIDENTIFIER1,
                                                                          DATAIDENTIFIER2,
                                                                          ENCRYPTIONTYPE });
        }
        #endregion Columns

        #region ColumnNames
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time constants for the six column names, matching the strings used in
            /// initTableDef and the setters.
            /// </summary>
            public const string ENCRYPTKEYNUM = "encryptkeynum";
            public const string ENCRYPTKEYDATA = "encryptkeydata";
            public const string ENCRYPTDATATYPE = "encryptdatatype";
            public const string DATAIDENTIFIER1 = "dataidentifier1";
            public const string DATAIDENTIFIER2 = "dataidentifier2";
            public const string ENCRYPTIONTYPE = "encryptiontype";
        }
        #endregion ColumnNames
    }
}
