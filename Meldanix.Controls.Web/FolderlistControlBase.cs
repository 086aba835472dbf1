/*
 * Declares shared context menu and overlay mode enumerations and a delegate that writes extra text
 * through an HtmlTextWriter; DocumentTypeSelector's RenderFactoryParameters matches it, writing ",
 * -1" for the All group.
 */
using System.Web.UI.WebControls;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.UniversalListControl;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Types;

namespace Meldanix.Controls.Web
{
    public enum ContextMenus { BuiltIn, Disabled, Enabled,
 Default, };
    public enum ForceOverlay { Default, On, Off, ForceErrorMessage, NoOverlay, None };
    public delegate void FactoryParameterRenderer(System.Web.UI.HtmlTextWriter writer);
}
