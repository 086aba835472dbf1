namespace Meldanix.Common.Forms
{
    public class UFUserDataset
    {
    }
}
