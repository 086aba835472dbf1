using System;

namespace Meldanix.GIS.Common.Models
{
    /// <summary>
    /// A file to be stored as a new document from the map: its document type, file type, file name
    /// and document date.
    /// </summary>
    public class ImportDocument
    {
        public long DocumentTypeID { get; set; }

        public ServiceFileType FileType { get; set; }

        public string FileName { get; set; }

        public DateTime DocumentDate { get; set; }
    }
}
