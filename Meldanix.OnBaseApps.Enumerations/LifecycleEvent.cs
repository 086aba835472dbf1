using Meldanix.OnBaseApps.Attributes;

namespace Meldanix.OnBaseApps.Enumerations
{
    /// <summary>
    /// The "event" in a "lifecycle hook" (for OnBase Apps designer).
    /// </summary>
    public enum LifecycleEvent
    {
        /// <summary>
        /// Occurs when a screen is added to the view in OnBase Apps.
        /// </summary>
        [EnumStringValue("on-activated")]
        OnActivated,

        /// <summary>
        /// Occurs when a screen is destroyed from the view in OnBase Apps.
        /// </summary>
        [EnumStringValue("on-screen-destroyed")]
        OnDestroyed,

        /// <summary>
        /// Occurs when a screen is loaded for the first time in OnBase Apps.
        /// </summary>
        [EnumStringValue("on-load")]
        OnLoad,

        /// <summary>
        /// Occurs when a route parameter has changed.
        /// </summary>
        [EnumStringValue("on-route-param-changed")]
        OnRouteParamChanged,

        /// <summary>
        /// Occurs when a state store value has changed.
        /// </summary>
        [EnumStringValue("on-global-store-value-changed")]
        OnGlobalStoreValueChanged,

        /// <summary>
        /// Occurs when an external provider value has changed.
        /// </summary>
        [EnumStringValue("on-external-provider-value-changed")]
        OnExternalProviderValueChanged
    }
}
