namespace Meldanix.Common.DataCapture
{
    public class ClaimTableLearnedData
    {
    }
}
