using System;
using System.Net.Mail;
using Meldanix.Data.Legacy;
using Meldanix.Rendering;
using FenteLor;

namespace Meldanix.Core.Distribution
{
    /// <summary>
    /// Describes fax distribution.
    /// </summary>
    public class FaxDistributionInfo : DataObjectContainer<faxqueue>
    {
        /// <summary>
        /// ID of the fax request.
        /// </summary>
        public long FaxId
        {
            get 
            { 
                return dataObject.distfaxnum; 
            }
        }

        /// <summary>
        /// Fax request queue ID.
        /// </summary>
        public long RequestId
        {
            get 
            { 
                return dataObject.distrequestnum; 
            }
        }

        /// <summary>
        /// Subject included in the distribution cover page.
        /// </summary>
        public string Subject
        {
            get 
            { 
                return dataObject.distsubject; 
            }
        }

        /// <summary>
        /// Name of the recipient.
        /// </summary>
        public string Recipient
        {
            get 
            { 
                return dataObject.recipname; 
            }
        }

        /// <summary>
        /// Fax phone number.
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                return dataObject.phonenumber;
            }
        }

        /// <summary>
        /// Items to be rendered to tiff and faxed.
        /// </summary>
        public EmailAttachmentList Attachments
        {
            get
            {
                // Built once on first read and cached; later changes to the underlying attachments
                // value are not reflected.
                if (_attachments == null)
                {
                    _attachments = new EmailAttachmentList();
                    // The stored list is semicolon separated; empty entries are skipped and every
                    // other piece must parse as a long.
                    string[] items = dataObject.attachments.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string attachment in items)
                    {
                        // Each piece is a numeric handle, e.g. "12;34" yields two attachments with
                        // handles 12 and 34.
                        EmailAttachment ea = new EmailAttachment(Convert.ToInt64(attachment));
                        _attachments.Add(ea);
                    }
                }
                return _attachments;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FaxDistributionInfo() { }

        private EmailAttachmentList _attachments;
    }

}
