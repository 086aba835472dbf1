/*
 * Holds the col elements of a column group, each collection tied to the element that owns it.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLColCollection
        : HTMLElementCollection<HTMLCol>
    {
        public HTMLColCollection(HTMLElement parent)
            : base(parent)
        {

        } //constructor
    } //class HTMLColCollection
} //namespace
