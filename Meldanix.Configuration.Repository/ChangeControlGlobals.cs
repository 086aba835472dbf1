namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// This class contains information about the Change Control environment integrations.
    /// This includes URI locations for additional configuration.
    /// </summary>
    public class ChangeControlGlobals
    {
        /// <summary>
        /// Stored but not read by any member of this class.
        /// </summary>
        private Repository _repository;

        public string EvmUrl { get; internal set; }

        public ChangeControlGlobals(Repository repository)
        {
            _repository = repository;
        }
    }
}
