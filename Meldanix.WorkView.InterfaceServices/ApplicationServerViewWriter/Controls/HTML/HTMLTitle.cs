/*
 * Models a title element whose Render writes only the tag and its inner text, with no attributes,
 * classes or styles, and no HTML encoding of the text.
 */
using System.Web.UI;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLTitle
        : HTMLElement
    {
        public HTMLTitle()
            : base("title")
        {

        } //constructor

        public override void Render(HtmlTextWriter writer)
        {
            writer.WriteBeginTag(Tagname);
            writer.Write(">");

            writer.Write(this.InnerText);

            writer.WriteEndTag(this.Tagname);
            writer.WriteLine();
        } //Render
    } //class HTMLTitle
} //namespace
