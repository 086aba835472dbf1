using System;
using System.Collections.Generic;

namespace Meldanix.Core.Collaboration.Data {

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = @"PostList", Namespace = @"")]
    public class PostList
        : Meldanix.Data.Legacy.DataObjectList<Post> {

        /// <summary>
        /// Sorts the postlist for use in the discussions display.
        /// </summary>
        /// <remarks> This will sort post lists that are derived from threads returned from GetThreadedPostReplies of Module
        /// as well as properly top sort them -- ie: parents are first, replies are right below their parents, and if
        /// multiple replies have the same parent, they should be right after the parent.
        /// All using recursion (you have to have some fun in software development).</remarks>
        public void ShallowSort()
        {
            // Flattens the tree into display order, with each post's whole reply subtree inserted
            // right after it and sorted by date.
            bool sortReplies = true;
            bool nestReplies = false;
            SortList(sortReplies, nestReplies);
        }
        public void NestedSort()
        {
            // Keeps top-level posts in the list and hangs deeper replies off Children, leaving
            // them in their original order.
            bool sortReplies = false;
            bool nestReplies = true;
            SortList(sortReplies, nestReplies);
        }
        private void SortList(bool sortSubRepliesByDate, bool nestRepliesInsideParent)
        {
            // An empty or single-post list is already in order.
            if (Count <= 1)
                return;

            //The top level post will be the first result for the list of replies,
            //and the sort should preserve that.
            PostList sortedPosts = new PostList();
            foreach(Post post in this)
            {
                //Don't sort replies yet
                if (post.ParentPostID == 0)  //top level post is a "thread" object
                    sortedPosts.Add(post);
                else if (post.ParentPostID == post.PostThreadID)  //only want replies to the top level post or "same" level posts
                    sortedPosts.Add(post);
            }
            //sort the main posts by the date
            sortedPosts.Sort(new Post.SortByDateComparer());

            // Index 0 is expected to be the thread head, since it has the earliest date. The loop
            // bound is reread after each insert, so posts that were inserted are skipped by the i
            // += below.
            for (int i = 1; i < sortedPosts.Count; ++i)  //start at 1 because we ignore the original parent post
            {
                PostList replies = FindSubReplies(sortedPosts[i].ID, nestRepliesInsideParent);

                if (sortSubRepliesByDate)
                    replies.Sort(new Post.SortByDateComparer());

                if (nestRepliesInsideParent)
                {
                    sortedPosts[i].Children = replies;
                }
                else
                {
                    //insert this post's replies in the sortedPosts right beneath the post
                    for (int x = 0; x < replies.Count; ++x)
                    {
                        // For example, with post A at i=1 and replies r1, r2, they land at 2 and
                        // 3, and i moves to 3, so the next loop step checks index 4.
                        sortedPosts.Insert(i + x + 1, replies[x]);  //sets the replies right below the
                        //post that they are a reply to.
                    }                    
                    //now that we added these, increment the position past the replies.
                    i += replies.Count;
                }
            }

            //place these items in the original list
            Clear();

            foreach (Post post in sortedPosts)
            {
                this.Add(post);
            }
        }
        /// <summary>
        /// Depth-first collection of all posts under parentID. When flattening, the result holds
        /// every descendant in pre-order. When nesting, it holds only the direct replies, each with
        /// its own Children set. A cycle in the parent IDs would recurse without end.
        /// </summary>
        private PostList FindSubReplies(long parentID, bool nestRepliesInsideParent)
        {
            PostList replies = new PostList();

            foreach (Post post in this)
            {
                if (post.ParentPostID == parentID)
                {
                    replies.Add(post);
                    PostList subReplies = FindSubReplies(post.ID, nestRepliesInsideParent);

                    if (nestRepliesInsideParent)
                        post.Children = subReplies;
                    else
                        replies.AddRange(subReplies);
                }
            }
            return replies;
        }
    }

}
