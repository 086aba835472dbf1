/*
 * Wraps one discussion post row, reached through base.dataObject, as a session-bound object whose
 * properties read and write that row's columns. A post whose ParentPostID is 0 counts as a thread
 * start; replies carry both their parent's ID and their thread's ID. The parent's subject and
 * author are loaded lazily through Module.GetPost and cached in two private fields, where null and
 * -1 mean not yet loaded. Setting UseSecurity calls DataAccess.Update straight away, while the
 * other setters only assign fields of the row. A nested comparer orders posts by posting date.
 */
namespace Meldanix.Core.Collaboration.Data {

    [System.SerializableAttribute()]
    [Meldanix.Data.Legacy.VirtualColumn(@"readusernum", Meldanix.Data.DataType.BigInteger, Property = @"_readusernum", DefaultValue = "0")]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = @"Post", Namespace = @"")]
    public class Post : CoreDataObjectContainerSessionBased<FenteLor.cbpost>, Meldanix.Data.Legacy.IDataIndexedById, Meldanix.ICoreObjectIndexedById, Meldanix.ICollaborationItem {
        /// <summary>
        /// Backs the readusernum virtual column declared on the class, whose default is 0; IsRead
        /// counts any value above 0 as read.
        /// </summary>
        private long _readusernum;
        /// <summary>
        /// Null means the parent subject has not been loaded yet; PopulateParentPostInfo sets it to
        /// an empty string for a thread start or to the parent's subject.
        /// </summary>
        private string _parentPostSubject;
        /// <summary>
        /// -1 means not yet loaded; PopulateParentPostInfo sets it to 0 for a thread start or to
        /// the parent's user ID. If the parent lookup returns null the field stays -1, so every
        /// later read tries the lookup again.
        /// </summary>
        private long _parentPostUserID = -1;
        
        /// <summary>Initializes a new instance of the Post class</summary>
        /// <overloads>Initializes a new instance of the Post class</overloads>
        public Post() : 
                base() {
            _readusernum = 0;
        }
        
        /// <summary>Initializes a new instance of the Post class</summary>
        /// <param name="subject"></param>
        /// <param name="text"></param>
        public Post(string subject, string text) : 
                base() {
            this.Subject = subject;
            this.Text = text;
            _readusernum = 0;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsRead {
            get {
                return (_readusernum > 0);
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Subject {
            get {
                return base.dataObject.postsubject ;
            }
            set {
                base.dataObject.postsubject = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Text {
            get {
                return base.dataObject.posttext ;
            }
            set {
                base.dataObject.posttext = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime DatePosted {
            get {
                return base.dataObject.postdate ;
            }
            set {
                base.dataObject.postdate = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long UserID {
            get {
                return base.dataObject.usernum ;
            }
            set {
                base.dataObject.usernum = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ParentPostID {
            get {
                return base.dataObject.parentpostid ;
            }
            set {
                base.dataObject.parentpostid = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long PostThreadID {
            get {
                return base.dataObject.postthreadid ;
            }
            set {
                base.dataObject.postthreadid = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public virtual bool UseSecurity {
            get {
                // Only a stored 1 reads as true; 0, 2 or any other value reads as false.
                if ((base.dataObject.usessecurity != 1)) {
                    return false;
                }
                return true;
            }
            set {
                // Comparing with the current value first means assigning an unchanged value skips
                // the database update.
                if ((this.UseSecurity != value)) {
                    base.dataObject.usessecurity = (value ? 1 : 0);
                    new DataAccess(Session).Update(this);
                }
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsThread {
            get {
                // Any nonzero parent ID, negative ones included, makes the post a reply.
                if ((this.ParentPostID != 0)) {
                    return false;
                }
                return true;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long LFT {
            get {
                return base.dataObject.lft ;
            }
            set {
                base.dataObject.lft = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long RGT {
            get {
                return base.dataObject.rgt ;
            }
            set {
                base.dataObject.rgt = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DiscussionThread Thread
        {
            get
            {
                // A DiscussionThread that is itself the thread start returns itself. In every
                // other case a new DataAccess fetches the thread by PostThreadID on each read, and
                // the result is not cached.
                if (this.IsThread && this is DiscussionThread)
                    return (DiscussionThread)this;

                DataAccess da = new DataAccess(Session);
                return da.GetDiscussionThreadByID(this.PostThreadID);
            }
        }

        /// <summary>
        /// Children is null unless the PostList is sorted NestedSort
        /// </summary>
        public PostList Children { get; set; } = null;

        /// <summary>
        /// Gets a ParentPostUserID for this Post.  If it is not a reply, this will be 0
        /// </summary>
        public long ParentPostUserID
        {
            get
            {
                if (_parentPostUserID < 0)
                {
                    PopulateParentPostInfo();
                }
                return _parentPostUserID;
            }
            set
            {
                _parentPostUserID = value;
            }
        }
        /// <summary>
        /// Gets the ParentPostSubject for the post.  If it is not a reply, this will be empty
        /// </summary>
        public string ParentPostSubject
        {
            get
            {
                if (_parentPostSubject == null)
                {
                    PopulateParentPostInfo();
                }
                return _parentPostSubject;
            }
            set
            {
                _parentPostSubject = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long ID {
            get {
                return base.dataObject.postid ;
            }
            set {
                base.dataObject.postid = value;
            }
        }

        /// <summary>
        /// Gets the text of the message without the "----------" delimiter (if present)
        /// </summary>
        /// <returns></returns>
        public string GetMessageText()
        {
            // Example: for Text "Thanks\r\n\r\n-----...\r\nOld" the marker is found at index 6, so
            // "Thanks" is returned. When the marker is missing, the whole text comes back
            // unchanged. Only the first occurrence of the marker counts.
            int quotedTextIndex = getQuotedTextStartIndex(Text);
            if (quotedTextIndex == -1)
                return Text;
            else
                return Text.Substring(0, quotedTextIndex);
        }
        /// <summary>
        /// Finds the start of the message which was copied when replying to a comment
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private int getQuotedTextStartIndex(string text)
        {
            // The marker is a blank line followed by a run of dashes. A null text throws here,
            // because it is passed straight to IndexOf.
            return text.IndexOf("\r\n\r\n--------------------");
        }
        /// <summary>
        /// Loads the Parent PostID and PostSubject for use with replies.  This only does anything if the Post is a reply and not the beginning element in a discussion thread.
        /// </summary>
        private void PopulateParentPostInfo()
        {
            // A thread start gets an empty subject and a user ID of 0. These are not the unloaded
            // markers, so the lazy getters stop reloading.
            if (this.ParentPostID == 0)
            {
                this.ParentPostSubject = string.Empty;
                this.ParentPostUserID = 0;
            }
            else
            {
                Module md = new Module(this.Session);
                Post p = md.GetPost(this.ParentPostID);

                // A missing parent leaves both caches unset, so the getters return null and -1 and
                // try the lookup again on their next read.
                if (p == null)
                    return;

                this.ParentPostSubject = p.Subject;
                this.ParentPostUserID = p.UserID;
            }
        }

        public class SortByDateComparer : System.Collections.Generic.IComparer<Post>
        {
            #region IComparer<Post> Members

            public int Compare(Post x, Post y)
            {
                // Sorts in ascending order of DatePosted. Equal dates compare as 0, and because
                // List.Sort is not stable, such posts may end up in any order.
                return System.DateTime.Compare(x.DatePosted, y.DatePosted);
            }

            #endregion
        }
    }

}
