namespace Meldanix.Common.Core.Model.DocumentSeparation
{
    /// <summary>
    /// Which kind of separation a save's optional parameters belong to; it picks the separation
    /// data adapter.
    /// </summary>
    public enum OptionalParamType
    {
        Standard = 0,
        Document = 1,
        Batch = 2,
        WFSplitDocument = 3,
    }
}
