namespace Meldanix.ResponsiveApps.Services
{
    /// <summary>
    /// Custom settings built for this particular client.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// The constant Name.
        /// </summary>
        public const string Name = "responsive-apps/api/";

        /// <summary>
        /// The constant Version.
        /// </summary>
        public const string Version = "1.0.0/";

        /// <summary>
        /// Initializes a new instance of the Settings class.
        /// </summary>
        public Settings()
        {
        }
    }
}
