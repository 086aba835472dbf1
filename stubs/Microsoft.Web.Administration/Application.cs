// Stand-in for Microsoft.Web.Administration (not served by any registry here).
namespace Microsoft.Web.Administration
{
    /// <summary>
    /// An application of a site.
    /// </summary>
    public sealed class Application
    {
        internal Application(string path, string applicationPoolName)
        {
            Path = path;
            ApplicationPoolName = applicationPoolName;
        }

        public string Path { get; }

        public string ApplicationPoolName { get; }
    }
}
