namespace Meldanix.Common.DataCapture
{
    public class EOBFieldPermutationList
    {
    }
}
