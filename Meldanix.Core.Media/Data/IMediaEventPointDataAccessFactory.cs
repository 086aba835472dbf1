namespace Meldanix.Core.Media.Data;

public interface IMediaEventPointDataAccessFactory
{
    /// <summary>
    /// Data access is bound to the given session.
    /// </summary>
    IMediaEventPointDataAccess Create(Meldanix.Core.Session session);
}
