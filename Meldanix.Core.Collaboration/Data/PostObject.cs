/*
 * Links a discussion thread to an attached object, using the row's postthreadid, objecttype and
 * objectid columns. FromThreadID loads a thread's link through DataAccess, passing along the
 * caller's session. The Document property then turns ObjectID into a Document using this object's
 * own Session, so both lookups run under a session.
 */
namespace Meldanix.Core.Collaboration.Data {

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = @"PostObject", Namespace = @"")]
    public class PostObject
        : CoreDataObjectContainerSessionBased<FenteLor.cbpostobjects> {

        /// <summary>Initializes a new instance of the PostObject class</summary>
        public PostObject() : 
                base() {
        }

        /// <summary>
        /// Gets the PostObject associated with the thread ID
        /// </summary>
        /// <param name="threadId">The thread ID associated with the object</param>
        /// <returns>The postobject (which is a document), with security</returns>
        public static PostObject FromThreadID(Session session, long threadId)
        {
            DataAccess da = new DataAccess(session);
            // Returns whatever GetPostObjectByThreadID returns for this thread ID, with no further
            // checks.
            return da.GetPostObjectByThreadID(threadId);
        }

        public Meldanix.Core.Document Document
        {
            get 
            {
                // Runs a new lookup on every read, and the result is not cached. ObjectType is not
                // checked before ObjectID is used as a document ID.
                return Meldanix.Core.Document.FromID(Session, this.ObjectID);
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long PostThreadID {
            get {
                return base.dataObject.postthreadid;
            }
            set {
                base.dataObject.postthreadid = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PostObjectType ObjectType {
            get {
                // The stored integer is cast to PostObjectType with no range check.
                return ((PostObjectType)(base.dataObject.objecttype));
            }
            set {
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
