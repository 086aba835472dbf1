/*
 * Maps a row of the rcmsefconfig table onto an object: a generated primary key rcmsefconfignum, a
 * 50-character name rcmsefname and an obblobnum value under the same column name that
 * rcmsefblobtbl uses. Fields, properties, the nested Columns and ColumnNames classes and the map
 * action in InitializeColumns follow one pattern. They are all built around the static _tableDef
 * that initTableDef creates at type initialization. SetMaxnumKey fills the key from KeyGenerator
 * only while it is 0.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class rcmsefconfig : DataObject
    {
        #region Public Classes
        public static class Columns
        {
            public static readonly IntegerColumn RCMSEFCONFIGNUM = DatabaseColumn.Create<IntegerColumn>(
                "rcmsefconfignum",
                _tableDef);
            public static readonly CharColumn RCMSEFNAME = DatabaseColumn.Create<CharColumn>(
                "rcmsefname",
                _tableDef);
            /// <summary>
            /// Holds a number under the same column name as rcmsefblobtbl's obblobnum. This class
            /// does not read that table.
            /// </summary>
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(
                "obblobnum",
                _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                RCMSEFCONFIGNUM,
                RCMSEFNAME,
                OBBLOBNUM);
        }
        
        public static class ColumnNames
        {
            public const string RCMSEFCONFIGNUM = "rcmsefconfignum";
            public const string RCMSEFNAME = "rcmsefname";
            public const string OBBLOBNUM = "obblobnum";
        }
        #endregion

        #region Protected Methods
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Primary key, where 0 means unassigned to SetMaxnumKey.
        /// </summary>
        public long rcmsefconfignum
        {
            get { return _rcmsefconfignum; }
            set { setFieldIfDifferent(ref _rcmsefconfignum, value, "rcmsefconfignum"); }
        }

        public string rcmsefname
        {
            get { return _rcmsefname; }
            set { setFieldIfDifferent(ref _rcmsefname, value, "rcmsefname"); }
        }

        public long obblobnum
        {
            get { return _obblobnum; }
            set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
        }

        /// <summary>
        /// Lazily yields the class name, rcmsefconfig, which matches the literal given to
        /// TableDefinition.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmsefconfig).Name;
                }
                return _tableName; 
            }
        }
        #endregion

        #region Protected Methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmsefconfignum, Columns.RCMSEFCONFIGNUM);
                objectMapper.MapColumn(ref _rcmsefname, Columns.RCMSEFNAME);
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
            });
        }

        /// <summary>
        /// Example: a freshly constructed object has rcmsefconfignum 0, so the first call assigns a
        /// key generated for dataSourceName under RevenueCycleManagementSefConfigNum. An object
        /// already holding key 17 keeps 17.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

            if (this.rcmsefconfignum == 0)
            {
                this.rcmsefconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementSefConfigNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region Member Variables
        private long _rcmsefconfignum;
        private string _rcmsefname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Numeric fields default to 0 and the name to the shared default string.
        /// </summary>
        private long _obblobnum;

        public rcmsefconfig() : base()
        {
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;
        #endregion

        #region Table Definition

        /// <summary>
        /// Three columns and one unique index on the key. Inside this method the local Columns
        /// array hides the nested class.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] Columns = new ColumnDefinition[3];
            Columns[0] = new ColumnDefinition("rcmsefconfignum", DataType.Integer);
            Columns[0].Property = "_rcmsefconfignum";
            Columns[0].IsPrimary = true;
            Columns[0].IsIdentity = false;
            // A nonzero MaxNumKey appears only on this primary key column.
            Columns[0].MaxNumKey = 1148;
            Columns[1] = new ColumnDefinition("rcmsefname", DataType.Char, (long)50);
            Columns[1].Property = "_rcmsefname";
            Columns[1].IsPrimary = false;
            Columns[1].IsIdentity = false;
            Columns[1].MaxNumKey = 0;
            Columns[2] = new ColumnDefinition("obblobnum", DataType.Integer);
            Columns[2].Property = "_obblobnum";
            Columns[2].IsPrimary = false;
            Columns[2].IsIdentity = false;
            Columns[2].MaxNumKey = 0;

            IndexDefinition[] Indexes = new IndexDefinition[1];
            Indexes[0] = new IndexDefinition("rcmsefconfig1", new ColumnDefinition[] { Columns[0] }, DbSpace.Default);
            Indexes[0].IsUnique = true;

            return new TableDefinition("rcmsefconfig",Columns, Indexes,DbSpace.Default, typeof(rcmsefconfig),"dranerel");
        }
        #endregion
    }
}
