/*
 * Declares the typed column handles and name constants for the rafacilityxranpi record, which
 * pairs an rafacilitynum with a ranpinum; the handles bind to the shared table definition, so
 * queries can name either column.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [System.Serializable]
    public sealed partial class rafacilityxranpi : DataObject
    {
        #region PublicMembers
        public static class Columns
        {
            public static readonly IntegerColumn RAFACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAFACILITYNUM, _tableDef);

            public static readonly IntegerColumn RANPINUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RANPINUM, _tableDef);

            /// <summary>
            /// All lists both columns in table order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                RAFACILITYNUM,
                RANPINUM);
        }
        
        public static class ColumnNames // for easy access when needed
        {
            public const string RAFACILITYNUM = "rafacilitynum";
            public const string RANPINUM = "ranpinum";
        }
        #endregion
    }
}
