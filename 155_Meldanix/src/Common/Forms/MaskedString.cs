namespace Meldanix.Common.Forms
{
    public class MaskedString
    {
    }
}
