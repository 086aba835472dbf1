using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.BriskSelect
{
    /// <summary>
    /// Allows an ASP.NET control to plug into AJAX framework and directly call
    /// javascript functions on the associated component.
    /// </summary>
    [Designer(typeof(PairedListDesigner))]
    [System.Web.UI.TargetControlType(typeof(PairedListBox))]
    public class PairedListExtender : OBExtenderControlBase
    {
        #region Properties

        /// <summary>
        /// Defaults to false; the value lives in view state so it survives postbacks without being
        /// set again.
        /// </summary>
        [
        DefaultValue(false)
        ]
        public bool AllowMoveAll
        {
            get
            {
                // Check to see if the member field has been initialized.
                if (this.ViewState["AllowMoveAll"] == null)
                {
                    // The member field has not been initialized. Return the
                    // default value of the corresponding Property.
                    return false;
                }

                // Return current value.
                return ((bool)ViewState["AllowMoveAll"]);
            }
            set
            {
                ViewState["AllowMoveAll"] = value;
            }
        }
        #endregion Properties

        #region Methods

        protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
        {
            // The client behavior name must match the type registered by the embedded
            // PairedListBehavior script, or the descriptor binds to nothing.
            ScriptBehaviorDescriptor descriptor = new ScriptBehaviorDescriptor("Meldanix.Controls.Web.BriskSelect.PairedListBehavior", targetControl.ClientID);
            // AllowMoveAll is copied to the client behavior on each render, so a change on the
            // server shows up only after the next response.
            descriptor.AddProperty("AllowMoveAll", AllowMoveAll);
            return new ScriptDescriptor[] { descriptor };
        }

        /// <summary>
        /// All three scripts are embedded resources of this control's own assembly, addressed by
        /// its full name.
        /// </summary>
        protected override IEnumerable<ScriptReference> GetScriptReferences()
        {
            Assembly executingAssembly = this.GetType().Assembly;
            string embeddedAssemblyName = executingAssembly.FullName;

            ScriptReference reference1 = new ScriptReference("Meldanix.Controls.Web.BriskSelect.PairedList.PairedListBehavior.js", embeddedAssemblyName);
            ScriptReference reference2 = new ScriptReference("Meldanix.Controls.Web.BriskSelect.PairedListBox.js", embeddedAssemblyName);
            ScriptReference reference3 = new ScriptReference("Meldanix.Controls.Web.BriskSelect.Select.js", embeddedAssemblyName);
            // The behavior script comes first, followed by the list box and select scripts it is
            // paired with.
            return new ScriptReference[] { reference1, reference2, reference3 };
        }
        #endregion
    }
}
