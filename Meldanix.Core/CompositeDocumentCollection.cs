namespace Meldanix.Core
{
    /// <summary>
    /// A collection of Composite Document objects.
    /// </summary>
    public class CompositeDocumentCollection
        : Meldanix.Data.Legacy.DataObjectList<CompositeDocument>
    {
    }
}
