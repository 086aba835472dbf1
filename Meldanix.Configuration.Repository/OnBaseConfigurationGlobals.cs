namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// General settings and data related to OnBase Configuration
    /// </summary>
    public class OnBaseConfigurationGlobals
    {
        /// <summary>
        /// This object is tied to one repository for its whole lifetime.
        /// </summary>
        readonly Repository _repository;

        /// <summary>
        /// URL for the ASP webpage that OnBase Configuration lives at
        /// </summary>
        public string ObConfigUrl { get; internal set; }

        public OnBaseConfigurationGlobals(Repository repository)
        {
            _repository = repository;
        }
    }
}
