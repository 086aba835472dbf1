namespace Meldanix.Common.DataCapture
{
    public class ICEOBCodeDefinitionList
    {
    }
}
