namespace Meldanix
{
    using Meldanix.IO;
    
    
    /// <summary>
    /// Use this interface to find out if a Rendition can be converted and to convert a Rendition to a different file format.
    /// </summary>
    public  interface IImageContentService
    {
        
        /// <summary>
        /// Determines whether Rendition can be converted.
        /// </summary>
        /// <param name="rendition">A specific version of content of particular file type.</param>
        /// <returns>TRUE if the Rendition can be converted, otherwise FALSE.</returns>
        bool CanConvert(IRendition rendition);
        
        /// <summary>
        /// Returns the number of pages in the Rendition.
        /// </summary>
        /// <param name="rendition">The specific rendition.</param>
        /// <returns>Integer number of pages in Rendition.</returns>
        long GetPageCount(IRendition rendition);
        
        /// <summary>
        /// Returns image data for the specified page of the rendition.
        /// </summary>
        /// <param name="rendition">The specific rendition.</param>
        /// <param name="pageID">The ordinal of the page to return.</param>
        /// <param name="format">The ConversionFormat that specifies the output format.</param>
        /// <returns>A stream with the image content of the page.</returns>
        Meldanix.IO.ImageContentStream GetImageContent(IRendition rendition, long pageID, ConversionFormat format);
        
        /// <summary>
        /// Returns the converted content of the specified rendition.
        /// </summary>
        /// <param name="rendition">The specific rendition.</param>
        /// <param name="format">The ConversionFormat that specifies the output format.</param>
        Meldanix.IO.ContentStream GetDocumentContent(IRendition rendition, ConversionFormat format);
    }
}
