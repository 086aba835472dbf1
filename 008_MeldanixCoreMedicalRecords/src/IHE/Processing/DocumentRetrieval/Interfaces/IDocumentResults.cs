namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces
{
    /// <summary>
    /// Pairs the retrieved objects with the result built from them.
    /// </summary>
    public interface IDocumentResults<T>
    {
        IDocumentRetrievalResults Results { get; }
        T ResultItem { get; }
    }
}
