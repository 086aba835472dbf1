namespace Meldanix.Common.DataCapture
{
    public class EOBLearnedDataPackage
    {
    }
}
