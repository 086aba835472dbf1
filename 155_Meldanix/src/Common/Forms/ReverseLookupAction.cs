namespace Meldanix.Common.Forms
{
    public class ReverseLookupAction
    {
    }
}
