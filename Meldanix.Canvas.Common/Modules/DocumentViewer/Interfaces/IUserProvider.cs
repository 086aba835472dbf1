/*
 * Returns information about the current user; NotesInfoStrategy and LockStrategy receive this
 * provider.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IUserProvider
    {
        IUserInfo GetCurrentUser();
    }
}
