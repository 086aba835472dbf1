namespace Meldanix.WorkView.XmlDataMapping;

/// <summary>
/// Creates data managers that handle reads and writes for one WorkView class. Both the session and
/// the class are required for each call.
/// </summary>
public interface IWcfDataManagerFactory
{
    /// <summary>
    /// Returns a <see cref="IWcfDataManager"/> for use in managing reads and writes on a WorkView Class
    /// </summary>
    /// <param name="session">Required. The session in which the request is occurring.</param>
    /// <param name="wvClass">Required. The WorkView class being accessed with this <see cref="IWcfDataManager"/></param>
    IWcfDataManager GetWcfDataManager(ISession session, IClass wvClass);
}
