/*
 * Maps one row of the tsqresults table onto an object with eight numeric and text fields, each
 * changed through setFieldIfDifferent and paired with a typed column in InitializeColumns. The
 * static definition from initTableDef declares no primary column, and SetMaxnumKey does nothing.
 * Every value, including tstestinstancenum, tstestnum and tsquestionnum, must therefore be set by
 * the caller before saving. Two non-unique indexes cover the table: one on tstestnum, and one on
 * tstestinstancenum with tsquestionnum.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class tsqresults : DataObject
    {
        /// <summary>
        /// Shared by GetTableDefinition and the Columns class. Reading it from Columns forces this
        /// class's static initialization first, so the columns always see a built definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Begin member variables
        private long _tstestinstancenum;
        private long _tstestnum;
        private long _tsquestionnum;
        private long _questioncorrect;
        private long _answerorder;
        /// <summary>
        /// The only text column; it starts from the shared default string rather than null, and its
        /// column allows up to 64000 characters.
        /// </summary>
        private string _essayanswer = Default.BELVIZA_DEFAULT_STRING;
        private long _essayscored;
        private long _feedbackviewed;
        // End member variables

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // Property Accessor Functions

        public long tstestinstancenum
        {
            get { return _tstestinstancenum; }
            // Setters pass the backing field by reference together with its column name, so the
            // name string here must stay equal to the one in initTableDef, Columns and
            // ColumnNames.
            set { base.setFieldIfDifferent(ref _tstestinstancenum, value, "tstestinstancenum"); }
        }

        public long tstestnum
        {
            get { return _tstestnum; }
            set { base.setFieldIfDifferent(ref _tstestnum, value, "tstestnum"); }
        }

        public long tsquestionnum
        {
            get { return _tsquestionnum; }
            set { base.setFieldIfDifferent(ref _tsquestionnum, value, "tsquestionnum"); }
        }

        public long questioncorrect
        {
            get { return _questioncorrect; }
            set { base.setFieldIfDifferent(ref _questioncorrect, value, "questioncorrect"); }
        }

        public long answerorder
        {
            get { return _answerorder; }
            set { base.setFieldIfDifferent(ref _answerorder, value, "answerorder"); }
        }

        public string essayanswer
        {
            get { return _essayanswer; }
            set { base.setFieldIfDifferent(ref _essayanswer, value, "essayanswer"); }
        }

        public long essayscored
        {
            get { return _essayscored; }
            set { base.setFieldIfDifferent(ref _essayscored, value, "essayscored"); }
        }

        public long feedbackviewed
        {
            get { return _feedbackviewed; }
            set { base.setFieldIfDifferent(ref _feedbackviewed, value, "feedbackviewed"); }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Lazily cached class name, which equals the table name given to TableDefinition;
                // concurrent first reads both store the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(tsqresults).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives each backing field by reference with its column, so it works on
            // the fields themselves and not through the property setters.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _tstestinstancenum, Columns.TSTESTINSTANCENUM);
                    objectMapper.MapColumn(ref _tstestnum, Columns.TSTESTNUM);
                    objectMapper.MapColumn(ref _tsquestionnum, Columns.TSQUESTIONNUM);
                    objectMapper.MapColumn(ref _questioncorrect, Columns.QUESTIONCORRECT);
                    objectMapper.MapColumn(ref _answerorder, Columns.ANSWERORDER);
                    objectMapper.MapColumn(ref _essayanswer, Columns.ESSAYANSWER);
                    objectMapper.MapColumn(ref _essayscored, Columns.ESSAYSCORED);
                    objectMapper.MapColumn(ref _feedbackviewed, Columns.FEEDBACKVIEWED);
                });
        }

        public static class Columns
        {
            public static readonly IntegerColumn TSTESTINSTANCENUM = DatabaseColumn.Create<IntegerColumn>("tstestinstancenum", _tableDef);
            public static readonly IntegerColumn TSTESTNUM = DatabaseColumn.Create<IntegerColumn>("tstestnum", _tableDef);
            public static readonly IntegerColumn TSQUESTIONNUM = DatabaseColumn.Create<IntegerColumn>("tsquestionnum", _tableDef);
            public static readonly IntegerColumn QUESTIONCORRECT = DatabaseColumn.Create<IntegerColumn>("questioncorrect", _tableDef);
            public static readonly IntegerColumn ANSWERORDER = DatabaseColumn.Create<IntegerColumn>("answerorder", _tableDef);
            public static readonly VarcharColumn ESSAYANSWER = DatabaseColumn.Create<VarcharColumn>("essayanswer", _tableDef);
            public static readonly IntegerColumn ESSAYSCORED = DatabaseColumn.Create<IntegerColumn>("essayscored", _tableDef);
            public static readonly IntegerColumn FEEDBACKVIEWED = DatabaseColumn.Create<IntegerColumn>("feedbackviewed", _tableDef);
            /// <summary>
            /// All lists the eight columns in the same order as the field mapping and the column
            /// definitions.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TSTESTINSTANCENUM, TSTESTNUM, TSQUESTIONNUM, QUESTIONCORRECT, ANSWERORDER, ESSAYANSWER, ESSAYSCORED, FEEDBACKVIEWED });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Plain constants for code that needs a column name at compile time; each must match
            /// the name used in Columns and initTableDef.
            /// </summary>
            public const string TSTESTINSTANCENUM = "tstestinstancenum";
            public const string TSTESTNUM = "tstestnum";
            public const string TSQUESTIONNUM = "tsquestionnum";
            public const string QUESTIONCORRECT = "questioncorrect";
            public const string ANSWERORDER = "answerorder";
            public const string ESSAYANSWER = "essayanswer";
            public const string ESSAYSCORED = "essayscored";
            public const string FEEDBACKVIEWED = "feedbackviewed";
        }

        /// <summary>
        /// Left empty because this table has no generated key, so the numbers stay as the caller
        /// set them.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns =
            {
                new ColumnDefinition("tstestinstancenum", DataType.INTEGER) { Property = "_tstestinstancenum" },
                new ColumnDefinition("tstestnum", DataType.INTEGER) { Property = "_tstestnum" },
                new ColumnDefinition("tsquestionnum", DataType.INTEGER) { Property = "_tsquestionnum" },
                new ColumnDefinition("questioncorrect", DataType.INTEGER) { Property = "_questioncorrect" },
                new ColumnDefinition("answerorder", DataType.INTEGER) { Property = "_answerorder" },
                new ColumnDefinition("essayanswer", DataType.VARCHAR, 64000) { Property = "_essayanswer" },
                new ColumnDefinition("essayscored", DataType.INTEGER) { Property = "_essayscored" },
                new ColumnDefinition("feedbackviewed", DataType.INTEGER) { Property = "_feedbackviewed" }
            };

            // Indexes pick columns by array position: columns[1] is tstestnum, and columns[0] with
            // columns[2] is tstestinstancenum followed by tsquestionnum. Neither index is unique,
            // so duplicate pairs are not rejected at this level.
            IndexDefinition[] indexes =
            {
                new IndexDefinition("tsqresults1", new ColumnDefinition[] { columns[1] }, DbSpace.Standard),
                new IndexDefinition("tsqresults2", new ColumnDefinition[] { columns[0], columns[2] }, DbSpace.Standard)
            };

            // Unlike the question tables, this one is placed in DbSpace.Standard, matching the
            // space of both indexes.
            return new TableDefinition
                ("tsqresults", columns, indexes, DbSpace.Standard, typeof(tsqresults),"dranerel");
        }



    }
}
