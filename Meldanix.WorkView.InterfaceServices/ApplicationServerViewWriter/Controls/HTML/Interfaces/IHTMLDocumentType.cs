/*
 * Declares an HTML element that also exposes a read-only doctype drawn from
 * HTMLEnumerations.DOCTYPES.
 */
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter;
using System.Web.UI;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces
{
    public interface IHtmlDocumentType : IHtmlElement
    {
        HTMLEnumerations.DOCTYPES DocType { get; }
    }
}
