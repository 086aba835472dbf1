/*
 * Carries the parameters of one document view request: document, envelope, page and revision ids,
 * display, file type and overlay choices, a MIME type, viewing flags and office add-in settings.
 * Enum members start at their Default or Unknown values, and RevisionId and OfficeAddinTemplateId
 * start at -1 instead of zero.
 */
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Workflow;

namespace Meldanix.Controls.Web.GenericViewer.Models
{
    public class DocumentRequest
    {
        public bool ConsumeQuery { get; set; }
        public Meldanix.Core.ServiceHandlers.Enumerations.Contexts ContextLocation { get; set; } = Contexts.Unknown;
        public DisplayType DisplayType { get; set; } = DisplayType.Default;
        public long DocumentId { get; set; }
        public long EnvelopeId { get; set; }
        public FileTypes FileType { get; set; } = FileTypes.Default;
        /// <summary>
        /// Read-only and derived on every read by casting FileType to a number, so it changes only
        /// when FileType is set.
        /// </summary>
        public long FileTypeId { get { return (long)FileType; } }
        public ForceOverlay ForceOverlay { get; set; } = ForceOverlay.Default;
        public bool LogDocumentView { get; set; }
        public string MimeType { get; set; }
        public long PageId { get; set; }
        public bool ReadOnly { get; set; }
        public long RevisionId { get; set; } = -1;
        public Meldanix.Types.ElementList WebConfigInputValues { get; set; }

        public bool IsInfoPathDocument { get; set; }

        public bool WopiSupported { get; set; }
        public bool IsMediaStreamSupported { get; set; }
        public bool OfficeAddinUseDefaultDocType { get; set; }
        public long OfficeAddinTemplateId { get; set; } = -1;
        public bool OfficeAddinUseTrustedApi { get; set; }
        public bool OfficeAddinReadOnly { get; set; }
        public bool OfficeAddinXRefWorkaround { get; set; }
        public string VirtualRoot { get; set; }
    }
}
