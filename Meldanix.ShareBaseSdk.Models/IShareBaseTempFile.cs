namespace Meldanix.ShareBaseSdk.Models
{
    /// <summary>
    /// Details of a currently uploaded temp file
    /// </summary>
    public interface IShareBaseTempFile
    {
        /// <summary>
        /// Unique identifier of the temp file in ShareBase.
        /// ex: cfb2662ec9e64e70ae2d5a7abfbd24b7_1
        /// </summary>
        string Identifier { get; }

        /// <summary>
        /// Name of the file.
        /// ex: notes.txt
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Current size of the file in bytes. This does not include bytes in the buffer that have not yet been flushed.
        ///
        /// ex: 1024
        /// </summary>
        long CurrentSize { get; }

        /// <summary>
        /// Internal identifier
        /// </summary>
        /// <remarks>
        /// Not used by 3rd party clients
        /// </remarks>
        long VolumeId { get; }

        /// <summary>
        /// Links to related resources, this will either contain the location to patch to or, for a fully uploaded file, the location of the file content
        /// </summary>
        IShareBaseTempFileLinks Links { get; }
    }
}
