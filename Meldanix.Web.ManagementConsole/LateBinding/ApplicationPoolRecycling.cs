namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow ApplicationPoolRecycling to be late bound.
    /// ApplicationPoolRecycling is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class ApplicationPoolRecycling : LateBound 
    {
        /// <summary>
        /// The recycling settings of one pool, wrapped so nothing binds to a fixed library version.
        /// </summary>
        public ApplicationPoolRecycling(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.ApplicationPoolRecycling";
            }
        }

        public ApplicationPoolPeriodicRestart PeriodicRestart
        {
            get
            {
                // The wrapper is rebuilt on every read, so it points at the live library object.
                return new ApplicationPoolPeriodicRestart(_serverManager, GetProperty<object>("PeriodicRestart"));
            }
            set
            {
                // The wrapped library object is passed, not this wrapper, and a null value throws
                // here.
                SetProperty("PeriodicRestart", value.LateBoundObject);
            }
        }
    }
}
