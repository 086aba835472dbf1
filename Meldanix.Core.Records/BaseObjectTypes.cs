namespace Meldanix.Core.Records
{
    /// <summary>
    /// The levels of object that institution security can reach. A system institution level
    /// above Document (1) reaches past documents, as the core's other "> 1" tests read it.
    /// </summary>
    internal enum BaseObjectTypes : long
    {
        Document = 1
    }
}
