/*
 * Wraps a library site, exposing its name and id as read-write properties and its applications and
 * bindings as collection wrappers. Each setter commits through the server manager, and each read
 * of Applications or Bindings builds a new wrapper over the collection the library returns.
 */
namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow Site to be late bound.
    /// Site is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class Site : LateBound
    {
        public Site(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.Site";
            }
        }

        public ApplicationCollection Applications
        {
            get
            {
                return new ApplicationCollection(_serverManager, GetProperty<object>("Applications"));
            }
        }

        public BindingCollection Bindings
        {
            get
            {
                return new BindingCollection(_serverManager, GetProperty<object>("Bindings"));
            }
        }

        public string Name
        {
            get
            {
                return GetProperty<string>("Name");
            }
            set
            {
                SetProperty("Name", value);
            }
        }

        public long Id
        {
            get
            {
                return GetProperty<long>("Id");
            }
            set
            {
                // The id goes through the shared setter, so the new value is committed at once,
                // together with any other pending changes.
                SetProperty("Id", value);
            }
        }
    }
}
