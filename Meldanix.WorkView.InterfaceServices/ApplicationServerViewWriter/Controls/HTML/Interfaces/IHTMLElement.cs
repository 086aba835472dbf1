/*
 * Describes a node in a tree of HTML elements. Each node links up to its Parent and Page, holds
 * Children that AddChild extends, exposes attribute, class, data and style collections, and writes
 * itself through an HtmlTextWriter with separate pre-render and render steps.
 */
using System.Globalization;
using System.Web.UI;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces
{
    public interface IHtmlElement
    {
        string ID { get; set; }
        
        HTMLAttributeCollection Attributes { get; }
        
        /// <summary>
        /// Page is typed as IHtmlPage, which itself extends this interface, so the page is also an
        /// element in the same tree.
        /// </summary>
        IHtmlPage Page { get; set; }
        
        IHtmlElement Parent { get; set; }
        
        string Tagname { get; }
        
        string InnerHTML { get; set; }
        
        string InnerText { get; set; }

        HTMLClassCollection Class { get; }
        
        HTMLDataAttributeCollection Data { get; }

        HTMLEnumerations.RenderDirection? Dir { get; }

        bool? Draggable { get; set; }
        
        CultureInfo Language { get; set; }

        HTMLStyleCollection Styles { get; }

        int? TabIndex { get; set; }

        string Title { get; set; }

        HTMLElementCollection Children { get; }

        void AddChild(IHtmlElement element);

        void PreRender();
        
        void PreRenderAttributes();

        void Render(HtmlTextWriter writer);

        void RenderClass(HtmlTextWriter writer, bool manualMode);

        void RenderAttributes(HtmlTextWriter writer, bool manualMode);

        void RenderStyles(HtmlTextWriter writer, bool manualMode);
    }
}
