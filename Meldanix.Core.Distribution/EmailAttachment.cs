using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Distribution.Data;

namespace Meldanix.Core.Distribution
{
	/// <summary>
	/// Container for information about an email attachment
	/// </summary>
	public class EmailAttachment : DataObjectContainer<emailqueueattach>
	{
        #region ctors
        /// <summary>
        /// Constructor
        /// </summary>
        public EmailAttachment()
			: base()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public EmailAttachment(Int64 itemnum)
            : base()
        {
            ItemNum = itemnum;
            // A bare item number is marked ItemNum. The three-value constructor marks the
            // attachment WorkItemFromLifecycle instead, so the type always matches which fields
            // were set.
            AttachmentType = EmailAttachmentType.ItemNum;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public EmailAttachment(Int64 id, Int64 classid, Int64 lcnum)
            : base()
        {
            ItemNum = id;
            ClassID = classid;
            LifeCycleNum = lcnum;
            AttachmentType = EmailAttachmentType.WorkItemFromLifecycle;
        }
        #endregion

        /// <summary>
		/// Gets or sets the id of the email attachment.
		/// </summary>
		public Int64 ID
		{
			get { return dataObject.emailqueueattnum; }
			set { dataObject.emailqueueattnum = value; }
        }

        /// <summary>
        /// Gets or sets the request that this attachment is associated with
        /// </summary>
        public Int64 RequestId
        {
            get { return dataObject.distrequestnum; }
            set { dataObject.distrequestnum = value; }
        }

        /// <summary>
        /// Gets or sets the type of attachment
        /// </summary>
        public EmailAttachmentType AttachmentType
        {
            get { return (EmailAttachmentType)dataObject.attachmenttype; }
            set { dataObject.attachmenttype = (Int64)value; }
        }

        /// <summary>
        /// Gets or sets the sequence id of the attachment.
        /// </summary>
        public Int64 SequenceID
        {
            get { return dataObject.sequenceid; }
            set { dataObject.sequenceid = value; }
        }

        /// <summary>
        /// Gets or sets the ItemNum of the attachment
        /// </summary>
        public Int64 ItemNum
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        /// <summary>
        /// Gets or sets the upop classid of the attachment
        /// </summary>
        public Int64 ClassID
        {
            get { return dataObject.classid; }
            set { dataObject.classid = value; }
        }

        /// <summary>
        /// Gets or sets the upop lifecycle number of the attachment
        /// </summary>
        public Int64 LifeCycleNum
        {
            get { return dataObject.lcnum; }
            set { dataObject.lcnum = value; }
        }

        /// <summary>
        /// Gets or sets the flag of the attachment
        /// </summary>
        public Int64 Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }


        internal void parse(string attachment)
        {
            // The legacy format is either "item|class|lifecycle" or a single item number. With a
            // pipe present, at least three numeric parts are required, or indexing or Convert
            // throws; any parts after the third are ignored.
            if (attachment.IndexOf('|') != -1)
            {
                string[] array = attachment.Split('|');
                ItemNum = Convert.ToInt64(array[0]);
                ClassID = Convert.ToInt64(array[1]);
                LifeCycleNum = Convert.ToInt64(array[2]);
                AttachmentType = EmailAttachmentType.WorkItemFromLifecycle;
            }
            else
            {
                // Throws FormatException if the text is not numeric. Convert.ToInt64 of a null
                // string returns 0, but the IndexOf call above already throws on null.
                ItemNum = Convert.ToInt64(attachment);
                AttachmentType = EmailAttachmentType.ItemNum;
            }
        }

        #region Static Methods
        /// <summary>
        /// Gets the attachments for a specified request.
        /// </summary>
        public static EmailAttachmentList GetAttachments(string dataSource, long requestid)
        {
            return DistributionDataAccessRegistry.Instance.GetService().Create(dataSource).GetAttachmentsForEmailRequest(requestid);
        }

        /// <summary>
        /// Store email attachment
        /// </summary>
        /// <param name="dataSourceName">the datasourcename</param>
        /// <param name="attachment">the attachment object</param>
        public static void StoreEmailAttachment(string dataSourceName, EmailAttachment attachment)
        {
            DistributionDataAccessRegistry.Instance.GetService().Create(dataSourceName).StoreEmailAttachment(attachment);
        }
        #endregion 
    }
}
