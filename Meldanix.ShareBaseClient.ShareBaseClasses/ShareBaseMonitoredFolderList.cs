using Meldanix.Data.Legacy;

namespace Meldanix.ShareBaseClient.ShareBaseClasses
{
    /// <summary>
    /// This class is a list of monitored folders.
    /// </summary>
    public class ShareBaseMonitoredFolderList : DataObjectList<ShareBaseMonitoredFolder>
    {

    }
}
