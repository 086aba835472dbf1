namespace Meldanix.Core.Workview.Services.ApplicationServerViewWriter
{
    /// <summary>
    /// HTTP service methods registered by HttpServiceMethodRegistry as the routes
    /// WorkView\WorkViewController\[method name]. No caller in the program asks for one of these
    /// routes (the web tier's WorkViewController sends SOA requests instead), so it holds none.
    /// </summary>
    public static class WorkViewController
    {
    }
}
