namespace Meldanix.Common.Core
{
    public class UserMarkupSettingsList
    {
    }
}
