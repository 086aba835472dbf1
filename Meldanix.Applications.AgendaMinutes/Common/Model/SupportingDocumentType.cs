using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// A kind of supporting document that agenda items generate (an amsupportdoctype row): the
    /// document type it is archived as and its template, a stored document or a style sheet file.
    /// </summary>
    public class SupportingDocumentType : AmModelBase {
        public SupportingDocumentType() {
        }

        public SupportingDocumentType(Element element) {
            SetBackingElement(element);
        }

        public override string TableName {
            get { return "amsupportdoctype"; }
        }

        protected override string IdColumn {
            get { return "amsuppdoctypenum"; }
        }

        public string Name {
            get { return BackingElement.GetRequestProperty("amsuppdoctypename", string.Empty); }
            set { BackingElement.SetProperty("amsuppdoctypename", value); }
        }
        /// <summary>The stored template document; 0 when the template is a style sheet file.</summary>
        public long DocumentId {
            get { return BackingElement.GetRequestProperty("itemnum", 0L); }
            set { BackingElement.SetProperty("itemnum", value); }
        }
        /// <summary>The path of the template style sheet file.</summary>
        public string StyleSheet {
            get { return BackingElement.GetRequestProperty("supdocstylesheet", string.Empty); }
            set { BackingElement.SetProperty("supdocstylesheet", value); }
        }
        /// <summary>The document type generated documents are archived as.</summary>
        public long DocumentType {
            get { return BackingElement.GetRequestProperty("itemtypenum", 0L); }
            set { BackingElement.SetProperty("itemtypenum", value); }
        }

        /// <summary>
        /// True when documents can be generated: the type has a template (a stored document or a
        /// style sheet) and a document type to archive them as; otherwise the message says what is
        /// missing.
        /// </summary>
        public bool IsValidForDocumentCreation(out string errorMessage) {
            if (DocumentId <= 0 && string.IsNullOrEmpty(StyleSheet)) {
                errorMessage = "Supporting Document Type '" + Name + "' has no template.";
                return false;
            }
            if (DocumentType <= 0) {
                errorMessage = "Supporting Document Type '" + Name + "' has no document type.";
                return false;
            }
            errorMessage = string.Empty;
            return true;
        }
    }
}
