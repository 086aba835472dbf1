namespace Meldanix.Core.Data {
    /// <summary>
    /// document import processor data access factory
    /// </summary>
    public interface IDocumentImportProcessorDataAccessFactory {
        /// <summary>
        /// Opens import processor data access for the named data source.
        /// </summary>
        IDocumentImportProcessorDataAccess Create(string datasourceName);
    }
}
