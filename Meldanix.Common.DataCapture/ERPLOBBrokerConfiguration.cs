namespace Meldanix.Common.DataCapture
{
    public class ERPLOBBrokerConfiguration
    {
    }
}
