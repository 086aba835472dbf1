namespace Meldanix.OWIN.Core.Common
{
    /// <summary>
    /// Where the host serves its API and its rel documentation; links and curies are built on them.
    /// </summary>
    public interface IHostContext
    {
        string BaseUri { get; }
        string DocumentationUri { get; }
    }
}
