/*
 * Base for WorkView inputs: an HTMLElement fixed to the "div" tag that adds no behavior of its
 * own.
 */
using System.Web;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Buttons;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Inputs
{
   public class HtmlWorkViewInputBase :HTMLElement
    {
       public HtmlWorkViewInputBase()
           :base("div")
       {

       }
    }
}
