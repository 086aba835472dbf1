namespace Meldanix.Common.Forms
{
    public class AttachedFile
    {
    }
}
