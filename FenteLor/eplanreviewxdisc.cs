/*
 * Maps the eplanreviewxdisc link table, where each row pairs one epdisciplinenum with one
 * epreviewtypenum and the two values together form the primary key. The static table definition,
 * typed Columns and field mapping follow the same pattern as the other DataObjects here.
 * SetMaxnumKey does nothing, so the caller must set both values before saving.
 */
using Meldanix.Data;

namespace FenteLor
{
    // ReSharper disable once InconsistentNaming
    [System.Serializable]
    public sealed class eplanreviewxdisc : DataObject
    {
        public static class Columns
        {
            public static readonly IntegerColumn EPDISCIPLINENUM = DatabaseColumn.Create<IntegerColumn>("epdisciplinenum", _tableDef);
            public static readonly IntegerColumn EPREVIEWTYPENUM = DatabaseColumn.Create<IntegerColumn>("epreviewtypenum", _tableDef);
            /// <summary>
            /// All holds both key columns in schema order, with the discipline column first.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(EPDISCIPLINENUM, EPREVIEWTYPENUM);            
        }        

        public static class ColumnNames
        {
            public const string EPDISCIPLINENUM = "epdisciplinenum";
            public const string EPREVIEWTYPENUM = "epreviewtypenum";
        }        

        /// <summary>
        /// Both fields default to 0, and nothing in this class fills them in.
        /// </summary>
        private long _epdisciplinenum;
        private long _epreviewtypenum;
        private static string _tableName;

        /// <summary>
        /// Gets the TableDefinition for this DataObject.
        /// </summary>
        /// <returns>TableDefinition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {            
            return _tableDef;
        }
        public eplanreviewxdisc()
        {
        }

        [System.NonSerialized]
        private static readonly TableDefinition _tableDef = initTableDef();

        ///<summary>
        ///Maxnum key for ePlanDiscipline object. 
        ///</summary>
        public long epdisciplinenum
        {
            get { return _epdisciplinenum; }
            set { setFieldIfDifferent(ref _epdisciplinenum, value, "epdisciplinenum"); }
        }

        ///<summary>
        ///Maxnum key for ePlanReviewType object. 
        ///</summary>
        public long epreviewtypenum
        {
            get { return _epreviewtypenum; }
            set { setFieldIfDifferent(ref _epreviewtypenum, value, "epreviewtypenum"); }
        }
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The class name is cached on first read; it matches the table name given to
                    // TableDefinition.
                    _tableName = typeof(eplanreviewxdisc).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _epdisciplinenum, Columns.EPDISCIPLINENUM);
                objectMapper.MapColumn(ref _epreviewtypenum, Columns.EPREVIEWTYPENUM);
            });
        }

        /// <summary>
        /// This method is left empty. Neither column definition has a nonzero MaxNumKey, and per
        /// the property comments both values are keys of discipline and review type rows.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var epdisciplinenumDef = new Meldanix.Data.ColumnDefinition("epdisciplinenum", Meldanix.Data.DataType.Integer);
            epdisciplinenumDef.Property = "_epdisciplinenum";
            // Both columns are marked primary, which gives a composite key: a second row with the
            // same discipline and review type pair would duplicate it.
            epdisciplinenumDef.IsPrimary = true;
            epdisciplinenumDef.IsIdentity = false;
            epdisciplinenumDef.MaxNumKey = 0;

            var epreviewtypenumDef = new Meldanix.Data.ColumnDefinition("epreviewtypenum", Meldanix.Data.DataType.Integer);
            epreviewtypenumDef.Property = "_epreviewtypenum";
            epreviewtypenumDef.IsPrimary = true;
            epreviewtypenumDef.IsIdentity = false;
            epreviewtypenumDef.MaxNumKey = 0;


            // The index covers only epreviewtypenum and is not marked unique, so many disciplines
            // can share one review type.
            var index0 = new Meldanix.Data.IndexDefinition("eplanreviewxdisc1", new Meldanix.Data.ColumnDefinition[] { epreviewtypenumDef }, Meldanix.Data.DbSpace.TABLEIDX);
            return new Meldanix.Data.TableDefinition("eplanreviewxdisc", new Meldanix.Data.ColumnDefinition[] { epdisciplinenumDef, epreviewtypenumDef }, new Meldanix.Data.IndexDefinition[] { index0 }, Meldanix.Data.DbSpace.TABLEIDX, typeof(FenteLor.eplanreviewxdisc), "dranerel");
        }
    }
}
