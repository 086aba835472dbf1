namespace Meldanix.Common.DataCapture
{
    public class ICConfigurationOptionPackage
    {
    }
}
