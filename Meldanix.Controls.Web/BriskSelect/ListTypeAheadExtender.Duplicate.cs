using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

namespace Meldanix.Controls.Web.BriskSelect
{
    /// <summary>
    /// The Type Ahead extender control for lists
    /// </summary>
    [ClientScriptResource("Meldanix.Controls.Web.BriskSelect.ListTypeAheadBehavior",
        "Meldanix.Controls.Web.BriskSelect.ListTypeAheadBehavior.js")]
    [Designer(typeof(ListTypeAheadDesigner))]
    [RequiredScript(typeof(ListExtenderBehaviorBase))]
    [TargetControlType(typeof(IListControl))]
    [ToolboxItem(false)]
    public class ListTypeAheadExtender : OBExtenderControlBase
    {
        #region Public Methods

        /// <summary>
        /// The cascading stylesheet (CSS) class name the extender control uses to highlight partial matched options.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Description("Contains the name of a CSS class name that is applied to the text that matches what the user has typed so far.")]
        public string SearchMatchCssClass
        {
            get
            {
                // Unset reads as an empty string rather than null. The list controls' constructors
                // assign their default search-match class, which markup can override.
                return (string)(ViewState["SearchMatchCssClass"] ?? string.Empty);
            }

            set
            {
                ViewState["SearchMatchCssClass"] = value;
            }
        }
        #endregion
    }
}
