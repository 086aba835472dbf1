/*
 * Describes the rcmhpiexportsched table: two integer columns, no indexes, no primary key and no
 * generated key. It also supplies the map action that binds each column object from Columns to its
 * backing field.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    public sealed partial class rcmhpiexportsched : DataObject
    {
        public static string TableName
        {
            get
            {
                // Computed on first read and then cached; the class name is the same text as the
                // table name passed to TableDefinition in initTableDef.
                if (_tableName == null) _tableName = typeof(rcmhpiexportsched).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((obj) =>
            {
                obj.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
                obj.MapColumn(ref _rcmhpiexportnum, Columns.RCMHPIEXPORTNUM);
            });
        }

        /// <summary>
        /// No column in initTableDef is marked primary or given a MaxNumKey, so nothing is
        /// generated here and both values come only from whoever sets the properties.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        public override Boolean UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefs = new ColumnDefinition[] {
				new ColumnDefinition("schedtasknum", DataType.Integer) { Property="_schedtasknum"},
				new ColumnDefinition("rcmhpiexportnum", DataType.Integer) { Property="_rcmhpiexportnum"}
			};
            // The empty index array leaves the table with no indexes; the final argument is the
            // schema name.
            return new TableDefinition("rcmhpiexportsched", columnDefs, new IndexDefinition[0], DbSpace.Dranerel, typeof(rcmhpiexportsched), "dranerel");
        }
    }
}
