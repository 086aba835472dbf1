namespace Meldanix.OnBaseApps.Components
{
    /// <summary>
    /// Creation limits for OBA components
    /// Holds the maximum number for each OBA component type
    /// </summary>
    public class ComponentCreationLimits
    {
        /// <summary>
        /// Maximum number of components that can be created per OBAApplication component
        /// </summary>
        public const int OBAScreenCreationLimit = 10;

        /// <summary>
        /// Maximum number of components that can be created per OBAScreen component
        /// </summary>
        public const int OBALayoutCreationLimit = 1;

        /// <summary>
        /// Maximum number of components that can be created per OBALayout - MDLayout Component
        /// </summary>
        public const int OBAMDSourceGroupGroupCreationLimit = 1;

        /// <summary> 
        /// Maximum number of components that can be created per OBAMDSourceGroupGroup component
        /// </summary>
        public const int OBAMDSourceGroupCreationLimit = 5;

        /// <summary>
        /// Maximum number of components that can be created per OBAMDSourceGroup component
        /// </summary>
        public const int OBAMDSourceCreationLimit = 10;

        /// <summary>
        /// Maximum number of components that can be created per OBALayout - QuickAccessLayout Component
        /// </summary>
        public const int OBAQACardGroupCreationLimit = 1;

        /// <summary>
        /// Maximum number of components that can be created per OBAQACardGroup component
        /// </summary>
        public const int OBAQACardCreationLimit = 5;

        /// <summary>
        /// Maximum number of components that can be created per OBAQACard component
        /// </summary>
        public const int OBAQASourceLinkGroupCreationLimit = 1;

        /// <summary>
        /// Maximum number of components that can be created per OBAObjectGroup component
        /// </summary>
        public const int OBAQATileCreationLimit = 12;

        /// <summary>
        /// Maximum number of components that can be created per OBALayout component
        /// </summary>
        public const int OBAActionGroupCreationLimit = 1;

        /// <summary>
        /// Maximum number of components that can be created per OBAGroup component
        /// </summary>
        public const int OBAActionCreationLimit = 12;
    }
}
