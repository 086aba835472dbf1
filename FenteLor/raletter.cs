/*
 * Gives queries typed column handles and plain name constants for the letter record, one of each
 * for every column of its twenty-column table. Each handle in Columns is built by looking up its
 * name constant in the static definition _tableDef, so a constant that differs from the name in
 * initTableDef breaks that lookup. The handles are created in declaration order, and All gathers
 * them into one set for queries that touch every column.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [System.Serializable]
    public sealed partial class raletter : DataObject
    {
        #region PublicMembers
        /// <summary>
        /// Typed handles for all twenty columns, built from the static definition; names must match
        /// initTableDef.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Handle for the primary key column; initTableDef marks it IsPrimary and gives it the
            /// unique index raletter1, and SetMaxnumKey fills it.
            /// </summary>
            public static readonly IntegerColumn RALETTERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RALETTERNUM, _tableDef);

            public static readonly IntegerColumn RALETTERTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RALETTERTYPE, _tableDef);

            /// <summary>
            /// Each handle class pairs with the DataType in initTableDef: Integer with
            /// IntegerColumn, Varchar with VarcharColumn, Char with CharColumn, DateTime with
            /// DateTimeColumn and Currency with CurrencyColumn. This one is the Varchar column of
            /// length 64000.
            /// </summary>
            public static readonly VarcharColumn RALETTERCOMMENT = DatabaseColumn.Create<VarcharColumn>(ColumnNames.RALETTERCOMMENT, _tableDef);

            /// <summary>
            /// Column position 3 in the definition array, which has its own index raletter3.
            /// </summary>
            public static readonly IntegerColumn RACCLAIMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RACCLAIMNUM, _tableDef);

            public static readonly IntegerColumn RALEVEL = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RALEVEL, _tableDef);

            /// <summary>
            /// The four date handles map to DateTime fields that start at a shared default date.
            /// </summary>
            public static readonly DateTimeColumn LETTERDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LETTERDATE, _tableDef);

            public static readonly DateTimeColumn SENTDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.SENTDATE, _tableDef);

            public static readonly DateTimeColumn RECEIVEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.RECEIVEDDATE, _tableDef);

            public static readonly DateTimeColumn ENTEREDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ENTEREDDATE, _tableDef);

            /// <summary>
            /// A Char column limited to 50 characters, unlike the Varchar comment column.
            /// </summary>
            public static readonly CharColumn EXTERNALLETTERID = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTERNALLETTERID, _tableDef);

            public static readonly IntegerColumn SHIPPEDBYUSER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SHIPPEDBYUSER, _tableDef);

            public static readonly IntegerColumn RALETTERRESULT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RALETTERRESULT, _tableDef);

            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);

            /// <summary>
            /// Currency handles pair with decimal backing fields, while the Integer handles pair
            /// with long fields.
            /// </summary>
            public static readonly CurrencyColumn ESTIMATEDCHARGES = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.ESTIMATEDCHARGES, _tableDef);

            public static readonly CurrencyColumn ACTUALCHARGES = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.ACTUALCHARGES, _tableDef);

            public static readonly IntegerColumn RAREJECTREASONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAREJECTREASONNUM, _tableDef);

            public static readonly IntegerColumn ENTEREDBYUSERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ENTEREDBYUSERNUM, _tableDef);

            public static readonly IntegerColumn RAFACILITYTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RAFACILITYTYPE, _tableDef);

            public static readonly IntegerColumn RASERVICETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RASERVICETYPE, _tableDef);

            /// <summary>
            /// All below reads these handles, and static fields initialize in textual order, so All
            /// must stay after the last handle or it would take null entries. This column, position
            /// 19, is indexed by raletter4.
            /// </summary>
            public static readonly IntegerColumn RACAUSEREASONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RACAUSEREASONNUM, _tableDef);

            /// <summary>
            /// All follows definition order, the same order as the column array and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                RALETTERNUM,
                RALETTERTYPE,
                RALETTERCOMMENT,
                RACCLAIMNUM,
                RALEVEL,
                LETTERDATE,
                SENTDATE,
                RECEIVEDDATE,
                ENTEREDDATE,
                EXTERNALLETTERID,
                SHIPPEDBYUSER,
                RALETTERRESULT,
                SEQNUM,
                ESTIMATEDCHARGES,
                ACTUALCHARGES,
                RAREJECTREASONNUM,
                ENTEREDBYUSERNUM,
                RAFACILITYTYPE,
                RASERVICETYPE,
                RACAUSEREASONNUM);
        }
        
        /// <summary>
        /// Name constants must equal the name arguments in initTableDef or the handles above will
        /// not resolve.
        /// </summary>
        public static class ColumnNames // for easy access when needed
        {
            /// <summary>
            /// The raletternum property setter passes the same text as a literal, not this
            /// constant, so the two must be kept equal by hand.
            /// </summary>
            public const string RALETTERNUM = "raletternum";
            public const string RALETTERTYPE = "ralettertype";
            public const string RALETTERCOMMENT = "ralettercomment";
            public const string RACCLAIMNUM = "racclaimnum";
            public const string RALEVEL = "ralevel";
            public const string LETTERDATE = "letterdate";
            public const string SENTDATE = "sentdate";
            public const string RECEIVEDDATE = "receiveddate";
            public const string ENTEREDDATE = "entereddate";
            public const string EXTERNALLETTERID = "externalletterid";
            public const string SHIPPEDBYUSER = "shippedbyuser";
            public const string RALETTERRESULT = "raletterresult";
            public const string SEQNUM = "seqnum";
            public const string ESTIMATEDCHARGES = "estimatedcharges";
            public const string ACTUALCHARGES = "actualcharges";
            public const string RAREJECTREASONNUM = "rarejectreasonnum";
            public const string ENTEREDBYUSERNUM = "enteredbyusernum";
            public const string RAFACILITYTYPE = "rafacilitytype";
            public const string RASERVICETYPE = "raservicetype";
            /// <summary>
            /// Last of the twenty names; adding a column means a constant here, a handle and an All
            /// entry in Columns, a field, property and MapColumn call, and a ColumnDefinition
            /// appended to the array.
            /// </summary>
            public const string RACAUSEREASONNUM = "racausereasonnum";
        }
        #endregion
    }
}
