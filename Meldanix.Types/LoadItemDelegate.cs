/*
 * A callback that takes a request list and a request.
 */
namespace Meldanix.Types
{
    public delegate void LoadItemDelegate(RequestList oRequestList, Request oRequest);
}
