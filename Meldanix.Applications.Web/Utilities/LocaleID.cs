namespace Meldanix.Applications.Web.Utilities
{
    /// <summary>
    /// OnBase language codes: the Windows locale ID (LCID) of each language with its default
    /// sublanguage, the same numbers Locale writes as literals for the languages not named here
    /// (4 and 1028 for Chinese, 10266 for Serbian, 30746 for Bosnian).
    /// </summary>
    public enum LocaleID
    {
        ARABIC = 1025,
        CZECH = 1029,
        DANISH = 1030,
        GERMAN = 1031,
        GREEK = 1032,
        ENG = 1033,
        SPANISH = 1034,
        FINNISH = 1035,
        FRENCH_STANDARD = 1036,
        HUNGARIAN = 1038,
        ITALIAN = 1040,
        JAPANESE = 1041,
        KOREAN = 1042,
        DUTCH_STANDARD = 1043,
        NORWEGIAN_BOKMAL = 1044,
        POLISH = 1045,
        PORTUGESE = 1046,
        ROMANIAN = 1048,
        RUSSIAN = 1049,
        CROATIAN = 1050,
        SLOVAK = 1051,
        SWEDISH = 1053,
        THAI = 1054,
        TURKISH = 1055,
        SLOVENIAN = 1060,
        VIETNAMESE = 1066
    }
}
