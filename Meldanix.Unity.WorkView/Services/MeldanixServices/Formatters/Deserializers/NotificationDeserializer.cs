/*
 * Maps an Element to a Notification with its ID, Name, action type and test type, and supplies an
 * empty NotificationList for collecting several.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class NotificationDeserializer : FullDeserializer<Notification, NotificationList>
    {
        public NotificationDeserializer(Meldanix.Unity.Application application) : base(application) { }

        public override NotificationList CreateItemList()
        {
            return new NotificationList();
        }

        public override Notification Deserialize(Element element)
        {
            // The GetEnum defaults are NoNotificationAction for NotificationType and Always for
            // NotificationTestType, used as the fallback values for the two enum properties.
            return new Notification(Application)
            {
                ID = element.GetID("ID"),
                Name = element.GetName("Name"),
                NotificationType = element.GetEnum("NotificationType", NotificationType.NoNotificationAction),
                NotificationTestType = element.GetEnum("NotificationTestType", NotificationTestType.Always)
            };
        }
    }
}
