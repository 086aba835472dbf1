/*
 * Holds attachment rows and filters them by post in memory, without querying the database.
 */
namespace Meldanix.Core.Collaboration.Data {

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = @"PostAttachmentList", Namespace = @"")]
    public class PostAttachmentList
        : Meldanix.Data.Legacy.DataObjectList<PostAttachment> {

        /// <summary>
        /// Returns a new list of the attachments whose PostID equals postId, in enumeration order.
        /// The list is empty when nothing matches.
        /// </summary>
        public PostAttachmentList GetAttachmentsForPost(long postId)
        {
            PostAttachmentList rtn = new PostAttachmentList();

            foreach (PostAttachment attachment in this)
            {
                if (attachment.PostID == postId)
                {
                    rtn.Add(attachment);
                }
            }
            return rtn;
        }
    }

}
