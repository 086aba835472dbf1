namespace Meldanix.Core.Collaboration.Data {

    /// <summary>
    /// Grants a user or a user group access to a secured thread; IsGroup chooses which ID field
    /// applies.
    /// </summary>
    public class PostSecurity
        : CoreDataObjectContainerSessionBased<FenteLor.cbpostsecurity> {

        /// <summary>Initializes a new instance of the PostSecurity class</summary>
        public PostSecurity() : 
                base() {
        }

        //Properties//

        /// <summary>
        /// The thread this post security is assigned to.
        /// </summary>
        public long PostThreadID {
            get {
                return base.dataObject.postthreadid;
            }
            set {
                base.dataObject.postthreadid = value;
            }
        }
        /// <summary>
        /// Whether or not this security entry represents a user or a user group.  True = group, False = user
        /// </summary>
        public bool IsGroup {
            get {
                // Only a stored 1 means user; 2, 0 or any other value counts as a group.
                if (base.dataObject.userorgroup != 1)
                {
                    return true;
                }
                return false;
            }
            set {
                base.dataObject.userorgroup = ( value ? 2 : 1);
            }
        }
        /// <summary>
        /// The assoicated user ID if this entry does not represent a group.
        /// </summary>
        public long UserID {
            get {
                return base.dataObject.usernum;
            }
            set {
                base.dataObject.usernum = value;
            }
        }
        /// <summary>
        /// The assoicated user group ID if this entry does represent a group.
        /// </summary>
        public long UserGroupID {
            get {
                return base.dataObject.usergroupnum;
            }
            set {
                base.dataObject.usergroupnum = value;
            }
        }
    }

}
