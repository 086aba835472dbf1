namespace Meldanix.Keywords
{
    /// <summary>
    /// Invalid at 0 is the default value of an unset field.
    /// </summary>
    public enum KeywordStorageType : long
    {
        Invalid = 0L,

        SingleInstance = 1L,

        MultiInstance = 2L,

        StandAlone = 3L
    }
}
