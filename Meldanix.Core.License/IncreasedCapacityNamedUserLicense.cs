namespace Meldanix.Core.License
{
    /// <summary>
    /// IncreasedCapacityNamedUserLicense provides the same functionality as NamedUserLicense
    /// except it allows more than 2 inbound connections
    /// </summary>
    public class IncreasedCapacityNamedUserLicense : NamedUserLicense
    {
        /// <summary>
        /// The constructor. Sets MaximumSimultaneousInstances to 10
        /// </summary>
        public IncreasedCapacityNamedUserLicense() : base()
        {
            // increase to 10
            MaximumSimultaneousInstances = 10;
        }
    }
}
