namespace Meldanix.Common.DataCapture
{
    public class EOBDocumentClassificationPermutationList
    {
    }
}
