namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// Watermark types for duplicated/concatenated documents in document composition packages
    /// </summary>
    public enum WatermarkType : long
    {
        /// <summary>
        /// Indicates no watermark will be used
        /// </summary>
        None = 0,

        #region Not Currently Supported
        //NOTE: The following 2 watermarks are currently not supported feature.
        //      The products are free to implement this if they would like

        /// <summary>
        /// Indicates that the watermark is a file that is stored in the documents
        /// table/set/data repository in Core 
        /// </summary>
        File = 1,

        /// <summary>
        /// Indicates that the watermark is being stored in a document within a Core server
        /// </summary>
        Document = 3,
        #endregion

        /// <summary>
        /// Indicates that the watermark is stored in the WatermarkPropertyPages property
        /// on the document packet / document composition definition
        /// </summary>
        Text = 4
    }
}
