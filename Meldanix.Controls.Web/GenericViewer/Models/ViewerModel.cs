/*
 * Abstract base that pairs a DocumentRequest with a ViewerConfiguration. Both are fixed by the
 * constructor and exposed read-only. It also holds a settable error message and a dictionary of
 * client data models keyed by name.
 */
using System.Collections.Generic;

namespace Meldanix.Controls.Web.GenericViewer.Models
{
    public abstract class ViewerModel
    {
        public string ErrorMessage { get; set; }
        public ViewerConfiguration Configuration { get => _Configuration; }
        public DocumentRequest DocumentRequest { get => _DocumentRequest; }
        public Dictionary<string, object> ClientDataModels { get; set; }

        private ViewerConfiguration _Configuration;
        private DocumentRequest _DocumentRequest;
        public ViewerModel(DocumentRequest documentRequest, ViewerConfiguration configuration)
        {
            _Configuration = configuration;
            _DocumentRequest = documentRequest;
        }
    }
}
