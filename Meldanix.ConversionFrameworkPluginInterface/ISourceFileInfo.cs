namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Information about a source file.
    /// </summary>
    public interface ISourceFileInfo
    {
        /// <summary>
        /// OnBase content item ID.
        /// </summary>
        long ItemNum { get; }

        /// <summary>
        /// OnBase content revision ID.
        /// </summary>
        long DocRevNum { get; }

        /// <summary>
        /// OnBase content page number within revision.
        /// </summary>
        long ItemPageNum { get; }

        /// <summary>
        /// Arbitrary string defined by the content server and source plugin.
        /// The conversion framework only passes it to the API interfaces that
        /// return it (i.e. IDocumentToConvert.FilesToConvert).
        /// </summary>
        string FileIdentifier { get; }
    } // class ISourceFileInfo
} // namespace
