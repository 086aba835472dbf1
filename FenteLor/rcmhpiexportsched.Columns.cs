/*
 * Exposes typed column objects for the two rcmhpiexportsched columns, each built from its name in
 * ColumnNames and the shared table definition.
 */
namespace FenteLor
{
    using Meldanix.Data;

    public sealed partial class rcmhpiexportsched : DataObject
    {
        public static class Columns
        {
            public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDTASKNUM, _tableDef);
            public static readonly IntegerColumn RCMHPIEXPORTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMHPIEXPORTNUM, _tableDef);
            /// <summary>
            /// Static fields initialize in textual order, so both columns above are already set
            /// when this array is built; moving All above them would put nulls into it.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SCHEDTASKNUM, RCMHPIEXPORTNUM });
        }
    }
}
