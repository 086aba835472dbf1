/*
 * Describes what a document list control exposes: a settable ID, row coloring, client-side handler
 * configuration, a context menu and a read-only client ID.
 */
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.UniversalListControl.Configuration;

namespace Meldanix.Controls.Web.DocumentSelectList
{
    public interface IDocumentList
    {
        string ID { get; set; }
        bool EnableRowColoring { get; set; }
        ClientSideHandlerConfiguration ClientSideHandlers { get; }
        ContextMenu.ContextMenu ContextMenu { get; set; }
        string ClientId { get; }
    }
}
