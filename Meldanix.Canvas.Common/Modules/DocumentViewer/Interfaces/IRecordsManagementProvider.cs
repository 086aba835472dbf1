/*
 * Reports whether records management has destroyed a given document.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IRecordsManagementProvider
    {
        bool IsDestoryedByRecordsManagement(IDocument document);
    }
}
