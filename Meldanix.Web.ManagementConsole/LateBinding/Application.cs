/*
 * Wraps a late-bound Microsoft.Web.Administration.Application object. Its members are read,
 * written and invoked by name through the LateBound base helpers, and returned child objects are
 * wrapped in their own late-bound types.
 */
namespace Meldanix.Web.ManagementConsole.LateBinding
{
    internal class Application : LateBound
    {
        public Application(ServerManager serverManager, object lateBoundObject)
            : base(serverManager, lateBoundObject)
        {
        }

        protected override string TypeName
        {
            get { return "Microsoft.Web.Administration.Application"; }
        }

        public VirtualDirectoryCollection VirtualDirectories
        {
            get
            {
                // Each read builds a new wrapper around the current VirtualDirectories object, so
                // two reads never return the same instance.
                return new VirtualDirectoryCollection(_serverManager, GetProperty<object>("VirtualDirectories"));
            }
        }

        public string Path
        {
            get
            {
                return GetProperty<string>("Path");
            }
        }

        public string ApplicationPoolName
        {
            get
            {
                return GetProperty<string>("ApplicationPoolName");
            }
            set
            {
                SetProperty("ApplicationPoolName", value);
            }
        }

        public Configuration GetWebConfiguration()
        {
            // Wraps the object returned by invoking GetWebConfiguration in a new Configuration on
            // every call.
            return new Configuration(_serverManager, InvokeMethod("GetWebConfiguration"));
        }
    }
}
