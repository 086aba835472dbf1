/*
 * Models a style element that adds only its tag name to the base element.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLStyle
        : HTMLElement
    {
        public HTMLStyle()
            : base("style")
        {

        } //constructor
    } //class HTMLStyle
} //namespace
