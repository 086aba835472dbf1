namespace Meldanix.Data
{
    /// <summary>
    /// The data type of a keyword type as stored in keytypetable.datatype; it decides which
    /// keyword item table holds the keyword's values (see FenteLor.dyn_keyitem). The numbers are
    /// the stored ones, the same that DynFolderKeyTableDefinitionFactory and
    /// Meldanix.Keywords.KeywordDataType use.
    /// </summary>
    public enum KeytypeDataType
    {
        /// <summary>Large numeric, in keyitembig.</summary>
        Numeric = 1,
        /// <summary>Alphanumeric, in the keyxitem cross table.</summary>
        CharCS = 2,
        Currency = 3,
        Date = 4,
        Float = 5,
        /// <summary>Small numeric, in keyitemsmall.</summary>
        Short = 6,
        DateTime = 9,
        /// <summary>Alphanumeric in a single table, keyitemchar.</summary>
        Char = 10,
        /// <summary>Specific currency, in keyitemcurr2.</summary>
        Currency2 = 11,
        /// <summary>Alphanumeric with case-insensitive search, in the keyxitem cross table.</summary>
        CharCSUnicode = 12,
        /// <summary>Alphanumeric in a single table with a second, case-sensitive value column, keyitemcharcs.</summary>
        CharCSChars = 13
    }
}
