using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.LocalFormatters;
using Meldanix.Unity.Services.MeldanixServices.LocalParsers;

namespace Meldanix.Unity.Collaboration.Services
{
	internal interface IDiscussionThreadPagingServiceAccess
	{
		/// <summary>
		/// Paging is keyed by a GUID string; GetNextPage takes the page size as a long.
		/// </summary>
		void ClearPagingInstance(string pagingGuid);
		DiscussionThreadList GetNextPage(string pagingGuid, long pageSize);
	}
}
