/*
 * Declares the head section as an element that groups a title with collections of meta tags,
 * links, style sheets and scripts.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces
{
    public interface IHtmlHead : IHtmlElement
    {
        /// <summary>
        /// Hides the inherited string Title and, below, the inherited Styles, each with a different
        /// type; the inherited members stay reachable through an IHtmlElement reference.
        /// </summary>
        HTMLTitle Title { get; set; }
        
        HTMLMetaCollection Metatags { get; }
        
        HTMLLinkCollection Links { get; }
        
        HTMLStyleSheetCollection Styles { get; }
        
        HTMLScriptCollection Scripts { get; }
    }
}
