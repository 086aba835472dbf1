using System;
using System.Collections.Generic;
using Meldanix.Unity.Collaboration.Services;

namespace Meldanix.Unity.Collaboration
{
    /// <summary>
    /// Represents a post on a discussion thread.
    /// </summary>
    public sealed class Post : UnityObject, IIndexedByID
    {
        /// <summary>
        /// Replies to this post
        /// </summary>
        public PostList Children
        {
            // Filled from a nested "Children" list when the reply carries one.
            get;
            internal set;
        }

        /// <summary>
        /// The user who posted this discussion thread.
        /// </summary>
        public User CreatedBy
        {
            // Resolves the user again on every access, from CreatedByUserID.
            get { return Application.Core.GetUser(CreatedByUserID, true); }
        }

        /// <summary>
        /// The creation date for the post
        /// </summary>
        public DateTime DateCreated
        {
            get;
            internal set;
        }

        /// <summary>
        /// The message of the post
        /// </summary>
        public String Message
        {
            get;
            internal set;
        }

        /// <summary>
        /// The subject of the post
        /// </summary>
        public String Subject
        {
            get;
            internal set;
        }

        /// <summary>
        /// Unique identifer of the post.  Represents the unqiue ID of the post element.
        /// </summary>
        public long ID
        {
            get;
            internal set;
        }

        /// <summary>
        /// Read from "UserID" by PostDeserializer.
        /// </summary>
        internal long CreatedByUserID
        {
            get;
            set;
        }

        internal Post(Application app)
            : base(app)
        {
        }
    }
    /// <summary>
    /// A list of posts
    /// </summary>
    public sealed class PostList : IndexedList<Post>
    {
        /// <summary>
        /// Internal constructor, so only this library builds post lists.
        /// </summary>
        internal PostList()
            : base()
        {
        }
    }

    /// <summary>
    /// A class representing the paginated results of a request for posts.
    /// </summary>
    public sealed class Posts : BasePagingEnumerable<Post>
    {
        /// <summary>
        /// The thread whose posts are loaded. PagingGuid is not used for loading.
        /// </summary>
        private readonly long _discussionThreadID;

        internal Posts(Application app, string pagingGuid, long discussionThreadID)
            : base(app, pagingGuid)
        {
            _discussionThreadID = discussionThreadID;
        }

        /// <summary>
        /// An identifier used to make the root element in the xml response recognizeable as containing a list of 
        /// objects of the type defined by the generic type parameter T. 
        /// </summary>
        protected override string EnumerableName
        {
            // Must match the root element name of the reply.
            get { return "Posts"; }
        }

        /// <summary>
        /// Clear the instance paging
        /// </summary>
        protected override void ClearPagingInstance()
        {
            Application.CoreContext.CollaborationServiceAccess.PagingServiceAccess.ClearPagingInstance(PagingGuid);
        }

        /// <summary>
        /// Load all the posts for this Thread
        /// </summary>
        /// <returns>The number of posts loaded</returns>
        protected override int LoadPageItems()
        { 
            // Each load asks for the thread's whole post list, not the next page of it.
            var posts = Application.CoreContext.CollaborationServiceAccess.GetDiscussionThreadPosts(_discussionThreadID);
            CachedItems.AddRange(posts);

            return posts.Count;
        }
    }
}
