/*
 * A COM-visible enum with a fixed GUID, so COM clients see one stable type; its members run from 0
 * to 4, so reordering them changes what those clients receive.
 */
namespace Meldanix.Authentication.Legacy
{
    using System.Runtime.InteropServices;

    [Guid("727E7929-4F27-42bd-BE7A-CF485C848BA0")]
    [ComVisibleAttribute(true)]
    public enum SingleSignOnStatus
    {
        Success,
        Failure,
        Cancel,
        FailedHRESULT,
        NoSSOTicket,
    }
}
