/*
 * Holds the two long values of one rcmhpiexportsched row, plus the single static table definition
 * that every instance shares.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable]
    public sealed partial class rcmhpiexportsched : DataObject
    {
        /// <summary>
        /// Built once by initTableDef when the type initializes, and returned unchanged by
        /// GetTableDefinition for every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _schedtasknum;
        private long _rcmhpiexportnum;
        private static string _tableName;
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long schedtasknum
        {
            get { return _schedtasknum; }
            // Assignment goes through setFieldIfDifferent along with the column name as text, the
            // same pattern rcmhpiexportnum uses below.
            set { setFieldIfDifferent(ref _schedtasknum, value, "schedtasknum"); }
        }

        public long rcmhpiexportnum
        {
            get { return _rcmhpiexportnum; }
            set { setFieldIfDifferent(ref _rcmhpiexportnum, value, "rcmhpiexportnum"); }
        }
    }
}
