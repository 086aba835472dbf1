/*
 * Returns the login banner entries for a client type: active system notifications for that client
 * and the current user are turned into LoginBannerItemModel entries with localized text, in the
 * order the module returns them.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;
using Meldanix.Core.Notifications;
using Meldanix.Services;

namespace Meldanix.Canvas.Foundation.Services
{
    [ServiceClass(typeof(CanvasFoundationProvider), @"Core\LoginBanner")]
    public class LoginBannerServiceHandler : ServiceClassBase
    {
        #region Service Methods

        [ServiceMethod("GetLoginBannerItems")]
        [ServiceParameter("clientType", true)]
        [ServiceParameter("items", true)]
        public void GetLoginBannerItems()
        {
            var clientType = GetRequestEnum<SystemNotificationClientFlag>("clientType");

            var systemNotificationModule = new SystemNotificationModule(Session);
            var systemNotificationList = systemNotificationModule.GetActiveSystemNotificationsForClientAndCurrentUser(clientType, 0);
            var loginBannerItemList = new ModelListBase<LoginBannerItemModel>();
            // Items are added inside a bulk-modification scope, which is disposed before
            // BackingElementList is read for the response.
            using (loginBannerItemList.PerformBulkModifications())
            {
                foreach (var systemNotification in systemNotificationList)
                {
                    // Each banner item takes the notification number as its Id; when there are no
                    // active notifications, the response holds an empty list.
                    var loginBannerItemModel = new LoginBannerItemModel { Id = systemNotification.NotificationNumber, Text = systemNotificationModule.GetSystemNotificationTextLocalized(systemNotification), StartDate = systemNotification.StartDate };
                    loginBannerItemList.Add(loginBannerItemModel);
                }
            }
            SoaResponse.AddParameter("items", loginBannerItemList.BackingElementList);
        }
        #endregion
    }
}
