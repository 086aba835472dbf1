using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.BriskSelect
{
    /// <summary>
    /// The base functionality for any extender control
    /// <remarks>
    /// In the OnBase viewer the name of the control is usually found beginning
    /// with the two letters "OB". Except in circumstances of inheritance such as
    /// the Address control where you need 'Address' to be a part of the name the
    /// two letter sequence will help differentiate between controls that are for
    /// OnBase and general use controls. The two letter sequence also helps separate
    /// controls in the object browser.
    /// </remarks>
    /// </summary>
    public abstract class OBExtenderControlBase : ExtenderControl
    {
        public override Control FindControl(string id)
        {
            Control control = base.FindControl(id);
            // Search all the parent controls up the chain to the root control.
            // This way extenders can find host controls in the greater web page.
            for (var parent = this.NamingContainer; control == null && parent != null; control = parent.FindControl(id), parent = parent.NamingContainer) ;

            return control;
        }

    }
}
