/*
 * Maps one row of the tsquestionsfb table, a question number and a text of up to 64000 characters,
 * onto an object whose setters report changes through setFieldIfDifferent. The static definition
 * indexes tsquestionnum without uniqueness and declares no primary column. SetMaxnumKey does
 * nothing, so tsquestionnum must be set by the caller.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class tsquestionsfb : DataObject
    {
        /// <summary>
        /// Built once per type and read by both GetTableDefinition and Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Begin member variables
        private long _tsquestionnum;
        /// <summary>
        /// Starts from the shared default string rather than null.
        /// </summary>
        private string _feedbacktext = Default.BELVIZA_DEFAULT_STRING;
        // End member variables

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // Property Accessor Functions

        public long tsquestionnum
        {
            get { return _tsquestionnum; }
            // The column name passed here must equal the one in initTableDef, Columns and
            // ColumnNames.
            set { base.setFieldIfDifferent(ref _tsquestionnum, value, "tsquestionnum"); }
        }

        public string feedbacktext
        {
            get { return _feedbacktext; }
            set { base.setFieldIfDifferent(ref _feedbacktext, value, "feedbacktext"); }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(tsquestionsfb).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Both backing fields go to the mapper by reference, paired with their typed columns.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _tsquestionnum, Columns.TSQUESTIONNUM);
                    objectMapper.MapColumn(ref _feedbacktext, Columns.FEEDBACKTEXT);
                });
        }

        public static class Columns
        {
            public static readonly IntegerColumn TSQUESTIONNUM = DatabaseColumn.Create<IntegerColumn>("tsquestionnum", _tableDef);
            public static readonly VarcharColumn FEEDBACKTEXT = DatabaseColumn.Create<VarcharColumn>("feedbacktext", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TSQUESTIONNUM, FEEDBACKTEXT });
        }

        public static class ColumnNames
        {
            public const string TSQUESTIONNUM = "tsquestionnum";
            public const string FEEDBACKTEXT = "feedbacktext";
        }

        /// <summary>
        /// Empty because no key is generated for this table, so tsquestionnum keeps whatever value
        /// the caller gave it, including 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns =
            {
                new ColumnDefinition("tsquestionnum", DataType.INTEGER) { Property = "_tsquestionnum" },
                new ColumnDefinition("feedbacktext", DataType.VARCHAR, 64000) { Property = "_feedbacktext" }
            };

            // columns[0] is tsquestionnum; the index is not unique, so several rows may carry the
            // same question number.
            IndexDefinition[] indexes =
            {
                new IndexDefinition("tsquestionsfb1", new ColumnDefinition[] { columns[0] }, DbSpace.Primary)
            };

            return new TableDefinition
                ("tsquestionsfb", columns, indexes, DbSpace.Primary, typeof(tsquestionsfb),"dranerel");
        }



    }
}
