/*
 * Extends IUser with a privilege check against system document types.
 */
using Meldanix.Common.Core;



namespace Meldanix.PlatterManagement.Dependencies
{
    public interface IUserPM : IUser
    {
        bool HasSystemDocTypePrivilege(DocumentPrivilege privilege, SystemDocumentTypes docType);
    }
}
