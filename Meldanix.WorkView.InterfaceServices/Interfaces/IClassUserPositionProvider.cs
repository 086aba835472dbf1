/*
 * Unlike the data-access lookup, takes a session in place of a data source name and user ID.
 */
namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    public interface IClassUserPositionProvider
    {
        IClassUserPosition FromClassID(Meldanix.ISession session, long classID);
    }
}
