using Meldanix.Data.Legacy;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// The markup settings rows of one user.
    /// </summary>
    public class UserMarkupSettingsList : DataObjectList<UserMarkupSettings>
    {
    }
}
