/*
 * Maps one row of the cbwksattr table to a serializable data object with six columns, keyed by
 * attributenum and tied to a template through wkstemplatenum. The static table definition is built
 * once by initTableDef when the type is initialized. The Columns fields, the ColumnNames
 * constants, the backing fields and the column definitions all repeat the same six column names,
 * so a rename must touch each of them. InitializeColumns binds each backing field to its column
 * for loading and saving, while property setters report changes by column name. SetMaxnumKey fills
 * in the primary key while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class cbwksattr : DataObject
    {
        #region Columns

        /// <summary>
        /// Each column is created against _tableDef, so reading any of these fields first runs
        /// cbwksattr's static initializer and builds the table definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ATTRIBUTENUM = DatabaseColumn.Create<IntegerColumn>(
                "attributenum",
                _tableDef);

            public static readonly IntegerColumn WKSTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(
                "wkstemplatenum",
                _tableDef);

            public static readonly CharColumn ATTRIBUTENAME = DatabaseColumn.Create<CharColumn>(
                "attributename",
                _tableDef);

            public static readonly IntegerColumn ATTRDATATYPE = DatabaseColumn.Create<IntegerColumn>(
                "attrdatatype",
                _tableDef);

            public static readonly IntegerColumn DATALENGTH = DatabaseColumn.Create<IntegerColumn>(
                "datalength",
                _tableDef);

            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(
                "seqnum",
                _tableDef);

            /// <summary>
            /// All lists the six columns in the same order as the column definitions in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                ATTRIBUTENUM,
                WKSTEMPLATENUM,
                ATTRIBUTENAME,
                ATTRDATATYPE,
                DATALENGTH,
                SEQNUM,
            });
        }

        #endregion

        #region ColumnNames

        /// <summary>
        /// These strings are the names passed to setFieldIfDifferent and must equal the names used
        /// in Columns and in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string ATTRIBUTENUM = "attributenum";
            public const string WKSTEMPLATENUM = "wkstemplatenum";
            public const string ATTRIBUTENAME = "attributename";
            public const string ATTRDATATYPE = "attrdatatype";
            public const string DATALENGTH = "datalength";
            public const string SEQNUM = "seqnum";
        }

        #endregion

        #region Column Properties

        private long _attributenum;

        private long _wkstemplatenum;

        /// <summary>
        /// The long fields start at 0, but the name starts from the shared default string constant.
        /// </summary>
        private string _attributename = Default.ONBASE_DEFAULT_STRING;

        private long _attrdatatype;

        private long _datalength;

        private long _seqnum;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long attributenum
        {
            get { return _attributenum; }
            // Each setter passes its backing field by ref along with its column name instead of
            // assigning directly, and setFieldIfDifferent decides the store; every property below
            // follows the same pattern.
            set { setFieldIfDifferent(ref _attributenum, value, ColumnNames.ATTRIBUTENUM); }
        }

        public long wkstemplatenum
        {
            get { return _wkstemplatenum; }
            set { setFieldIfDifferent(ref _wkstemplatenum, value, ColumnNames.WKSTEMPLATENUM); }
        }

        public string attributename
        {
            get { return _attributename; }
            set { setFieldIfDifferent(ref _attributename, value, ColumnNames.ATTRIBUTENAME); }
        }

        public long attrdatatype
        {
            get { return _attrdatatype; }
            set { setFieldIfDifferent(ref _attrdatatype, value, ColumnNames.ATTRDATATYPE); }
        }

        public long datalength
        {
            get { return _datalength; }
            set { setFieldIfDifferent(ref _datalength, value, ColumnNames.DATALENGTH); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
        }
        #endregion

        #region Additional Properties

        private static string _tableName = null;

        /// <summary>
        /// Built on first read from the class name, so it returns "cbwksattr", the same string
        /// given as the table name in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof (cbwksattr).Name;

                return _tableName;
            }
        }

        #endregion

        #region Constructor

        public cbwksattr()
        {
        }

        #endregion

        #region TableDefinition

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives each backing field by ref, so it can read and write the private
            // fields directly; the six calls follow the column order of initTableDef.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _attributenum, Columns.ATTRIBUTENUM);
                    objectMapper.MapColumn(ref _wkstemplatenum, Columns.WKSTEMPLATENUM);
                    objectMapper.MapColumn(ref _attributename, Columns.ATTRIBUTENAME);
                    objectMapper.MapColumn(ref _attrdatatype, Columns.ATTRDATATYPE);
                    objectMapper.MapColumn(ref _datalength, Columns.DATALENGTH);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced, so a key set by the caller is kept and a second call
            // draws no new key: a new object with attributenum 0 gets a generated value, while one
            // set to 42 stays 42.
            if (attributenum == 0)
            {
                attributenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AttributeNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // Each definition's Property string must match the private field name exactly, for
            // example "_attributenum" for _attributenum.
            ColumnDefinition[] columns = new ColumnDefinition[6];

            columns[0] = new ColumnDefinition("attributenum", DataType.INT);
            columns[0].Property = "_attributenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the primary key column gets a nonzero MaxNumKey; every other column uses 0.
            columns[0].MaxNumKey = 219;

            columns[1] = new ColumnDefinition("wkstemplatenum", DataType.INT);
            columns[1].Property = "_wkstemplatenum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            // attributename is the only character column and is sized at 255.
            columns[2] = new ColumnDefinition("attributename", DataType.CHAR, 255);
            columns[2].Property = "_attributename";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;

            columns[3] = new ColumnDefinition("attrdatatype", DataType.INT);
            columns[3].Property = "_attrdatatype";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;

            columns[4] = new ColumnDefinition("datalength", DataType.INT);
            columns[4].Property = "_datalength";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            columns[5] = new ColumnDefinition("seqnum", DataType.INT);
            columns[5].Property = "_seqnum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;

            // cbwksattr1 covers the primary key alone and cbwksattr2 covers wkstemplatenum alone.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("cbwksattr1", new ColumnDefinition[] {columns[0]}, DbSpace.TextIndex),
                new IndexDefinition("cbwksattr2", new ColumnDefinition[] {columns[1]}, DbSpace.TextIndex),
            };

            // The table is stored in the TextIndex area and owned by "dranerel"; the indexes are placed
            // in the same area.
            return new TableDefinition("cbwksattr", columns, indexes, DbSpace.TextIndex, typeof(cbwksattr), "dranerel");
        }

        #endregion
    }
}
