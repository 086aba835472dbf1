/*
 * Mutable notification bar entry: application, sender and recipient user numbers, target object
 * key, subkey and type, description and creation date. GetDataObjectCopy returns an
 * rmnotificationbaritem, as this interface does not implement IDataObjectContainer.
 */
using System;

namespace Meldanix.WorkView
{
    public interface INotificationBarItem
    {
        long ApplicationID { get; set; }
        DateTime CreatedDate { get; set; }
        string Description { get; set; }
        long FromUserNum { get; set; }
        long ID { get; set; }
        long ObjectKey { get; set; }
        long ObjectSubKey { get; set; }
        Meldanix.WorkView.ObjectType ObjectType { get; set; }
        long ToUserNum { get; set; }

        FenteLor.rmnotificationbaritem GetDataObjectCopy();
    }
}
