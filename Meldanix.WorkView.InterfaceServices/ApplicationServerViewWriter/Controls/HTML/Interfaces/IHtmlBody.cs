namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces
{
    /// <summary>
    /// Body section of a page.
    /// </summary>
    public interface IHtmlBody : IHtmlElement
    {
    }
}
