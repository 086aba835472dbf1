/*
 * Declares the public face of the same three record classes. Each is marked Serializable, derives
 * from DataObject and exposes two nested static classes. Columns holds typed column objects
 * created from the class's _tableDef, and ColumnNames holds the matching raw names as string
 * constants. The map actions in the other part pass these Columns entries to MapColumn. The names
 * used here are the same strings given to ColumnDefinition in initTableDef.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Contains the definition of the eccompletionaction table.
    /// </summary>
    [Serializable]
    public sealed partial class eccompletionaction : DataObject
    {

        /// <summary>
        /// Each entry is created from a column name and _tableDef. Reading any member of Columns
        /// first forces the outer class's static initialization, and with it initTableDef. The
        /// column class follows the schema type: IntegerColumn for long fields, CharColumn for
        /// strings and CurrencyColumn for decimals.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ECACTIONNUM = DatabaseColumn.Create<IntegerColumn>("ecactionnum", _tableDef);
            public static readonly CharColumn ECACTIONNAME = DatabaseColumn.Create<CharColumn>("ecactionname", _tableDef);
            public static readonly IntegerColumn ECSTORENUM = DatabaseColumn.Create<IntegerColumn>("ecstorenum", _tableDef);
            public static readonly IntegerColumn ECACTIONTYPE = DatabaseColumn.Create<IntegerColumn>("ecactiontype", _tableDef);
            public static readonly IntegerColumn ECACTIONLCNUM = DatabaseColumn.Create<IntegerColumn>("ecactionlcnum", _tableDef);
            public static readonly IntegerColumn EFORMPJOBDTNUM = DatabaseColumn.Create<IntegerColumn>("eformpjobdtnum", _tableDef);
            public static readonly IntegerColumn INITIATEJOB = DatabaseColumn.Create<IntegerColumn>("initiatejob", _tableDef);
            public static readonly IntegerColumn USERSETTABLE = DatabaseColumn.Create<IntegerColumn>("usersettable", _tableDef);
            public static readonly CurrencyColumn PRICEPERITEM = DatabaseColumn.Create<CurrencyColumn>("priceperitem", _tableDef);
            public static readonly CurrencyColumn PRICEPERPAGE = DatabaseColumn.Create<CurrencyColumn>("priceperpage", _tableDef);
            public static readonly CurrencyColumn BASECOST = DatabaseColumn.Create<CurrencyColumn>("basecost", _tableDef);
            public static readonly CurrencyColumn MINIMUMCOST = DatabaseColumn.Create<CurrencyColumn>("minimumcost", _tableDef);
            /// <summary>
            /// All collects every column in schema order, twelve here, matching the colDefs array
            /// and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECACTIONNUM, ECACTIONNAME, ECSTORENUM, ECACTIONTYPE, ECACTIONLCNUM, EFORMPJOBDTNUM, INITIATEJOB, USERSETTABLE, PRICEPERITEM, PRICEPERPAGE, BASECOST, MINIMUMCOST });
        }

        /// <summary>
        /// The same names as compile-time string constants, usable where a column object cannot
        /// appear, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string ECACTIONNUM = "ecactionnum";
            public const string ECACTIONNAME = "ecactionname";
            public const string ECSTORENUM = "ecstorenum";
            public const string ECACTIONTYPE = "ecactiontype";
            public const string ECACTIONLCNUM = "ecactionlcnum";
            public const string EFORMPJOBDTNUM = "eformpjobdtnum";
            public const string INITIATEJOB = "initiatejob";
            public const string USERSETTABLE = "usersettable";
            public const string PRICEPERITEM = "priceperitem";
            public const string PRICEPERPAGE = "priceperpage";
            public const string BASECOST = "basecost";
            public const string MINIMUMCOST = "minimumcost";
        }
    }

    /// <summary>
    /// Contains the definition of the ecdocassembly table.
    /// </summary>
    [Serializable]
    public sealed partial class ecdocassembly : DataObject
    {

        /// <summary>
        /// Seven typed columns tied to ecdocassembly's own _tableDef rather than the one from
        /// eccompletionaction.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ECDOCASSEMBLYNUM = DatabaseColumn.Create<IntegerColumn>("ecdocassemblynum", _tableDef);
            public static readonly CharColumn ECNAME = DatabaseColumn.Create<CharColumn>("ecname", _tableDef);
            public static readonly CharColumn ECASSEMBLYFILE = DatabaseColumn.Create<CharColumn>("ecassemblyfile", _tableDef);
            public static readonly IntegerColumn ECINSERTPAGE = DatabaseColumn.Create<IntegerColumn>("ecinsertpage", _tableDef);
            public static readonly IntegerColumn ECINSERTLOCATION = DatabaseColumn.Create<IntegerColumn>("ecinsertlocation", _tableDef);
            public static readonly IntegerColumn ECSTARTPAGE = DatabaseColumn.Create<IntegerColumn>("ecstartpage", _tableDef);
            public static readonly IntegerColumn ECENDPAGE = DatabaseColumn.Create<IntegerColumn>("ecendpage", _tableDef);
            /// <summary>
            /// All lists the seven columns in the same order as initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECDOCASSEMBLYNUM, ECNAME, ECASSEMBLYFILE, ECINSERTPAGE, ECINSERTLOCATION, ECSTARTPAGE, ECENDPAGE });
        }

        /// <summary>
        /// Constant names matching the seven ecdocassembly columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string ECDOCASSEMBLYNUM = "ecdocassemblynum";
            public const string ECNAME = "ecname";
            public const string ECASSEMBLYFILE = "ecassemblyfile";
            public const string ECINSERTPAGE = "ecinsertpage";
            public const string ECINSERTLOCATION = "ecinsertlocation";
            public const string ECSTARTPAGE = "ecstartpage";
            public const string ECENDPAGE = "ecendpage";
        }
    }

    /// <summary>
    /// Contains the definition of the ecdoccertification table.
    /// </summary>
    [Serializable]
    public sealed partial class ecdoccertification : DataObject
    {

        /// <summary>
        /// Six typed columns built from ecdoccertification's _tableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ECDOCCERTNUM = DatabaseColumn.Create<IntegerColumn>("ecdoccertnum", _tableDef);
            public static readonly IntegerColumn ECRESTRICTIONNUM = DatabaseColumn.Create<IntegerColumn>("ecrestrictionnum", _tableDef);
            public static readonly CharColumn ECNAME = DatabaseColumn.Create<CharColumn>("ecname", _tableDef);
            public static readonly CharColumn ECDESC = DatabaseColumn.Create<CharColumn>("ecdesc", _tableDef);
            public static readonly IntegerColumn ECDOCCERTACTION = DatabaseColumn.Create<IntegerColumn>("ecdoccertaction", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the six columns in schema order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ECDOCCERTNUM, ECRESTRICTIONNUM, ECNAME, ECDESC, ECDOCCERTACTION, FLAGS });
        }

        /// <summary>
        /// Constant names matching the six ecdoccertification columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string ECDOCCERTNUM = "ecdoccertnum";
            public const string ECRESTRICTIONNUM = "ecrestrictionnum";
            public const string ECNAME = "ecname";
            public const string ECDESC = "ecdesc";
            public const string ECDOCCERTACTION = "ecdoccertaction";
            public const string FLAGS = "flags";
        }
    }
}
