using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.BriskSelect
{
    /// <summary>
    /// Moves previously selected list item options to the top of the drop-down menu and then 
    /// separates them from the remaining options with an '---' (more recently denoted by '4'). 
    /// Only applies to drop-down lists.
    /// </summary>
    /// <remarks>
    /// Developers - Please review Select.js and add 'MostRecentlyUsed' to listType of
    /// the method __splitListSetup and Get_DefaultSelectedValue within that code block.
    /// </remarks>
    [TargetControlType(typeof (DropDownList))]
    [Designer(typeof (ListMostRecentlyUsedDesigner))]
    public class ListMostRecentlyUsedExtender: OBExtenderControlBase
    {
        /// <summary>
        /// Enables remembering of the list item of previous selections.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnableClientState { get; set; }

        /// <summary>
        /// Initializes an instance of the Brisk Select ListMostRecentlyUsedExtender class.
        /// </summary>
        public ListMostRecentlyUsedExtender()
        {
            // Client state is on by default, so every new instance remembers previous selections
            // unless a page turns it off.
            EnableClientState = true;
        }

        /// <summary>
        /// Gets or sets the name of the CSS class that represents the list item options 
        /// that can also have the special group rendering.
        /// </summary>
        [DefaultValue("")]
        public virtual string CssClass
        {
            // A missing ViewState entry reads as an empty string rather than null, so the client
            // always receives a string.
            get { return (ViewState["CssClass"] == null) ? string.Empty : ((string)(ViewState["CssClass"])); }
            set { ViewState["CssClass"] = value; }
        }

        /// <summary>
        /// Gets or sets the maximum amount of list item options to move to the top of the 
        /// drop-down list.
        /// </summary>
        [DefaultValue(0)]
        public virtual int MruMax
        {
            // A missing ViewState entry reads as 0. The value is passed to the client behavior
            // unchanged and is never range-checked here.
            get { return (ViewState["MruMax"] == null) ? 0 : ((int)(ViewState["MruMax"])); }
            set { ViewState["MruMax"] = value; }
        }

        #region Server and Client Logic

        /// <summary>
        /// This property returns the client-side class that implements this 
        /// server control's client-side functionality in a javascript object
        /// containing properties used from ListMostRecentlyUsedBehavior.js
        /// </summary>
        /// <param name="targetControl"></param>
        /// <remarks>Inherited from ExtenderControlBase.cs/GetScriptDescriptors</remarks>
        protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
        {
            // The type name must exactly match the class registered in
            // ListMostRecentlyUsedBehavior.js, or the behavior is never created on the client.
            ScriptBehaviorDescriptor oScriptBehaviorDescriptor =
            new ScriptBehaviorDescriptor("Meldanix.Controls.Web.BriskSelect.ListMostRecentlyUsedBehavior", targetControl.ClientID);

            // The property names are case-sensitive and must match the property names the client
            // behavior exposes.
            oScriptBehaviorDescriptor.AddProperty("MruMax", MruMax);
            oScriptBehaviorDescriptor.AddProperty("CssClass", CssClass);
            
            // Only one behavior descriptor is produced, and it is bound to the target drop-down's
            // ClientID.
            ScriptDescriptor[] oScriptDescriptor = { oScriptBehaviorDescriptor }; 
            return oScriptDescriptor;
        }

        /// <summary>
        /// This property makes sure the client-side script (Behavior) 
        /// required for this server control is available on the client.
        /// </summary>
        /// <remarks>Inherited from ExtenderControlBase.cs/GetScriptReferences</remarks>
        protected override IEnumerable<ScriptReference> GetScriptReferences()
        {
            // The scripts are resolved as embedded resources of the assembly that holds this type,
            // so a subclass in another assembly must embed the same resource names.
            Assembly oAssembly = GetType().Assembly;
            string sAssemblyName = oAssembly.FullName;

            // client script unique to ListMostRecentlyUsedBehavior.js
            ScriptReference reference = new ScriptReference(
                "Meldanix.Controls.Web.BriskSelect.ListMostRecentlyUsed.ListMostRecentlyUsedBehavior.js", sAssemblyName);

            // client library - utility methods for select list manipulation
            ScriptReference reference2 = new ScriptReference(
                "Meldanix.Controls.Web.BriskSelect.Select.js", sAssemblyName);

            // client library - utility methods related to this project
            ScriptReference reference3 = new ScriptReference(
                "Meldanix.Controls.Web.BriskSelect.JSUtilities.js", sAssemblyName);
            
            // The behavior script comes first and the shared Select.js and JSUtilities.js
            // libraries come after it. The same three references are used by every extender here.
            ScriptReference[] oScriptReferences = { reference, reference2, reference3 };
            return oScriptReferences;
        }

        #endregion
    }
}
