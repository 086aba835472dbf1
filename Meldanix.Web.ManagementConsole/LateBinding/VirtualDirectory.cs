using System.Reflection;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow VirtualDirectory to be late bound.
    /// VirtualDirectory is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class VirtualDirectory : LateBound
    {
        /// <summary>
        /// One virtual directory, reached through reflection.
        /// </summary>
        public VirtualDirectory(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.VirtualDirectory";
            }
        }

        public string PhysicalPath
        {
            get
            {
                // Read through reflection, with no change made to the string.
                return GetProperty<string>("PhysicalPath");
            }
            set
            {
                // Changing the physical path commits straight away.
                SetProperty("PhysicalPath", value);
            }
        }

        public string Path
        {
            get
            {
                // The virtual path of the directory.
                return GetProperty<string>("Path");
            }
            set
            {
                // Changing the path commits straight away.
                SetProperty("Path", value);
            }
        }
    }
}
