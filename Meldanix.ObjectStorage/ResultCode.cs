/*
 * Outcome codes carried by store results; OK is 1, so the zero default is Unknown, not success.
 */
namespace Meldanix.ObjectStorage
{
    public enum ResultCode
    {
        Unknown = 0,
        OK = 1,
        Error = 2,
        ObjectNotFound = 3,
        BucketNotFound = 4,
        ClientException = 5,
        PermissionsError = 6,
        NoObjectFound = 7,
        LocalNothingFound = 8,
    }
}
