/*
 * For a note, returns the page ID it is stapled to and whether it is a medical records note.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface INoteProvider
    {
        long GetStapledPageId(INote note);
        bool IsMedicalRecords(INote note);
    }
}
