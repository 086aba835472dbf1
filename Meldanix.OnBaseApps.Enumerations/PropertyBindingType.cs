using Meldanix.OnBaseApps.Attributes;

namespace Meldanix.OnBaseApps.Enumerations
{
    /// <summary>
    /// The type of binding for property bindings.
    /// </summary>
    public enum PropertyBindingType
    {
        /// <summary>
        /// A property bound to a route param.
        /// </summary>
        [EnumStringValue("routeParam")]
        RouteParam,

        /// <summary>
        /// A property bound to an external provider component.
        /// </summary>
        [EnumStringValue("externalProvider")]
        ExternalProvider,

        /// <summary>
        /// A property bound to the state store.
        /// </summary>
        [EnumStringValue("stateStore")]
        StateStore,

    }
}
