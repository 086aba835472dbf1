namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow Binding to be late bound.
    /// Binding is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class Binding: LateBound
    {
        /// <summary>
        /// One site binding, reached through reflection.
        /// </summary>
        public Binding(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.Binding";
            }
        }

        public string BindingInformation
        {
            get
            {
                // The binding string is returned exactly as the library holds it.
                return GetProperty<string>("BindingInformation");
            }
            set
            {
                // The new value is committed right after it is set.
                SetProperty("BindingInformation", value);
            }
        }
    }
}
