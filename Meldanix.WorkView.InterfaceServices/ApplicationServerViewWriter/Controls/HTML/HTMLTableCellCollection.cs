namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    /// <summary>
    /// Contains a list of HTML table cells
    /// </summary>
    public class HTMLTableCellCollection
        : HTMLElementCollection<HTMLTableCell>
    {
        /// <summary>
        /// Constructs an instance of the HTMLTableCellCollection class with the HTML element containing it
        /// </summary>
        /// <param name="parent">The HTML element containing the table cells in this collection</param>
        public HTMLTableCellCollection(HTMLElement parent)
            : base(parent)
        {

        } //constructor
    } //class HTMLTableCellCollection
} //namespace
