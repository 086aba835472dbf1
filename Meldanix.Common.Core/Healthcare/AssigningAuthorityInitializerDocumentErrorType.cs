/*
 * None has the value 2, so an unset value of this type defaults to LockError.
 */
namespace Meldanix.Common.Core.Healthcare
{
    public enum AssigningAuthorityInitializerDocumentErrorType
    {
        LockError,
        StorageError,
        None
    }
}
