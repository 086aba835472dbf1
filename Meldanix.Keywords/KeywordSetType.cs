/*
 * Kinds of keyword set, stored as int, unlike the long-based keyword enums beside it.
 */
namespace Meldanix.Keywords
{
    public enum KeywordSetType : int
    {
        AutoFill = 0,

        SingleInstance = 1,

        MultiInstance = 2,
        Group = 3,
        KeySet = 4,
        Record = 5,
        StandAlone = 6,
    }
}
