/*
 * A span holding a view item's toolbar buttons in the order they are added; removing takes a
 * button out of its child list.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.View_Items
{
    public class HtmlViewItemToolbar : HTMLElement
    {
        public HtmlViewItemToolbar()
            : base("span")
        {
            this._class.Add("dranerel_wv_embedded_control_header_toolbar");
        }

        public void AddToolbarButton(HTMLElement button)
        {
            this.Children.Add(button);
        }

        public void RemoveToolbarButton(HTMLElement button)
        {
            this.Children.Remove(button);
        }
    }
}
