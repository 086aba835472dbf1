namespace Meldanix.Common.DataCapture
{
    public class ICDocumentClassificationPermutationList
    {
    }
}
