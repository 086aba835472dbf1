namespace Meldanix.Common.Forms
{
    public class FieldValueXmlProcessor
    {
    }
}
