using System;

namespace Meldanix.Web.ManagementConsole.LateBinding
{
    /// <summary>
    /// Allow ApplicationPoolPeriodicRestart to be late bound.
    /// ApplicationPoolPeriodicRestart is in the Microsoft.Web.Administration Assembly (v7.0.0.0)
    /// which will cause versioning errors if we directly reference it.
    /// </summary>
    class ApplicationPoolPeriodicRestart : LateBound 
    {
        /// <summary>
        /// The periodic restart settings of one pool's recycling, reached through reflection.
        /// </summary>
        public ApplicationPoolPeriodicRestart(ServerManager serverManager, object lateBoundObject) : base(serverManager, lateBoundObject) { }

        protected override string TypeName
        {
            get
            {
                return "Microsoft.Web.Administration.ApplicationPoolPeriodicRestart";
            }
        }

        public TimeSpan Time
        {
            get
            {
                // The result is unboxed as a TimeSpan, so it has to be exactly that type.
                return GetProperty<TimeSpan>("Time");
            }
            set
            {
                // Every assignment commits changes on the server at once.
                SetProperty("Time", value);
            }
        }
    }
}
