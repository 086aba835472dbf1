/*
 * Renders elements that have no closing tag, such as img, writing the open tag and its class,
 * attributes and styles directly.
 */
using System.Web;
using System.Web.UI;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLVoidElement : HTMLElement
    {
        public HTMLVoidElement (string tagname) : base (tagname)
        {

        }

        internal HTMLVoidElement (string tagname, HTMLPage page) : base (tagname, page)
        {

        }

        #region Methods

        public override void PreRender()
        {

        }

        public override void Render (HtmlTextWriter writer)
        {
            PreRenderAttributes ();

            PreRender ();

            // WriteBeginTag leaves the tag open, so the manual-mode calls append attributes inline
            // before '>' closes it. Children and InnerHTML are never written.
            writer.WriteBeginTag (Tagname);

            RenderClass (writer, true);
            RenderAttributes (writer, true);
            RenderStyles (writer, true);

            writer.Write ('>');

            writer.WriteLine();
        }

        #endregion Methods
    }
}
