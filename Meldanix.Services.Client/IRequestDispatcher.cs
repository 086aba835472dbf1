namespace Meldanix.Services.Client
{
    /// <summary>
    /// Sends one queued request to the service and reports how it ended.
    /// </summary>
    public interface IRequestDispatcher
    {
        DispatchResult Dispatch(ServiceRequest request);
    }
}
