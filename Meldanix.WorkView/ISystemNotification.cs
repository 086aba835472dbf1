/*
 * Defines a system notification with a test on an attribute, a template resource, and calls to
 * execute or send it.
 */
namespace Meldanix.WorkView
{
    using System.Collections.Generic;
    using FenteLor;

    public interface ISystemNotification : INotification, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        /// <summary>
        /// The one name INotification and ICoreObjectIndexedByName both give.
        /// </summary>
        new string Name { get; }

        long TestID { get; }
        string TestValue { get; }
        wvOperator TestOP { get; }

        NotificationFlags NotificationFlags { get; set; }
        long TemplateResourceID { get; set; }

        void Execute(ISession session, IObject wvObject);

        /// <summary>
        /// The optional values default to no attachment list, long.MaxValue attachments and no UPop
        /// links; the shorter overload takes only the session and the object.
        /// </summary>
        void Execute(ISession session, IObject wvObject, bool bypassLogicToDetermineIfTheNotificationShouldBeSent, List<long> attachmentIDs = null, long maxAttachments = long.MaxValue, bool sendAsUPopLinks = false);

        void Send(ISession session, IObject wvObject, IFilterQuery filterQuery);
        rmnotification GetDataObjectCopy();

    }
}
