/*
 * Read-only record of a user's notification on an object, with source and previous filter and
 * value data.
 */
namespace Meldanix.WorkView
{
    public interface IUserDefinedNotification : INotification, ICoreObjectIndexedById
    {
        long Flags { get; }
        long NotificationID { get; }
        long ObjectID { get; }
        long OptType { get; }
        /// <summary>
        /// PrevFilterID and PrevValue sit beside the Source members as a second filter and value
        /// pair.
        /// </summary>
        long PrevFilterID { get; }
        string PrevValue { get; }   
        string SourceDataAddress { get; }     
        long SourceFilterID { get; }      
        long SourceOp { get; }      
        string SourceValue { get; }       
        long UserNotifyType { get; }                   
        long UserNum { get; }                                 
    }
}
