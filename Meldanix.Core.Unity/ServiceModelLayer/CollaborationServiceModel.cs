/*
 * Serializes discussion threads and posts into response elements and reads the thread ID from the
 * request. Each serializer is built once per model on first use and then reused; it maps object
 * members to named values. The post serializer recurses through child posts, so a whole reply tree
 * becomes nested elements. AddListToResponse puts a serialized post list under the LIST parameter.
 */
using Meldanix.Core.Collaboration;
using Meldanix.Core.Collaboration.Data;
using Meldanix.Core.Unity.Modules;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Core.Unity.ServiceModelLayer
{
	public sealed class CollaborationServiceModel : UnityServiceModel
	{
		#region Constants

		internal const string DISCUSSION_THREAD_ID = "ThreadID";

		internal const long DISCUSSION_THREAD_ID_DEFAULT = 0;

		#endregion Constants

		#region Properties

		internal long DiscussionThreadID
		{
			get
			{
				return Service.GetRequestProperty(
					DISCUSSION_THREAD_ID,
					DISCUSSION_THREAD_ID_DEFAULT);
			}
		}

		#endregion Properties

		#region Private Members
		
		private ElementSerializer<DiscussionThread> _discussionThreadSerializer = null;
		private ElementSerializer<Post> _postSerializer = null;

		private ElementSerializer<DiscussionThread> discussionThreadSerializer
		{
			get
			{
				if (_discussionThreadSerializer == null)
				{
					// A thread's message comes from Text, while posts use GetMessageText(). Dates
					// in both are sent as epoch values.
					_discussionThreadSerializer = ElementSerializerFactory.BuildSerializer<DiscussionThread>()
						.AddValue("ID", o => o.ID)
						.AddValue("Subject", o => o.Subject)
						.AddValue("Message", o => o.Text)
						.AddValue("CreatedOn", o => Meldanix.Public.Utility.DateTimeToEpoch(o.DatePosted))
						.AddValue(USER_ID, o => o.UserID)
						.AddValue("Secure", o => o.UseSecurity)
						.CreateSerializer();
				}

				return _discussionThreadSerializer;
			}
		}

		private ElementSerializer<Post> postSerializer
		{
			get
			{
				if (_postSerializer == null)
				{
					// The Children lambda calls getSerializedPosts, which uses this same
					// serializer. This works because the lambda runs only when an element is
					// created, after _postSerializer has been assigned. A post with null Children
					// gets an empty list rather than no value.
					_postSerializer = ElementSerializerFactory.BuildSerializer<Post>()
						.AddValue("ID", o => o.ID)
						.AddValue("Subject", o => o.Subject)
						.AddValue("Message", o => o.GetMessageText())
						.AddValue("CreatedOn", o => Meldanix.Public.Utility.DateTimeToEpoch(o.DatePosted))
						.AddValue(USER_ID, o => o.UserID)
						.AddValue("Secure", o => o.UseSecurity)
						.AddValue("Read", o => o.IsRead)
						.AddValue(
							"Children",
							o => o.Children == null ? new ElementList() : getSerializedPosts(o.Children))
						.CreateSerializer();
				}

				return _postSerializer;
			}
		}
		
		#endregion Private Members
		
		#region Public Methods

		public CollaborationServiceModel(
			ServiceClassBase service,
			Request request,
			Response response)
			: base(service, request, response)
		{ }

		internal Element Serialize(DiscussionThread discussionThread)
		{
			return discussionThreadSerializer.CreateElement(discussionThread);
		}

		internal Element Serialize(Post post)
		{
			return postSerializer.CreateElement(post);
		}

		internal void AddListToResponse(PostList list)
		{
			Response.AddParameter(LIST, getSerializedPosts(list));
		}

		/// <summary>
		/// Shared by AddListToResponse and the Children mapping, so top-level lists and nested
		/// replies are serialized the same way.
		/// </summary>
		private ElementList getSerializedPosts(PostList list)
		{
			return postSerializer.CreateElementList(list);
		}

		#endregion Public Methods
	}
}
