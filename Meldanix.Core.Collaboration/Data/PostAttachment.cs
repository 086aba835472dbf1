/*
 * Maps one post attachment row to typed properties. Each row links a post, by PostID, to an
 * attached object identified by ObjectType and ObjectID. All three properties read and write the
 * row through base.dataObject.
 */
namespace Meldanix.Core.Collaboration.Data {

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = @"PostAttachment", Namespace = @"")]
    public class PostAttachment
        : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.cbpostattachments> {

        /// <summary>Initializes a new instance of the PostAttachment class</summary>
        public PostAttachment() : 
                base() {
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long PostID {
            get {
                return base.dataObject.postid;
            }
            set {
                base.dataObject.postid = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public AttachmentType ObjectType {
            get {
                // The stored integer is cast to AttachmentType with no range check, so an unknown
                // value comes through as an unnamed enum value.
                return ((AttachmentType)(base.dataObject.objecttype));
            }
            set {
                // Convert.ToInt64 stores the numeric value of the enum.
                base.dataObject.objecttype = System.Convert.ToInt64(value);
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ObjectID {
            get {
                return base.dataObject.objectid;
            }
            set {
                base.dataObject.objectid = value;
            }
        }
    }

}
