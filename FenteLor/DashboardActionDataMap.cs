/*
 * Maps rows of the dashboardactiondatamap table, each pairing a dashboard action number and an
 * attribute id with a data column name, onto objects for the Meldanix.Data layer. One static
 * TableDefinition is built by initTableDef when the class is first used. That definition backs the
 * Columns accessors and is what GetTableDefinition returns. InitializeColumns binds each backing
 * field to its column. SetMaxnumKey generates nothing, so both key values come from the caller.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class dashboardactiondatamap : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Touching Columns first starts the outer class's static setup, which builds
            /// _tableDef. If initTableDef ever read Columns, these fields would be created while
            /// _tableDef was still null.
            /// </summary>
            public static readonly IntegerColumn DASHBOARDACTNUM = DatabaseColumn.Create<IntegerColumn>("dashboardactnum", _tableDef);
            public static readonly IntegerColumn ATTRIBUTEID = DatabaseColumn.Create<IntegerColumn>("attributeid", _tableDef);
            public static readonly CharColumn DATACOLUMNNAME = DatabaseColumn.Create<CharColumn>("datacolumnname", _tableDef);
            /// <summary>
            /// The array is typed DatabaseColumn[] because it mixes IntegerColumn and CharColumn.
            /// Its order follows initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {DASHBOARDACTNUM, ATTRIBUTEID, DATACOLUMNNAME});
        }

        /// <summary>
        /// These strings must stay identical to the names used in Columns, in the setters and in
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string DASHBOARDACTNUM = "dashboardactnum";
            public const string ATTRIBUTEID = "attributeid";
            public const string DATACOLUMNNAME = "datacolumnname";
        }

        private long _dashboardactnum;
        public long dashboardactnum
        {
            get => _dashboardactnum;
            // The third argument repeats the column name, so renaming a column means changing it
            // here too.
            set => this.setFieldIfDifferent(ref _dashboardactnum, value, "dashboardactnum");
        }

        private long _attributeid;
        public long attributeid
        {
            get => _attributeid;
            set => this.setFieldIfDifferent(ref _attributeid, value, "attributeid");
        }

        /// <summary>
        /// Starts at the shared default string rather than null, while both numeric keys start at
        /// 0.
        /// </summary>
        private string _datacolumnname = Common.Default.ONBASE_DEFAULT_STRING;
        public string datacolumnname
        {
            get => _datacolumnname;
            set => this.setFieldIfDifferent(ref _datacolumnname, value, "datacolumnname");
        }

        /// <summary>
        /// Built once per process and shared by every instance and by Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // The name is taken lazily from the class name, which matches the table name in
                // initTableDef. Renaming the class would change TableName but not that definition.
                if(_tableName == null)
                {
                    _tableName = typeof(dashboardactiondatamap).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        { 
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map binds the backing fields by ref rather than the properties, so whatever the
            // mapper does to them skips setFieldIfDifferent.
            builder.SetMapAction((objectMapper) =>
                                 {
                                     //Column DASHBOARDACTNUM
                                     objectMapper.MapColumn(
                                         ref _dashboardactnum, 
                                         Columns.DASHBOARDACTNUM);
                                     //Column ATTRIBUTEID
                                     objectMapper.MapColumn(
                                         ref _attributeid, 
                                         Columns.ATTRIBUTEID);
                                     //Column DATACOLUMNNAME
                                     objectMapper.MapColumn(
                                         ref _datacolumnname, 
                                         Columns.DATACOLUMNNAME);
                                 });
        }

        /// <summary>
        /// Left empty, so neither key column is generated and a new row keeps 0 in both unless the
        /// caller sets them.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            var columns = new []
                {
                    //Column DASHBOARDACTNUM
                    new ColumnDefinition(
                        "dashboardactnum",
                        DataType.Integer)
                    {
                        // Property names the private field, not the public property. Both key
                        // columns are primary, forming a two-part key.
                        Property = "_dashboardactnum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column ATTRIBUTEID
                    new ColumnDefinition(
                        "attributeid",
                        DataType.Integer)
                    {
                        Property = "_attributeid",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                    //Column DATACOLUMNNAME
                    new ColumnDefinition(
                        "datacolumnname",
                        DataType.Char,
                        64)
                    {
                        Property = "_datacolumnname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                };

            // The index refers to columns by array position: columns[0] is dashboardactnum.
            // Reordering the array above changes which column is indexed.
            var indexes = new []
                {
                   new IndexDefinition(
                       "dashboardactiondatamap1",
                       new [] {columns[0]},
                       DbSpace.Index),
                };

            return new TableDefinition(
                "dashboardactiondatamap",
                columns,
                indexes,
                DbSpace.Index,
                typeof(dashboardactiondatamap),
                "dranerel");
        }

        public dashboardactiondatamap()
        {
        }
    }
}
