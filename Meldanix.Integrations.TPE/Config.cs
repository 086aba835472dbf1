using Meldanix.Core.ERS.DefaultImpl;

namespace Meldanix.Integrations.TPE
{
    /// <summary>
    /// Sample Config
    /// 
    /// No special configurations are required at this time. We inherit from the default ERS Service config.
    /// This object will need to be registered in the config file the ERS service uses, do not camel case the name and pass the fully qualified path:
    /// Meldanix.Integrations.TPE.Config
    /// </summary>
    public class Config : ERSDefaultConfig
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Config"/> class.
        /// </summary>
        public Config()
        {
        }
    }
}
