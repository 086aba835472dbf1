namespace Meldanix.Core.Data
{
    /// <summary>
    /// The parsing method of a process parse field row (procparsefields.parsingmethod).
    /// No caller or data gives SystemKeyword a number, so it takes one that no other parsing
    /// method uses (99 is the import method's).
    /// </summary>
    internal enum ParseType : long
    {
        SystemKeyword = 1L,
    }
}
