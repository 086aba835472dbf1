// Stand-in for Microsoft.Owin.Logging.ILoggerFactory (Microsoft.Owin is not served).
namespace Microsoft.Owin.Logging
{
    /// <summary>
    /// Used to create logger instances of the given name.
    /// </summary>
    public interface ILoggerFactory
    {
        ILogger Create(string name);
    }
}
