namespace Meldanix.Common.DataCapture
{
    public class EOBCodeDefinition
    {
    }
}
