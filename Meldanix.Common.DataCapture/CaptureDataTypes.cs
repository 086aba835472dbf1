namespace Meldanix.Common.DataCapture
{
    public enum CaptureDataTypes
    {
        DataNoMatch
    }
}
