namespace Meldanix.Common.DataCapture.Configuration
{
    public class ICDocumentTypeProbabilityList
    {
    }
}
