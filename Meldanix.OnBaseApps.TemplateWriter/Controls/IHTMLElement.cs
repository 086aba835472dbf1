using System.Linq;
using System.Web;
using System.Web.UI;

namespace Meldanix.OnBaseApps.TemplateWriter.Controls
{
    /// <summary>
    /// A basic HTML element.
    /// </summary>
    public interface IHTMLElement
    {
        /// <summary>
        /// The collection of HTML attributes to render in this element.
        /// </summary>
        IHTMLAttributeCollection Attributes { get; }

        /// <summary>
        /// The element's parent.
        /// </summary>
        IHTMLElement Parent { get; set; }

        /// <summary>
        /// The name of the tag to use for this element.
        /// </summary>
        string Tagname { get; }

        /// <summary>
        /// The collection of children for this HTMLElement.
        /// </summary>
        IHTMLElementCollection<IHTMLElement> Children { get; }

        /// <summary>
        /// Adds a child element to the HTML element.
        /// </summary>
        /// <param name="element">The element to add to the HTML element.</param>
        void AddChild(IHTMLElement element);

        /// <summary>
        /// Implements PreRender() from the webcontrols that also calls PreRender() on all of the child elements.
        /// </summary>
        void PreRender();

        /// <summary>
        /// Prerender any custom element attributes.
        /// </summary>
        void PreRenderAttributes();

        /// <summary>
        /// Parses and renders the contents of the HTML element.
        /// </summary>
        /// <param name="writer">The object that writes the content to be rendered.</param>
        void Render(HtmlTextWriter writer);

        /// <summary>
        /// Renders only the attributes of the HTML element.
        /// </summary>
        /// <param name="writer">The object that writes the content to be rendered.</param>
        /// <param name="manualMode">
        /// If true, the rendering will only print attributes and skip the tag output.
        /// </param>
        void RenderAttributes(HtmlTextWriter writer, bool manualMode);
    }
}
