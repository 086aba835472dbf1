using System;
using System.Collections.Generic;

namespace Meldanix.GIS.Common.Models
{
    /// <summary>
    /// A document as the GIS services return it: its identity, latest rendition details, keywords,
    /// coordinates and the workflow queues it sits in.
    /// </summary>
    public class ServiceDocument
    {
        public ServiceDocument()
        {
            Coordinates = new List<SimpleCoordinate>();
            Queues = new List<ServiceWorkflowQueue>();
        }

        public ServiceDocument(long id, string name, string mimeType, long pageCount, DateTime documentDate, string comment, long documentTypeId)
            : this(id, name, mimeType, pageCount, documentDate, comment, documentTypeId, null)
        {
        }

        public ServiceDocument(long id, string name, string mimeType, long pageCount, DateTime documentDate, string comment, long documentTypeId, ServiceDocumentKeywords keywords)
            : this()
        {
            Id = id;
            Name = name;
            MimeType = mimeType;
            PageCount = pageCount;
            DocumentDate = documentDate;
            Comment = comment;
            DocumentTypeId = documentTypeId;
            this.keywords = keywords;
        }

        public long Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The MIME type of the latest revision's default rendition.
        /// </summary>
        public string MimeType { get; set; }

        public long PageCount { get; set; }

        public DateTime DocumentDate { get; set; }

        /// <summary>
        /// The comment of the latest revision's default rendition.
        /// </summary>
        public string Comment { get; set; }

        public long DocumentTypeId { get; set; }

        public ServiceDocumentKeywords keywords { get; set; }

        public List<SimpleCoordinate> Coordinates { get; set; }

        public List<ServiceWorkflowQueue> Queues { get; set; }
    }
}
