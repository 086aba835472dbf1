/*
 * Serializable document summary built from a Document: its handle, stored date, title, type, page
 * models and extensions. Handle, date and title are left out of the output at their defaults,
 * while pageUrls and extensions are always written.
 */
using Meldanix.Core;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class DocumentModel
    {
        [DataMember(Name = "docHandle", EmitDefaultValue = false)]
        public long DocHandle { get; set; }

        [DataMember(Name = "dateStored", EmitDefaultValue = false)]
        public DateTime DateStored { get; set; }

        [DataMember(Name = "extensions")]
        public IEnumerable<string> Extensions { get; set; }

        [DataMember(Name = "pageUrls")]
        public IEnumerable<PageModel> PageUrls { get; set; }

        [DataMember(Name = "title", EmitDefaultValue = false)]
        public string Title { get; set; }

        [DataMember(Name = "docType")]
        public long DocType { get; set; }

        /// <summary>
        /// Reads doc.ID, DateStored, Name and DocumentType.ID, so doc and its DocumentType must
        /// both be non-null. PageUrls and Extensions stay null here.
        /// </summary>
        public DocumentModel(Document doc)
        {
            this.DocHandle = doc.ID;
            this.DateStored = doc.DateStored;
            this.Title = doc.Name;
            this.DocType = doc.DocumentType.ID;
        }

        /// <summary>
        /// Chains through the Document constructor and then sets the pages. The three-argument
        /// overload chains through this one and then adds the extensions.
        /// </summary>
        public DocumentModel(Document doc, IEnumerable<PageModel> pageUrls) : this(doc)
        {
            this.PageUrls = pageUrls;
        }

        public DocumentModel(Document doc, IEnumerable<PageModel> pageUrls, IEnumerable<string> extensions) : this(doc, pageUrls)
        {
            this.Extensions = extensions;
        }

        /// <summary>
        /// Starts with empty lists, so pageUrls and extensions serialize as empty arrays rather
        /// than null.
        /// </summary>
        public DocumentModel(long docType)
        {
            this.DocType = docType;
            this.PageUrls = new List<PageModel>();
            this.Extensions = new List<string>();
        }

        public DocumentModel()
        {
            this.PageUrls = new List<PageModel>();
            this.Extensions = new List<string>();
        }
    }
}
