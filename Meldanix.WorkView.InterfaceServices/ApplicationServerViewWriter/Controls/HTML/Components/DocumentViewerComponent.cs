/*
 * Renders a document viewer as a custom component-document element. During PreRender it copies the
 * viewer's component ID, data source type, data source ID and data address into data entries. It
 * then nests a seamless HTMLIFrame child flagged with an iframe data entry, and applies the fixed
 * viewer class plus the configured CSS class and styles.
 */
using Meldanix.Common;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class DocumentViewerComponent : HTMLElement
    {
        private IDocumentViewer _documentViewerComponent;

        public DocumentViewerComponent(IDocumentViewer documentViewerComponent)
            : base("component-document")
        {
            Guard.VerifyArgumentNotNull(documentViewerComponent, nameof(DocumentViewerComponent));
            _documentViewerComponent = documentViewerComponent;
        }

        public override void PreRender()
        {
            base.PreRender();
            Data.Add("componentid", _documentViewerComponent.ComponentID.ToString());
            // The enum is cast to int first, so the data entry holds the numeric value rather than
            // the member name.
            Data.Add("datasourcetype", ((int)_documentViewerComponent.DataSourceType).ToString());
            Data.Add("datasourceid", _documentViewerComponent.DataSourceID.ToString());
            Data.Add("dataaddress", _documentViewerComponent.DataAddress);

            var component = new HTMLIFrame();
            component.Data.Add("iframe", true.ToString());
            component.Seamless = true;
            Children.Add(component);

            Class.Add("dranerel_wv_documents_viewer");
            Class.Add(_documentViewerComponent.CSSClass);
            Styles.AddRange(_documentViewerComponent.Styles);
        }
    }
}
