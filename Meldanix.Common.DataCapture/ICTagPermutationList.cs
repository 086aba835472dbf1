namespace Meldanix.Common.DataCapture
{
    public class ICTagPermutationList
    {
    }
}
