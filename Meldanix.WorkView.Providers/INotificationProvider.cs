/*
 * Declares system notification reads per data source: by ID, global ones, all of them, or those
 * for an IClass.
 */
namespace Meldanix.WorkView.Providers
{
    public interface INotificationProvider : IProviderBase
    {
        ISystemNotification FromID(string dataSourceName, long notificationID);
        ICoreObjectList<ISystemNotification> GetGlobalNotifications(string datasourceName);
        ICoreObjectList<ISystemNotification> GetNotifications(string datasourceName);
        /// <summary>
        /// Takes the IClass object itself rather than its ID.
        /// </summary>
        ICoreObjectList<ISystemNotification> GetNotifications(string datasourceName, IClass wvClass);
    }
}
