/*
 * Contract for reading discussion threads page by page and discarding a paging instance by its
 * string identifier.
 */
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.Collaboration.Services
{
	internal interface IDiscussionThreadPagingServiceAccess
	{
		void ClearPagingInstance(string pagingGuid);
		DiscussionThreadList GetNextPage(string pagingGuid, long pageSize);
	}
}
