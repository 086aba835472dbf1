using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;

namespace Meldanix.Controls.Web.BriskSelect
{
    /// <summary>
    /// The styling extender control for lists
    /// </summary>
    [ClientScriptResource("Meldanix.Controls.Web.BriskSelect.ListStylingBehavior",
        "Meldanix.Controls.Web.BriskSelect.ListStylingBehavior.js")]
    [Designer(typeof(ListStylingDesigner))]
    [RequiredScript(typeof(ListExtenderBehaviorBase))]
    [TargetControlType(typeof(IListControl))]
    [ToolboxItem(false)]
    public class ListStylingExtender : OBExtenderControlBase
    {
        #region Properties

        /// <summary>
        /// Sets the normal cascading stylesheet (CSS) class name the extender control uses to highlight unselected options.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Description("Sets the normal cascading stylesheet (CSS) class name the extender control uses to highlight unselected options.")]
        public string NormalCssClass
        {
            get
            {
                // Unset reads as an empty string rather than null. The drop-down list and list box
                // constructors replace it with their default class names.
                return (string)(ViewState["NormalCssClass"] ?? string.Empty);
            }

            set
            {
                ViewState["NormalCssClass"] = value;
            }
        }

        /// <summary>
        /// Sets the selected cascading stylesheet (CSS) class name the extender control uses to highlight selected options.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Description("Sets the selected cascading stylesheet (CSS) class name the extender control uses to highlight selected options.")]
        public string SelectedCssClass
        {
            get
            {
                // Unset reads as an empty string. The owning list controls supply a default class
                // name in their constructors.
                return (string)(ViewState["SelectedCssClass"] ?? string.Empty);
            }

            set
            {
                ViewState["SelectedCssClass"] = value;
            }
        }

        #endregion Properties
    }
}
