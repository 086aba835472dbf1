namespace Meldanix.Common.Forms
{
    public class GlobalSettingData
    {
    }
}
