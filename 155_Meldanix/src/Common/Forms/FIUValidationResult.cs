namespace Meldanix.Common.Forms
{
    public class FIUValidationResult
    {
    }
}
