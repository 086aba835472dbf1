/*
 * Maps the single-column wfsystemsettings table, which holds one integer, taskoperationexpiry,
 * onto a serializable DataObject. initTableDef builds the static TableDefinition, which
 * GetTableDefinition and Columns share. The definition declares no primary column and no index.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    [Serializable]
    public sealed class wfsystemsettings : DataObject
    {
        private long _taskoperationexpiry;
        private static string _tableName = null;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here triggers the outer static initializer first, so the
            /// definition exists when this column is created.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn TASKOPERATIONEXPIRY = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("taskoperationexpiry", _tableDef);

            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(
                TASKOPERATIONEXPIRY
                );
        }

        public static class ColumnNames
        {
            public const string TASKOPERATIONEXPIRY = "taskoperationexpiry";
        }

        public wfsystemsettings()
        {
        }

        public long taskoperationexpiry
        {
            get { return _taskoperationexpiry; }
            set { setFieldIfDifferent<long>(ref _taskoperationexpiry, value, "taskoperationexpiry"); }
        }

        public static string TableName
        {
            get
            {
                // Caches the type name, which equals the table name passed to TableDefinition in
                // initTableDef.
                if (null == _tableName)
                    _tableName = typeof(wfsystemsettings).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds _taskoperationexpiry by ref, so the mapper writes it without going through the
            // property setter.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _taskoperationexpiry, Columns.TASKOPERATIONEXPIRY);

            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Passes an empty IndexDefinition array, so the definition declares no index. The Property
        /// string has to equal the field name, and the compiler does not check it.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefArray =
            {
                new ColumnDefinition("taskoperationexpiry", DataType.INTEGER)
                {
                    Property = "_taskoperationexpiry",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            return new TableDefinition(
                "wfsystemsettings",
                colDefArray,
                new IndexDefinition[] {},
                DbSpace.TableSpace8,
                typeof(wfsystemsettings),
                "dranerel"
            );
        }
    }
}
