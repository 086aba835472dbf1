namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// A line item (claim) table's layout: where its columns and rows lie on the page.
    /// </summary>
    public class ParsedLineItemTable
    {
    }
}
