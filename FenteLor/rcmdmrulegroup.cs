/*
 * Maps one row of the rcmdmrulegroup table onto a serializable DataObject; the row has an integer
 * key and two fixed-width character columns. It follows the same pattern as rcmdmrmkreftoexpr. A
 * static TableDefinition from initTableDef feeds Columns, GetTableDefinition and the field
 * mapping. Setters pass the column name to setFieldIfDifferent, and SetMaxnumKey assigns the key
 * only while it is zero. Its key column has the same name as rcmdmrmkreftoexpr's indexed
 * rcmdmrulegrpnum column.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;


namespace FenteLor
{
    [Serializable]
    public sealed class rcmdmrulegroup : DataObject
    {
        private long _rcmdmrulegrpnum;
        /// <summary>
        /// Both string fields start at the shared default string rather than null, so a new object
        /// never holds null text until a caller assigns it.
        /// </summary>
        private string _rcmdmrgname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _description = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        /// <summary>
        /// Built once by the static initializer and read by the nested Columns class, which forces
        /// this initializer to run first.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// This class represents the underlying database columns for table "rcmdmrulegroup".
        /// You may use this class statically for static operations, or create a field and instantiate it as an instance.
        /// Using this class allows developers to property reference column names when building queries.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RCMDMRULEGRPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("rcmdmrulegrpnum", _tableDef);
            /// <summary>
            /// Character columns use CharColumn, while the key uses IntegerColumn. These types must
            /// agree with the DataType values given in initTableDef.
            /// </summary>
            public static readonly CharColumn RCMDMRGNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("rcmdmrgname", _tableDef);
            public static readonly CharColumn DESCRIPTION = Meldanix.Data.DatabaseColumn.Create<CharColumn>("description", _tableDef);
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { RCMDMRULEGRPNUM, RCMDMRGNAME, DESCRIPTION });
        }

        /// <summary>
        /// This class represents the column names for table "rcmdmrulegroup".
        /// You may use this class statically for static operations, or create a field and instantiate it as an instance.
        /// Using this class allows developers to property reference column names when building queries.
        /// </summary>
        public static class ColumnNames
        {
            public const string RCMDMRULEGRPNUM = "rcmdmrulegrpnum";
            public const string RCMDMRGNAME = "rcmdmrgname";
            public const string DESCRIPTION = "description";
        }

        public long rcmdmrulegrpnum
        {
            get { return _rcmdmrulegrpnum; }
            set { setFieldIfDifferent(ref _rcmdmrulegrpnum, value, "rcmdmrulegrpnum"); }
        }

        public String rcmdmrgname
        {
            get { return _rcmdmrgname; }
            // The column name string must match ColumnNames.RCMDMRGNAME.
            set { setFieldIfDifferent(ref _rcmdmrgname, value, "rcmdmrgname"); }
        }

        public String description
        {
            get { return _description; }
            set { setFieldIfDifferent(ref _description, value, "description"); }
        }

        public static string TableName
        {
            // Caches the class name, which equals the table name given in initTableDef.
            get { return _tableName ?? (_tableName = typeof(rcmdmrulegroup).Name); }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the backing fields by reference, in the same order as Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmdmrulegrpnum, Columns.RCMDMRULEGRPNUM);
                objectMapper.MapColumn(ref _rcmdmrgname, Columns.RCMDMRGNAME);
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero marks an unsaved object. A fresh group with key 0 gets a generated key, while
            // one holding 7 keeps 7.
            if (this.rcmdmrulegrpnum == 0)
            {
                this.rcmdmrulegrpnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMDMRuleGroup);
            }
        }

        public override Boolean UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cols = new ColumnDefinition[3];
            cols[0] = new Meldanix.Data.ColumnDefinition("rcmdmrulegrpnum", DataType.Integer);
            cols[0].Property = "_rcmdmrulegrpnum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            // The nonzero MaxNumKey appears only on the key column.
            cols[0].MaxNumKey = 1382;
            // Width is 100 characters for the name, against 255 for description below.
            cols[1] = new Meldanix.Data.ColumnDefinition("rcmdmrgname", DataType.Char, 100);
            cols[1].Property = "_rcmdmrgname";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new Meldanix.Data.ColumnDefinition("description", DataType.Char, 255);
            cols[2].Property = "_description";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            IndexDefinition[] pi = new IndexDefinition[1];
            // The unique index on the key is this table's only index.
            pi[0] = new Meldanix.Data.IndexDefinition("rcmdmrulegroup1", new ColumnDefinition[] { cols[0] }, DbSpace.Main);
            pi[0].IsUnique = true;
            return new TableDefinition("rcmdmrulegroup", cols, pi, DbSpace.Main, typeof(rcmdmrulegroup), "dranerel");
        }

    }
}
