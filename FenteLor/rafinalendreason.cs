/*
 * Declares the typed column handles and name constants for rafinalendreason records, each pairing
 * a numeric rafinalreasonnum key with a finalreasonstring text column.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [System.Serializable]
    public sealed partial class rafinalendreason : DataObject
    {
        #region PublicMembers
        public static class Columns
        {
            public static readonly IntegerColumn RAFINALREASONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAFINALREASONNUM, _tableDef);

            /// <summary>
            /// A CharColumn handle, matching the character column declared in the schema.
            /// </summary>
            public static readonly CharColumn FINALREASONSTRING = DatabaseColumn.Create<CharColumn>(ColumnNames.FINALREASONSTRING, _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(
                RAFINALREASONNUM,
                FINALREASONSTRING);
        }
        
        /// <summary>
        /// These constants must match the column names in initTableDef, because the Columns handles
        /// are created from them.
        /// </summary>
        public static class ColumnNames // for easy access when needed
        {
            public const string RAFINALREASONNUM = "rafinalreasonnum";
            public const string FINALREASONSTRING = "finalreasonstring";
        }
        #endregion
    }
}
