namespace Meldanix.Common.Forms
{
    public class XmlFormInput
    {
    }
}
