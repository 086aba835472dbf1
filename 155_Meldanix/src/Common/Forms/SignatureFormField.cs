namespace Meldanix.Common.Forms
{
    public class SignatureFormField
    {
    }
}
