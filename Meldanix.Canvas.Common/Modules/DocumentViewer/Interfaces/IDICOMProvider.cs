/*
 * Produces a URI string for the DICOM viewer from the initialization data; DICOMPageStrategy
 * receives this provider.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IDICOMProvider
    {
        string GetUri(InitializationStrategyDataProvider dataProvider);
    }
}
