/*
 * Holds the attachments of one email request and can rebuild them from the older single-string
 * form, turning each delimited piece into one EmailAttachment.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Distribution
{
	/// <summary>
	/// Container for email attachments
	/// </summary>
	public class EmailAttachmentList : DataObjectList<EmailAttachment>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public EmailAttachmentList()
			: base()
		{
		}

        /// <summary>
        /// Constructor
        /// </summary>
        public EmailAttachmentList(string oldStyleAttachmentList)
            : base()
        {
            foreach (string attachment in EmailRequest.SplitStringByDelimitter(oldStyleAttachmentList))
            {
                EmailAttachment aAttachment = new EmailAttachment();
                // A piece such as "12|3|4" becomes item 12, class 3 and lifecycle 4 as a lifecycle
                // work item, while "12" becomes a plain item number; a piece that is not numeric
                // makes Convert.ToInt64 throw and ends construction.
                aAttachment.parse(attachment);
                Add(aAttachment);
            }
        }
    }
}
