namespace Meldanix.Common.DataCapture
{
    public class ICMappedDataType
    {
    }
}
