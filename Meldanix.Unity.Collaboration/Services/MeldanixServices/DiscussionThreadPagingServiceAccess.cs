/*
 * Fetches further pages of a discussion thread query and releases the server-side paging state,
 * both keyed by the GUID returned from QueryDiscussionThreads. DiscussionThreads.LoadPageItems
 * calls GetNextPage with its PageSize, and its ClearPagingInstance override calls
 * ClearPagingInstance here.
 */
using Meldanix.Types;
using Meldanix.Unity.Collaboration.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Unity.Collaboration.Services.MeldanixServices
{
    internal class DiscussionThreadPagingServiceAccess : ServiceAccessBase, IDiscussionThreadPagingServiceAccess
    {
        #region Constructors

        public DiscussionThreadPagingServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        #endregion

        #region Web Service Commands

        /// <summary>
        /// Only the GUID is sent, and the response is not read.
        /// </summary>
        void IDiscussionThreadPagingServiceAccess.ClearPagingInstance(string pagingGuid)
        {
            Request request = ServiceClient.CreateRequest("UnityCollaboration",
                                                          "Collaboration\\ClearDiscussionThreadPagingInstance");
            request.AddParameter("PagingGuid", pagingGuid);
            ServiceClient.Execute(request);
        }

        /// <summary>
        /// The count of the returned list is what DiscussionThreads.LoadPageItems reports and adds
        /// to NumberOfItemsRetrieved, so an empty page yields 0.
        /// </summary>
        DiscussionThreadList IDiscussionThreadPagingServiceAccess.GetNextPage(string pagingGuid, long pageSize)
        {
            Request request = ServiceClient.CreateRequest("UnityCollaboration", "Collaboration\\GetDiscussionThreadPage");
            request.AddParameter("PagingGuid", pagingGuid);
            request.AddParameter("pagesize", pageSize);

            var response = ServiceClient.Execute(request);
            var rootParameter = response.Parameters.AccessList("list") as ElementList;
            var discussionThreads = new DiscussionThreadDeserializer(Application).DeserializeList(rootParameter);

            return discussionThreads;
        }
        #endregion
    }
}
