namespace Meldanix.Common.DataCapture
{
    public class ICConfigurationOptionList
    {
    }
}
