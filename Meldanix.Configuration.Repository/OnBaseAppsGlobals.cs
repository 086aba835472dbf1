namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// General settings and data related to OnBase Apps
    /// </summary>
    public class OnBaseAppsGlobals
    {
        /// <summary>
        /// This object is tied to one repository for its whole lifetime.
        /// </summary>
        private readonly Repository _repository;

        public OnBaseAppsGlobals(Repository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Whether or not OnBase Apps is turned on and should show in the UI
        /// </summary>
        /// <remarks>Cannot be set directly, intended to be driven by a Mobility license or sys admins being able to override the driven value</remarks>
        public bool IsOnBaseAppsEnabled { get; internal set; }
    }
}
