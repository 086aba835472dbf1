/*
 * Drops the paging state held under the given paging GUID.
 */
namespace Meldanix.Unity.Services
{
    internal interface IPagingServiceAccess
    {
        void ClearPagingInstance(string pagingGuid);
    }
}
