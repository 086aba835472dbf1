using Meldanix.Common.Core;
using Meldanix.Types;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// The scanning client's request to store a scanned document as a revision or rendition of
    /// the existing document it matched (the "doc" element of StoreDocumentAsRevisionOrRendition).
    /// </summary>
    public class DocRevisionOrRenditionModel : ModelBase
    {
        public DocRevisionOrRenditionModel(Element element)
            : base(element)
        {
        }

        /// <summary>The scanned document that is saved against the original.</summary>
        public long DocumentID
        {
            get { return GetValue<long>("DocumentID"); }
            set { SetValue("DocumentID", value); }
        }

        /// <summary>The existing document the scanned one matched.</summary>
        public long OriginalDocumentID
        {
            get { return GetValue<long>("OriginalDocumentID"); }
            set { SetValue("OriginalDocumentID", value); }
        }

        public SaveAsType SaveAsType
        {
            get { return (SaveAsType)GetValue<long>("SaveAsType"); }
            set { SetValue("SaveAsType", (long)value); }
        }

        /// <summary>The revision comment.</summary>
        public string Comment
        {
            get { return GetValue<string>("Comment"); }
            set { SetValue("Comment", value); }
        }
    }
}
