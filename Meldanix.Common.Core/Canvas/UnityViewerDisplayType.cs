/*
 * Eight viewer display kinds, numbered 0 (Document) to 7 (CloudDicom) in declaration order.
 */
namespace Meldanix.Common.Core.Canvas
{
    public enum UnityViewerDisplayType
    {
        Document,
        HTML,
        OLEObject,
        OfficeIntegration,
        Excel,
        DestroyedObject,
        DicomVna,
        CloudDicom
    }
}
