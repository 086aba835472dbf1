/*
 * Names the two rcmhpiexportsched columns as constants that Columns passes to
 * DatabaseColumn.Create.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;

    public sealed partial class rcmhpiexportsched : DataObject
    {
        public static class ColumnNames
        {
            public const String SCHEDTASKNUM = "schedtasknum";
            public const String RCMHPIEXPORTNUM = "rcmhpiexportnum";
        }
    }
}
