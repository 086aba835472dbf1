namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow ApplicationPoolFailure to be late bound.
    /// ApplicationPoolFailure is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class ApplicationPoolFailure : LateBound
    {
        /// <summary>
        /// The failure settings of one application pool, reached through reflection.
        /// </summary>
        public ApplicationPoolFailure(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.ApplicationPoolFailure";
            }
        }

        public bool RapidFailProtection
        {
            get
            {
                // The result is cast to bool, so a property of any other type throws here.
                return GetProperty<bool>("RapidFailProtection");
            }
            set
            {
                // Each set commits the whole server configuration straight away.
                SetProperty("RapidFailProtection", value);
            }
        }
    }
}
