/*
 * Declares a page as an element that also exposes its head section through Header.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces
{
    public interface IHtmlPage : IHtmlElement
    {
        IHtmlHead Header { get; }
    }
}
