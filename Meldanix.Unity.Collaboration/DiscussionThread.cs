using System;
using Meldanix.Unity.Collaboration.Services;
using Meldanix.Workflow.Shared;

namespace Meldanix.Unity.Collaboration
{
    /// <summary>
    /// Class representing contextual feedback related to a <see cref="Document"/>.
    /// </summary>
    public sealed class DiscussionThread : UnityObject, IIndexedByID
    {
        // Services
        PostList _posts;

        // Properties
        /// <summary>
        /// The user who created this discussion thread.
        /// </summary>
        public User CreatedBy => Application.Core.GetUser(CreatedByUserID, true);

        /// <summary>
        /// The creation date for the discussion thread
        /// </summary>
        public DateTime DateCreated
        {
            // Set only by the deserializer, from "CreatedOn".
            get;
            internal set;
        }

        /// <summary>
        /// Indicates whether this discussion thread allows security access control via the use of Privileges.
        /// </summary>
        public bool IsSecurityEnabled
        {
            // From "Secure". When true, CanI asks the server for privileges. When false it assumes
            // View.
            get;
            internal set;
        }

        /// <summary>
        /// Message of the discussion thread.
        /// </summary>
        public string Message
        {
            get;
            internal set;
        }

        /// <summary>
        /// Subject of the discussion thread.
        /// </summary>
        public string Subject
        {
            get;
            internal set;
        }

        /// <summary>
        /// Unique identifer of the discussion thread. Represents the unqiue ID of the discussion thread element.
        /// </summary>
        public long ID
        {
            get;
            internal set;
        }

        /// <summary>
        /// Kept as an ID. CreatedBy resolves the user on every access.
        /// </summary>
        internal long CreatedByUserID
        {
            get;
            set;
        }

        /// <summary>
        /// Null until CanI first runs. After that the value is cached for the life of this object.
        /// </summary>
        internal DiscussionThreadPrivileges? Privileges
        {
            get;
            set;
        }

        #region Constructors

        internal DiscussionThread(Application app)
            : base(app)
        {
        }
        #endregion // Constructors

        #region Methods

        /// <summary>
        /// The privilege check is resolved lazily. A secured thread makes one server call and then
        /// reuses the result. An unsecured thread is given View alone. Asking for None is true only
        /// when the thread holds no privileges at all. Otherwise every requested flag must be set,
        /// so View|Edit fails on an unsecured thread.
        /// </summary>
        public bool CanI(DiscussionThreadPrivileges privileges)
        {
            if (!Privileges.HasValue)
            {
                if (IsSecurityEnabled)
                {
                    var collaborationService = Application.CoreContext.CollaborationServiceAccess;
                    Privileges = collaborationService.GetDiscussionThreadPrivileges(ID);
                }
                else
                {
                    Privileges = DiscussionThreadPrivileges.View;
                }
            }

            // IsFlagSet(None) would probably always pass, so None is handled by an equality check
            // instead.
            return privileges == DiscussionThreadPrivileges.None
                ? Privileges == DiscussionThreadPrivileges.None
                : Privileges.Value.IsFlagSet(privileges);
        }

        /// <summary>
        /// Fetches the posts on first call and returns the same list afterwards. Posts added on the
        /// server later are not seen.
        /// </summary>
        public PostList GetChildren()
        {
            if (_posts == null)
            {
                var collaborationService = Application.CoreContext.CollaborationServiceAccess;
                _posts = collaborationService.GetDiscussionThreadPosts(ID);
            }
            return _posts;
        }
        #endregion // Methods
    }

    /// <summary>
    /// Custom list of discussion threads.
    /// </summary>
    internal sealed class DiscussionThreadList : IndexedList<DiscussionThread>
    {
    }
}
