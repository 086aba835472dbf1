namespace Meldanix.OnBaseApps.Components
{
    /// <summary>
    /// Interface for the basic OBA Component
    /// </summary>
    public interface IOBAComponent
    {
        /// <summary>
        /// Component type GUID
        /// </summary>
        string ComponentType { get;}
    }
}
