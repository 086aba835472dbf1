/*
 * Renders a page's document as an electronic form, HTML or MHT by passing work to the static
 * methods of Meldanix.Core.HTML.HtmlFormRenderer and wrapping each result in PageHandlerResults.
 * The constructor looks up the electronic form revision once and sets IsEForm once, so both stay
 * fixed for the renderer's lifetime.
 */
using Meldanix.Core.HTML;
using Meldanix.Core.PageHandler.Context.Interfaces;

namespace Meldanix.Core.PageHandler.Context
{
    class HtmlFormRenderer: IHtmlFormRenderer
    {

        readonly Session _session;
        readonly IRenditionContext _renditionContext;
        readonly IGetPageProperties _properties;
        ElectronicForm _eForm;

        public bool IsEForm { get; }

        public HtmlFormRenderer(Session session, IRenditionContext renditionContext, IDocumentPageContext page, IGetPageProperties properties)
        {
            _session = session;
            _renditionContext = renditionContext;
            _properties = properties;
            // Uses the institution from the HTML properties when it has a value, and falls back to
            // the document's own institution otherwise.
            _eForm = ElectronicForm.GetElectronicFormRevision(_session, _renditionContext.Document, _properties.HtmlProperties.InstitutionID ?? _renditionContext.Document.Institution);
            IsEForm = isElectronicFormPage(page);
        }

        bool isElectronicFormPage(IDocumentPageContext page)
        {
            // A page counts as a form page only when a form revision was found and the page is not
            // a read-only HTML form. After that, document type 66 or an EFormToHTML or
            // InputTemplateToHTML display type qualifies.
            if (_eForm == null || page.ImageType == ImageType.ReadOnlyHTMLForm)
                return false;
            return page.Document.DocumentTypeID == 66 || page.FileType.DisplayType == Meldanix.DisplayType.EFormToHTML || page.FileType.DisplayType == Meldanix.DisplayType.InputTemplateToHTML;
        }

        public PageHandlerResults RenderElectronicFormDocument()
        {
            return new PageHandlerResults(Meldanix.Core.HTML.HtmlFormRenderer.RenderElectronicFormDocument(_session, _renditionContext.Rendition, _properties, _eForm));
        }

        public PageHandlerResults RenderHtmlDocument()
        {
            // Sets the flag on the shared HTML properties before rendering, so the change stays
            // visible to anything else that holds the same properties object.
            _properties.HtmlProperties.IsHTMLDocument = true;
            return new PageHandlerResults(Meldanix.Core.HTML.HtmlFormRenderer.RenderHtmlDocument(_session, _renditionContext.Rendition, _properties));
        }

        public PageHandlerResults RenderMhtDocument()
        {
            return new PageHandlerResults(Meldanix.Core.HTML.HtmlFormRenderer.RenderMhtDocument(_session, _renditionContext.Rendition));
        }
    }
}
