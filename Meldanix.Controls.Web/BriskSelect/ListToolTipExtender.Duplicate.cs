using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

namespace Meldanix.Controls.Web.BriskSelect
{
    /// <summary>
    /// The tool tip extender control for lists.
    /// </summary>
    [ClientScriptResource("Meldanix.Controls.Web.BriskSelect.ListToolTipBehavior",
        "Meldanix.Controls.Web.BriskSelect.ListToolTipBehavior.js")]
    [Designer(typeof(ListTooltipDesigner))]
    [RequiredScript(typeof(ListExtenderBehaviorBase))]
    [TargetControlType(typeof(IListControl))]
    [ToolboxItem(false)]
    public class ListToolTipExtender : OBExtenderControlBase
    {
    }
}
