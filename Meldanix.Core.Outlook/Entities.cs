using System.IO;

namespace Meldanix.Core.Outlook
{
    /// <summary>
    /// Temporary storage of an outlook message item to process
    /// </summary>
    public class MessageItem
    {
        /// <summary>
        /// Initializes a new <see cref="MessageItem" /> object with the parameters passed in
        /// </summary>
        /// <param name="msgStream">Stream containing the outlook item (e.g. email)</param>
        /// <param name="guid">GUID for the outlook item. Used for mapping the XML from the ReadMessage2 method.</param>
        public MessageItem(Stream msgStream, string guid)
        {
            this.MsgStream = msgStream;
            this.Guid = guid;
        }

        /// <summary>
        /// Stream containing the outlook item (e.g. email)
        /// </summary>
        public Stream MsgStream { get; set; }
        /// <summary>
        /// GUID for the outlook item. Used for mapping the XML from the ReadMessage2 method.
        /// </summary>
        public string Guid { get; set; }
    }

    /// <summary>
    /// Temporary storage of an outlook message attachment to process
    /// </summary>
    public class AttachmentItem
    {
        /// <summary>
        /// Initializes a new <see cref="AttachmentItem" /> object with the parameters passed in
        /// </summary>
        /// <param name="attStream">Stream containing the outlook attachment (e.g. email attachment)</param>
        /// <param name="guid">GUID for the outlook item this attachment belongs to. Used for mapping the XML from the ReadMessage2 method.</param>
        /// <param name="fileName">The file name of the attachment</param>
        public AttachmentItem(Stream attStream, string guid, string fileName)
        {
            this.AttStream = attStream;
            this.Guid = guid;
            this.FileName = fileName;
        }

        /// <summary>
        /// Stream containing the outlook attachment (e.g. email attachment)
        /// </summary>
        public Stream AttStream { get; set; }
        /// <summary>
        /// GUID for the outlook item this attachment belongs to. Used for mapping the XML from the ReadMessage2 method.
        /// </summary>
        public string Guid { get; set; }
        /// <summary>
        /// The file name of the attachment. 
        /// </summary>
        public string FileName { get; set; }
    }
}
