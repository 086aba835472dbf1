namespace Meldanix.Common.Forms
{
    public class SignatureFieldValue
    {
    }
}
