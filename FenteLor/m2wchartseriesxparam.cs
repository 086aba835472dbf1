using System;
using Meldanix.Data;

namespace FenteLor
{
#pragma warning disable SA1649
    /// <summary>M2WChartSeriesXParam - Generated code</summary>
    [Serializable]
    public sealed class m2wchartseriesxparam : DataObject
    {
        /// <summary>Field definition for chartseriesnum</summary>
        private long _chartseriesnum;
        /// <summary>Field definition for mwparameternum</summary>
        private long _mwparameternum;

        /// <summary>Table name</summary>
        private static string _tableName;

        /// <summary>
        /// TableDefinition for the m2wchartseriesxparam table
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the table definition
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns this one shared static definition, so any change to it is
            // seen by all instances of this type.
            return _tableDef;
        }

        /// <summary>FK to CHARTSERIES.CHARTSERIESNUM</summary>
        public long chartseriesnum
        {
            get
            {
                return this._chartseriesnum;
            }
            set
            {
                // The name passed here matches the column name used in initTableDef and
                // ColumnNames. Keep them in step when renaming, because the compiler does not
                // compare the strings.
                this.setFieldIfDifferent(ref _chartseriesnum, value, "chartseriesnum");
            }
        }
        /// <summary>FK to MWPARAMETER</summary>
        public long mwparameternum
        {
            get
            {
                return this._mwparameternum;
            }
            set
            {
                this.setFieldIfDifferent(ref _mwparameternum, value, "mwparameternum");
            }
        }

        /// <summary>
        /// Gets the name of the table used to store this object
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // This comes from the class name, so renaming the class changes TableName but
                    // not the literal passed to TableDefinition. Concurrent first calls all write
                    // the same string.
                    _tableName = typeof(m2wchartseriesxparam).Name;
                }

                return m2wchartseriesxparam._tableName;
            }
        }

        /// <summary>
        /// Method to initialize the columns of the table
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Each field is passed by reference, so values mapped here go straight to the
                // backing fields and skip the property setters.
                objectMapper.MapColumn(ref _chartseriesnum, Columns.CHARTSERIESNUM);
                objectMapper.MapColumn(ref _mwparameternum, Columns.MWPARAMETERNUM);
            });
        }
        /// <summary>Used to generate keys for certain legacy keys</summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>Used to check if this type uses a custom GetNextKey method</summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>Initializes the table definition</summary>
        internal static TableDefinition initTableDef()
        {
            // The array sizes must match the entries filled below. A column added without resizing
            // throws during static initialization, and the type becomes unusable.
            var columns = new ColumnDefinition[2];
            var indices = new IndexDefinition[2];

            columns[0] = new ColumnDefinition("chartseriesnum", DataType.Integer);
            // Property holds the private field name as text. Renaming the field without updating
            // this string breaks the match silently.
            columns[0].Property = "_chartseriesnum";
            // Neither column is primary and neither has a MaxNumKey, which is why SetMaxnumKey is
            // empty for this table.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("mwparameternum", DataType.Integer);
            columns[1].Property = "_mwparameternum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // Neither index is marked unique, so these definitions do not stop the same series and
            // parameter pair from being stored twice.
            indices[0] = new IndexDefinition("m2wchartseriesxparam1", new[] { columns[0] }, DbSpace.IndexPrimary);
            indices[1] = new IndexDefinition("m2wchartseriesxparam2", new[] { columns[1] }, DbSpace.IndexPrimary);

            return new TableDefinition("m2wchartseriesxparam", columns, indices, DbSpace.DataPrimary, typeof(m2wchartseriesxparam), "dranerel");
        }
        /// <summary>Default constructor</summary>
        public m2wchartseriesxparam()
        {
        }

        /// <summary>Metadata handles to the columns</summary>
        public static class Columns
        {
            /// <summary>FK to CHARTSERIES.CHARTSERIESNUM</summary>
            public static readonly IntegerColumn CHARTSERIESNUM = DatabaseColumn.Create<IntegerColumn>("chartseriesnum", _tableDef);
            /// <summary>FK to MWPARAMETER</summary>
            public static readonly IntegerColumn MWPARAMETERNUM = DatabaseColumn.Create<IntegerColumn>("mwparameternum", _tableDef);
            /// <summary>All columns for the table</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CHARTSERIESNUM, MWPARAMETERNUM });
        }

        /// <summary>Strings for querying</summary>
        public static class ColumnNames
        {
            /// <summary>Field definition for chartseriesnum</summary>
            public const string CHARTSERIESNUM = "chartseriesnum";
            /// <summary>Field definition for mwparameternum</summary>
            public const string MWPARAMETERNUM = "mwparameternum";
        }
    }
#pragma warning restore SA1649
}
