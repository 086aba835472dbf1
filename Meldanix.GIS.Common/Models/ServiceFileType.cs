namespace Meldanix.GIS.Common.Models
{
    /// <summary>
    /// The file type a document is imported as.
    /// </summary>
    public class ServiceFileType
    {
        public long ID { get; set; }
    }
}
