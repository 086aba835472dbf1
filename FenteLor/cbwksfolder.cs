/*
 * Maps one row of the cbwksfolder table, a numeric key and a name, to a serializable data object
 * built the same way as cbwksattr. The table definition is built once when the type is
 * initialized, and the Columns fields are created against it. InitializeColumns binds the two
 * backing fields for loading and saving, and SetMaxnumKey supplies the key from the legacy
 * generator while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class cbwksfolder : DataObject
    {
        #region Columns

        /// <summary>
        /// Creating these columns reads _tableDef, so the outer type's static initializer has built
        /// the definition before they exist.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn CBFOLDERNUM = DatabaseColumn.Create<IntegerColumn>(
                "cbfoldernum",
                _tableDef);

            public static readonly CharColumn CBFOLDERNAME = DatabaseColumn.Create<CharColumn>(
                "cbfoldername",
                _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                CBFOLDERNUM,
                CBFOLDERNAME,
            });
        }

        #endregion

        #region ColumnNames

        /// <summary>
        /// Must match the strings in Columns and initTableDef, since setters report changes by
        /// these names.
        /// </summary>
        public static class ColumnNames
        {
            public const string CBFOLDERNUM = "cbfoldernum";
            public const string CBFOLDERNAME = "cbfoldername";
        }

        #endregion

        #region Column Properties

        private long _cbfoldernum;

        private string _cbfoldername = Default.ONBASE_DEFAULT_STRING;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long cbfoldernum
        {
            get { return _cbfoldernum; }
            // The setter passes the field by ref with its column name, leaving the store to
            // setFieldIfDifferent.
            set { setFieldIfDifferent(ref _cbfoldernum, value, ColumnNames.CBFOLDERNUM); }
        }

        public string cbfoldername
        {
            get { return _cbfoldername; }
            set { setFieldIfDifferent(ref _cbfoldername, value, ColumnNames.CBFOLDERNAME); }
        }
        #endregion

        #region Additional Properties

        private static string _tableName = null;

        /// <summary>
        /// Returns the class name, "cbwksfolder", which matches the table name given in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof (cbwksfolder).Name;

                return _tableName;
            }
        }

        #endregion

        #region Constructor

        public cbwksfolder()
        {
        }

        #endregion

        #region TableDefinition

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds both backing fields by ref in the same order as the column definitions.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _cbfoldernum, Columns.CBFOLDERNUM);
                    objectMapper.MapColumn(ref _cbfoldername, Columns.CBFOLDERNAME);
                });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A nonzero key, whether loaded or set by the caller, is left alone; only 0 triggers
            // generation from the CBFolderNum legacy key.
            if (cbfoldernum == 0)
            {
                cbfoldernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CBFolderNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[2];

            columns[0] = new ColumnDefinition("cbfoldernum", DataType.INT);
            // The Property string must match the private field name exactly.
            columns[0].Property = "_cbfoldernum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // As in cbwksattr, only the primary key column carries a nonzero MaxNumKey.
            columns[0].MaxNumKey = 295;

            // Folder names are limited to 100 characters, against 255 for attribute names.
            columns[1] = new ColumnDefinition("cbfoldername", DataType.CHAR, 100);
            columns[1].Property = "_cbfoldername";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            // Only the primary key is indexed here.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("cbwksfolder1", new ColumnDefinition[] {columns[0]}, DbSpace.TextIndex),
            };

            // Stored in the TextIndex area and owned by "dranerel", alongside cbwksattr.
            return new TableDefinition("cbwksfolder", columns, indexes, DbSpace.TextIndex, typeof(cbwksfolder), "dranerel");
        }

        #endregion
    }
}
