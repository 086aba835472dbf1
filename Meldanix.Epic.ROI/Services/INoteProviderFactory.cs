/*
 * Supplies the note data provider to use.
 */
namespace Meldanix.Epic.ROI.Services
{
    internal interface INoteProviderFactory
    {
        INoteDataProvider GetNoteDataProvider();
    }
}
