using System;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow ApplicationPoolProcessModel to be late bound.
    /// ApplicationPoolProcessModel is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class ApplicationPoolProcessModel : LateBound 
    {
        /// <summary>
        /// The process model settings of one application pool, reached through reflection.
        /// </summary>
        public ApplicationPoolProcessModel(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.ApplicationPoolProcessModel";
            }
        }

        public TimeSpan IdleTimeout
        {
            get
            {
                // The value is unboxed as a TimeSpan, so the library property has to be exactly
                // that type.
                return GetProperty<TimeSpan>("IdleTimeout");
            }
            set
            {
                // Each set triggers a CommitChanges on the whole ServerManager.
                SetProperty("IdleTimeout", value);
            }
        }

        public bool PingingEnabled 
        {
            get
            {
                // Read by reflection and cast to bool.
                return GetProperty<bool>("PingingEnabled");
            }
            set
            {
                // The change is committed at once, not batched.
                SetProperty("PingingEnabled", value);
            }
        }
    }
}
