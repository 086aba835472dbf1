/*
 * Maps one row of the three-column giplaceholder table, a key, a name and flags, onto a
 * serializable DataObject. The properties write through setFieldIfDifferent, and InitializeColumns
 * binds the same fields by reference to the Columns handles built on the static _tableDef.
 * SetMaxnumKey fills giplaceholdernum from KeyGenerator while it is 0.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    #region GIPlaceholder class

    [Serializable]
    public sealed class giplaceholder : DataObject
    {
        #region Public constructors

        public giplaceholder() : base()
        {
        }

        #endregion

        #region Public fields

        /// <summary>
        /// Primary key column; 0 until assigned, which is the state SetMaxnumKey checks for.
        /// </summary>
        private long _giplaceholdernum;
        /// <summary>
        /// Starts at the shared default string, and maps to a Char column of length 50.
        /// </summary>
        private string _giplaceholdername = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        public long giplaceholdernum
        {
            get { return _giplaceholdernum; }
            set { setFieldIfDifferent(ref _giplaceholdernum, value, "giplaceholdernum"); }
        }

        public string giplaceholdername
        {
            get { return _giplaceholdername; }
            set { setFieldIfDifferent( ref _giplaceholdername, value, "giplaceholdername" ); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        #endregion

        /// <summary>
        /// Built once by initTableDef and shared by every instance and by the Columns handles.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private static string _tableName;

        /// <summary>
        /// Caches typeof(giplaceholder).Name, which is "giplaceholder", on first read; it equals
        /// the table name in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName is null)
                {
                    _tableName = typeof(giplaceholder).Name;
                }

                return _tableName;
            }
        }
        public static class Columns
        {
            public static readonly IntegerColumn GIPLACEHOLDERNUM = DatabaseColumn.Create<IntegerColumn>("giplaceholdernum", _tableDef);
            public static readonly CharColumn GIPLACEHOLDERNAME = DatabaseColumn.Create<CharColumn>("giplaceholdername", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { GIPLACEHOLDERNUM, GIPLACEHOLDERNAME, FLAGS });
        }

        public static class ColumnNames
        {
            public const string GIPLACEHOLDERNUM = "giplaceholdernum";
            public const string GIPLACEHOLDERNAME = "giplaceholdername";
            public const string FLAGS = "flags";
        }

         /// <summary>
         /// Binds all three fields by reference, in the same order as Columns.All, so the mapper
         /// does not go through the setters.
         /// </summary>
         protected override void InitializeColumns(DatabaseColumnBuilder builder)
            => builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _giplaceholdernum, Columns.GIPLACEHOLDERNUM);
                objectMapper.MapColumn( ref _giplaceholdername, Columns.GIPLACEHOLDERNAME );
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A nonzero key is left alone. A new object gets a generated key on its first call,
            // and later calls do nothing.
            if (giplaceholdernum == 0)
            {
                giplaceholdernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIPlaceholderNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        #region Table definition

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[3];
            columns[0] = new ColumnDefinition("giplaceholdernum", DataType.Integer);
            columns[0].Property = "_giplaceholdernum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 753;
            columns[1] = new ColumnDefinition("giplaceholdername", DataType.Char, 50L);
            columns[1].Property = "_giplaceholdername";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("flags", DataType.Integer);
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // A single unique index on the key; neither the name nor flags is indexed.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("giplaceholder1", new ColumnDefinition[] {
            columns[0]}, DbSpace.Indexes);
            indexes[0].IsUnique = true;
            return new TableDefinition("giplaceholder", columns, indexes, DbSpace.Indexes, typeof(giplaceholder), "dranerel");
        }

        #endregion
    }
    #endregion
}
