/*
 * Gives Unity code access to document discussion threads and their posts by forwarding to the core
 * collaboration module. That module is created and initialized with this module's session on first
 * use, then reused. Thread listing runs with view privilege checks overridden, privilege lookups
 * pass through unchanged, and post retrieval returns a thread's posts in nested order with the
 * thread entries removed.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Unity.Modules
{
    internal sealed class CollaborationModule : UnityModuleBase
    {
        private Meldanix.Core.Collaboration.Module _module;
        private Meldanix.Core.Collaboration.Module coreCollaborationModule
        {
            get
            {
                // Creation waits until a call first needs the module; later calls reuse the same
                // initialized instance.
                if (_module == null)
                {
                    _module = new Core.Collaboration.Module();
                    _module.Initialize(Session);
                }

                return _module;
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="CollaborationModule"/> class.
        /// </summary>
        /// <param name="session">The Unity session used to interact with the
        /// OnBase system.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="session"/> is <see langword="null" />.
        /// </exception>
        internal CollaborationModule(Session session) : base(session) { }
        
        internal Meldanix.Core.Collaboration.DiscussionThreadList
            GetDiscussionThreads(DiscussionThreadOptions options)
        {
            // The override lasts only for the using block, so View privilege checks are restored
            // once the threads are fetched, even if the call throws.
            using (Session.Security.OverrideDiscussionThreadPrivilegeChecks(DiscussionThreadPrivilege.View))
            {
                return coreCollaborationModule.GetDiscussionThreads(
                    Meldanix.Core.Collaboration.PostObjectType.Document,
                    options.Document.ID);
            }
        }

        internal Meldanix.DiscussionThreadPrivilege GetPrivileges(long discussionThreadID)
        {
            return coreCollaborationModule.GetDiscussionThreadPrivileges(discussionThreadID);
        }

        internal Meldanix.Core.Collaboration.Data.PostList GetDiscussionThreadPosts(
            long discussionThreadID)
        {
            // This lookup only confirms that the thread's post and its document exist; the post
            // itself is not used further.
            var post = Meldanix.Core.Collaboration.Data.PostObject.FromThreadID(Session, discussionThreadID);
            if (post == null || post.Document == null)
            {
                throw new System.ArgumentNullException(
                    $"The post or the document on the post was not found for discussion thread id {discussionThreadID}");
            }

            Meldanix.Core.Collaboration.Data.PostList posts =
                coreCollaborationModule.GetAllPostsByDiscussionId(0, discussionThreadID);
            // Thread entries are collected before sorting so they can be removed by reference
            // afterwards, leaving only the posts inside the thread.
            Meldanix.Data.Legacy.DataObjectList<Meldanix.Core.Collaboration.Data.Post> threads =
                posts.FindAll(p => p.IsThread);

            posts.NestedSort();

            foreach (Meldanix.Core.Collaboration.Data.Post thread in threads)
            {
                posts.Remove(thread);
            }

            return posts;
        }
    }
}
