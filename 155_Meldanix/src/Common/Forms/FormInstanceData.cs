namespace Meldanix.Common.Forms
{
    public class FormInstanceData
    {
    }
}
