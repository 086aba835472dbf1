/*
 * Plain property bag grouping a StreamedFile with its file name, extension and content type
 * strings.
 */
using Meldanix.Types;

namespace Meldanix.Applications.Web.Security.SerializableObjects
{
    public class DownloadableStream
    {
        public StreamedFile stream { get; set; }
        public string fileName { get; set; }
        public string fileExtension { get; set; }
        public string contentType { get; set; }
    }
}
