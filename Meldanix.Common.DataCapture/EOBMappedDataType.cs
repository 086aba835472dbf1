namespace Meldanix.Common.DataCapture
{
    public class EOBMappedDataType
    {
    }
}
