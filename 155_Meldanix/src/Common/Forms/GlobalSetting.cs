namespace Meldanix.Common.Forms
{
    public class GlobalSetting
    {
    }
}
