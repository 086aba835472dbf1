/*
 * Declares an extender for list controls that carries a most-recently-used limit, stored in view
 * state, to a client behavior loaded from an embedded script resource.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;

namespace Meldanix.Controls.Web.BriskSelect
{
    /// <summary>
    /// The MostRecentlyUsed extender control for lists.
    /// </summary>
    [ClientScriptResource("Meldanix.Controls.Web.BriskSelect.ListMruBehavior",
        "Meldanix.Controls.Web.BriskSelect.ListMruBehavior.js")]
    [Designer(typeof(ListMostRecentlyUsedDesigner))]
    [RequiredScript(typeof(ListExtenderBehaviorBase))]
    [TargetControlType(typeof(IListControl))]
    [ToolboxItem(false)]
    public class ListMostRecentlyUsedExtender : OBExtenderControlBase
    {
        #region Properties

        [Category("Behavior")]
        [DefaultValue(0)]
        [Description("Sets the maximum number of recently used items the extender will store.")]
        public int MruMax
        {
            get
            {
                // A missing value reads as 0. With 0, the drop-down list never attaches this
                // extender.
                return (int)(ViewState["MruMax"] ?? 0);
            }

            set
            {
                // The value is stored in view state, so it survives postbacks. No range check is
                // made here, so negative values are stored as given.
                ViewState["MruMax"] = value;
            }
        }

        #endregion Properties
    }
}
