/*
 * Declares the collaboration service-access contract and the string names its calls use: method
 * paths in ServiceMethods, parameter keys in ServiceParameters and element property keys in
 * ElementProperties. Each group sits in its own namespace, so which ServiceMethods or
 * ElementProperties class a file sees depends on its using directives.
 */
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.Collaboration.Services
{
	internal interface ICollaborationServiceAccess
	{
		/// <summary>
		/// Paging calls are reached through this property rather than through members on this
		/// interface itself.
		/// </summary>
		IDiscussionThreadPagingServiceAccess PagingServiceAccess { get; }

		void CopyDiscussionThreads(long sourceDocumentID, long targetDocumentID);

		PostList GetDiscussionThreadPosts(long threadID);

		DiscussionThreadPrivileges GetDiscussionThreadPrivileges(long threadID);

		/// <summary>
		/// Callers that leave out cacheQueryResults pass true.
		/// </summary>
		DiscussionThreadQueryResult QueryDiscussionThreads(DiscussionThreadQuery query, bool cacheQueryResults = true);
	}
}

namespace Meldanix.Unity.Collaboration.Services.MeldanixServices.Formatters
{
	/// <summary>
	/// A constant's C# name and its string value can differ, and the string is the key, so renaming
	/// a constant leaves the key unchanged while editing the string changes it.
	/// </summary>
	internal static class ElementProperties
	{
		internal static class DiscussionThread
		{
			public const string CreatedOn = "CreatedOn";
			public const string ID = "ID";
			public const string IsSecurityEnabled = "Secure";
			public const string Message = "Message";
			public const string Subject = "Subject";
			public const string UserID = "UserID";
		}

		internal static class Post
		{
			public const string Children = "Children";
			/// <summary>
			/// Post reuses the same key strings as DiscussionThread: UserID for the creator and
			/// CreatedOn for the creation time.
			/// </summary>
			public const string CreatedByUserID = "UserID";
			public const string DateCreatedEpoch = "CreatedOn";
			public const string ID = "ID";
			public const string Message = "Message";
			public const string Subject = "Subject";
		}
	}
}

namespace Meldanix.Unity.Collaboration.Services.MeldanixServices
{
	internal static class ServiceMethods
	{
		internal static class Collaboration
		{
			/// <summary>
			/// Each value holds a single backslash between the Collaboration prefix and the method
			/// name, because the doubled backslash is a C# escape.
			/// </summary>
			public const string CopyDiscussionThreads = "Collaboration\\CopyDiscussionThreads";
			public const string GetDiscussionThreadPosts = "Collaboration\\GetDiscussionThreadPosts";
			public const string GetDiscussionThreadPrivileges = "Collaboration\\GetDiscussionThreadPrivileges";
			public const string QueryDiscussionThreads = "Collaboration\\QueryDiscussionThreads";

			internal static class Paging
			{
				public const string ClearDiscussionThreadPagingInstance = "Collaboration\\ClearDiscussionThreadPagingInstance";
				public const string GetDiscussionThreadPage = "Collaboration\\GetDiscussionThreadPage";
			}
		}
	}
	internal static class ServiceParameters
	{
		internal static class Collaboration
		{
			public const string DocumentID = "DocumentID";
			public const string list = "list";
			public const string Privileges = "Privileges";
			public const string SourceDocumentID = "SourceDocumentID";
			public const string TargetDocumentID = "TargetDocumentID";
			public const string ThreadID = "ThreadID";

			internal static class Paging
			{
				public const string pagesize = "pagesize";
				public const string PagingGuid = "PagingGuid";
			}
		}
	}
}
