/*
 * Read-only notification rule owned by an object type and ID: a test type comparing an attribute
 * data address to a value by operator, a name and recipient string, and notification, iteration
 * and delivery flags. AttributeDataAddress is a long here, unlike the string data addresses
 * elsewhere.
 */
namespace Meldanix.WorkView
{
    public interface INotification : ICoreObjectIndexedById
    {
        long ID { get; }
        Meldanix.WorkView.NotificationTestType TestType { get; }
        Meldanix.WorkView.wvOperator AttributeOperator { get; }
        string Value { get; }
        long AttributeDataAddress { get; }
        string Name { get; }
        string Recipients { get; }
        Meldanix.WorkView.ObjectType OwnerObjectType { get; }
        long OwnerObjectID { get; }
        Meldanix.WorkView.NotificationTypes NotificationType { get; }
        Meldanix.WorkView.NotificationIterationType IterationFlags { get; }
        Meldanix.WorkView.DeliveryFlags DeliveryFlags { get; }
    }
}
