/*
 * Maps a row of the rcmsefblobtbl table onto an object: two integers, obblobnum and seqnum, and a
 * long text column, obblobdata. It uses the same field, property, descriptor and map-action layout
 * as the other table classes. Unlike them it has no primary key. No column is IsPrimary and
 * SetMaxnumKey does nothing, so callers set both numbers themselves, and the only index covers the
 * two together.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable()]
    public sealed class rcmsefblobtbl : DataObject
    {
        #region Public Classes
        public static class Columns
        {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(
                "obblobnum",
                _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(
                "seqnum",
                _tableDef);
            /// <summary>
            /// Declared as a VarcharColumn, while initTableDef defines obblobdata as Longvarchar
            /// with length 64000.
            /// </summary>
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>(
                "obblobdata",
                _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                OBBLOBNUM,
                SEQNUM,
                OBBLOBDATA);
        }
        
        public static class ColumnNames
        {
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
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
        /// Neither a key nor generated here: it stays 0 until the caller assigns it, as does
        /// seqnum.
        /// </summary>
        public long obblobnum
        {
            get { return _obblobnum; }
            set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        public string obblobdata
        {
            get { return _obblobdata; }
            set { setFieldIfDifferent(ref _obblobdata, value, "obblobdata"); }
        }

        /// <summary>
        /// Lazily yields the class name, rcmsefblobtbl, the same text passed to TableDefinition in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rcmsefblobtbl).Name;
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
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }

        /// <summary>
        /// Empty because this table has no generated key, so obblobnum and seqnum keep whatever the
        /// caller set, including 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region Member Variables
        private long _obblobnum;
        private long _seqnum;
        private string _obblobdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public rcmsefblobtbl() : base()
        {
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;
        #endregion

        #region Table Definition

        internal static TableDefinition initTableDef()
        {
            // Inside this method the local array named Columns hides the nested Columns class.
            ColumnDefinition[] Columns = new ColumnDefinition[3];
            Columns[0] = new ColumnDefinition("obblobnum", DataType.Integer);
            Columns[0].Property = "_obblobnum";
            Columns[0].IsPrimary = false;
            Columns[0].IsIdentity = false;
            Columns[0].MaxNumKey = 0;
            Columns[1] = new ColumnDefinition("seqnum", DataType.Integer);
            Columns[1].Property = "_seqnum";
            Columns[1].IsPrimary = false;
            Columns[1].IsIdentity = false;
            Columns[1].MaxNumKey = 0;
            // Longvarchar sized 64000, the only column among these tables that is not Integer or
            // Char.
            Columns[2] = new ColumnDefinition("obblobdata", DataType.Longvarchar, (long)64000);
            Columns[2].Property = "_obblobdata";
            Columns[2].IsPrimary = false;
            Columns[2].IsIdentity = false;
            Columns[2].MaxNumKey = 0;

            IndexDefinition[] Indexes = new IndexDefinition[1];
            // Single index on (obblobnum, seqnum) in that order. IsUnique is not set, so
            // uniqueness of the pair is not declared here.
            Indexes[0] = new IndexDefinition("rcmsefblobtbl1", new ColumnDefinition[] { Columns[0]
                        , Columns[1] }, DbSpace.Default); 

            return new TableDefinition("rcmsefblobtbl",Columns, Indexes,DbSpace.Default, typeof(rcmsefblobtbl),"dranerel");
        }
        #endregion
    }
}
