/*
 * Maps post elements from GetDiscussionThreadPosts responses into Post objects, recursing into
 * nested replies.
 */
using System;
using System.Linq;
using System.Text;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.Collaboration.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Family: Collaboration
    /// Type: Deserializer
    /// Maps Elements from <see cref="CollaborationServiceAccess"/> client responses
    /// to <see cref="Post"/> instances.
    /// </summary>
    internal class PostDeserializer : FullDeserializer<Post,PostList>
    {
        private readonly PostList DefaultChildren;

        #region Constructors

        internal PostDeserializer(Application application)
            : base(application)
        {
        }
        #endregion

        public override PostList CreateItemList()
        {
            return new PostList();
        }

        public override Post Deserialize(Element element)
        {
            var post = new Post(Application)
            {
                ID = element.GetID("ID"),
                Subject = element.GetString("Subject"),
                Message = element.GetString("Message"),
                CreatedByUserID = element.GetID("UserID"),
                DateCreated = element.GetDateTime("CreatedOn")
            };

            //Children are sent along or they aren't
            var childrenElement = element.GetRequestProperty("Children", (ElementList)null);
            // When the element carries a "Children" list, this same deserializer runs
            // DeserializeList on it. Replies therefore nest to whatever depth the response holds,
            // and each reply gets its own Children. Otherwise Children takes DefaultChildren,
            // which nothing here assigns, so Children is null.
            post.Children = (childrenElement != null) ? DeserializeList(childrenElement) : DefaultChildren;

            return post;
        }
    }
}
