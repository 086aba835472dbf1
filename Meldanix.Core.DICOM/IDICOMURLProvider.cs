/*
 * Builds viewer, federated search and thumbnail URLs; only the viewer URL needs a Session.
 */
namespace Meldanix.Core.DICOM
{
    public interface IDICOMURLProvider
    {
        string GenerateViewingURL(Session session, string studyUID);

        string GenerateFederatedSearchURL(string patientID);

        string GenerateThumbnailURL(string studyUID, string deviceID);
    }
}
