/*
 * Sends collaboration requests to the "UnityCollaboration" service through the shared service
 * client and turns the responses into discussion thread and post objects. Each explicit interface
 * member builds a Request from a command path and named parameters, executes it, then reads either
 * a "list" of elements for a deserializer or a single named value. QueryDiscussionThreads returns
 * the first page of threads together with a paging GUID. Later pages and cleanup go through the
 * paging accessor, which is created on first use with this instance's Application and
 * ServiceClient.
 */
using Meldanix.Types;
using Meldanix.Unity.Collaboration.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Unity.Collaboration.Services.MeldanixServices
{
    internal class CollaborationServiceAccess : ServiceAccessBase, ICollaborationServiceAccess
    {
        // Properties
        private DiscussionThreadPagingServiceAccess _pagingServiceAccess;
        IDiscussionThreadPagingServiceAccess ICollaborationServiceAccess.PagingServiceAccess
        {
            get
            {
                // The accessor is created on the first read and kept in the field, so every later
                // paging call goes through the same object and the same client.
                if (_pagingServiceAccess == null)
                {
                    _pagingServiceAccess = new DiscussionThreadPagingServiceAccess(Application, ServiceClient);
                }
                return _pagingServiceAccess;
            }
        }

        #region Constructors
        public CollaborationServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }
        #endregion

        #region Web Service Commands

        void ICollaborationServiceAccess.CopyDiscussionThreads(long sourceDocumentID, long targetDocumentID)
        {
            Request request = ServiceClient.CreateRequest("UnityCollaboration", "Collaboration\\CopyDiscussionThreads");
            request.AddParameter("SourceDocumentID", sourceDocumentID);
            request.AddParameter("TargetDocumentID", targetDocumentID);

            ServiceClient.Execute(request);
        }

        PostList ICollaborationServiceAccess.GetDiscussionThreadPosts(long threadID)
        {
            Request request = ServiceClient.CreateRequest("UnityCollaboration",
                                                          "Collaboration\\GetDiscussionThreadPosts");
            request.AddParameter("ThreadID", threadID);

            var response = ServiceClient.Execute(request);
            var rootParameter = response.Parameters.AccessList("list") as ElementList;

            var posts = new PostDeserializer(Application).DeserializeList(rootParameter);

            return posts;
        }

        DiscussionThreadPrivileges ICollaborationServiceAccess.GetDiscussionThreadPrivileges(long threadID)
        {
            Request request = ServiceClient.CreateRequest("UnityCollaboration", "Collaboration\\GetDiscussionThreadPrivileges");
            request.AddParameter("ThreadID", threadID);

            var response = ServiceClient.Execute(request);
            // The server value is converted to a 64-bit integer and cast to the flags enum. An
            // enum cast does not check range, so bits with no named member are kept as they are.
            var result = Convert.ToInt64(response["Privileges"]);

            return (DiscussionThreadPrivileges)result;
        }

        DiscussionThreadQueryResult ICollaborationServiceAccess.QueryDiscussionThreads(
            DiscussionThreadQuery query, bool cacheQueryResults)
        {
            Request request = ServiceClient.CreateRequest("UnityCollaboration", "Collaboration\\QueryDiscussionThreads");

            // Page size on the initial query call should always be 100
            request.AddParameter("pagesize", 100L);

            //Add Document as a query parameter
            if(query.Document != null)
            {
                // Without a Document, the request carries only the page size and no document
                // filter.
                request.AddParameter("DocumentID", query.Document.ID);
            }

            var response = ServiceClient.Execute(request);
            var rootParameter = response.Parameters.AccessList("list") as ElementList;
            var discussionThreads = new DiscussionThreadDeserializer(Application).DeserializeList(rootParameter);

            // The paging GUID names the server-side result set, and DiscussionThreads later passes
            // it to GetNextPage and ClearPagingInstance. The first page, of at most 100 threads,
            // becomes DiscussionThreads' initial list. LoadPageItems hands that list out once and
            // only then asks the server for more.
            var pagingGuid = (response["PagingGuid"]).ToString();
            return new DiscussionThreadQueryResult(Application)
            {
                DiscussionThreads = new DiscussionThreads(Application, pagingGuid, discussionThreads, cacheQueryResults)
            };
        }
        #endregion
    }
}
