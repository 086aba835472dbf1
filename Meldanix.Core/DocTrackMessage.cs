/*
 * Gives read-only access to a document tracking message row. CreateException and DeleteException
 * in DocTrackDocException check exception codes against a message's ID. The static methods fetch
 * messages for a folder from the tracking data-access service. Both list methods go through
 * getMessages, which sorts by MessageTitle.
 */
namespace Meldanix.Core
{
    using Meldanix;
    using Meldanix.Common.Core;
    using Meldanix.Core.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;
    using System;

    public class DocTrackMessage : DataObjectContainer<doctracmessages>, IDataIndexedById, ICoreObjectIndexedById
    {
        /// <summary>
        /// Starts from the folder's OverridableException messages. It then removes any message
        /// whose ID equals the ExceptionCode of an exception already recorded for this document and
        /// child folder. For example, if messages 4, 5 and 6 are available and exception 5 exists,
        /// only 4 and 6 are returned.
        /// </summary>
        public static DocTrackMessageList GetAvailableExceptionMessages(Session session, long docID, long childFolderID, Folder folder)
        {
            DocTrackMessageList messages = getMessages(session, DocTrackMessageType.OverridableException, folder);
            foreach (DocTrackDocException exception in DocTrackDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetExceptions(docID, childFolderID))
            {
                DocTrackMessage item = messages.Find(dtm => (dtm.ID == exception.ExceptionCode));
                if (item != null)
                {
                    messages.Remove(item);
                }
            }
            return messages;
        }

        public static DocTrackMessageList GetAvailableMessages(Session session, DocTrackMessageType type, Folder folder) => 
            getMessages(session, type, folder);

        public static DocTrackMessage GetMessage(Session session, long messageID) => 
            DocTrackDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetMessage(messageID, session);

        private static DocTrackMessageList getMessages(Session session, DocTrackMessageType type, Folder folder)
        {
            DocTrackMessageList messageList = DocTrackDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetMessageList((int) type, session, folder);
            // The sort compares titles with string.CompareTo, which is culture-sensitive. A null
            // title on the left-hand item throws NullReferenceException.
            messageList.Sort((x, y) => x.MessageTitle.CompareTo(y.MessageTitle));
            return messageList;
        }

        /// <summary>
        /// This ID is the value stored as ExceptionCode on exception records.
        /// </summary>
        public long ID =>
            base.dataObject.doctracmessagenum;

        public long Institution =>
            base.dataObject.institution;

        public string Message =>
            base.dataObject.doctracmessage;

        public DocTrackMessageType MessageType =>
            ((DocTrackMessageType) base.dataObject.doctracmessagetype);

        public string MessageTitle =>
            base.dataObject.doctracmessagetitle;

        public MessageSeverity Severity =>
            ((MessageSeverity) base.dataObject.severity);
    }
}
