using Meldanix.Common;
using System;

namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// Attribute to tag supported Component IDs combined with the properties types of those components
    /// </summary>
    public class OBAComponentAttribute : Attribute
    {
        /// <summary>
        /// Filled through TryParse's out argument; on failure the constructor throws before any
        /// caller sees it.
        /// </summary>
        private Guid _componentType;
        private Type _componentProperty;

        /// <summary>
        /// Gets Component unique GUID
        /// </summary>
        public Guid ComponentType { get => _componentType; }

        /// <summary>
        /// Gets Enum type for the properties of the component
        /// </summary>
        public Type ComponentProperty { get => _componentProperty; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Meldanix.OnBaseApps.OBAComponentAttribute"/> class.
        /// </summary>
        public OBAComponentAttribute(string componentType, Type componentProperty)
        {
            Guard.VerifyArgumentNotNull(componentType, nameof(componentType));
            // A malformed GUID is reported as ArgumentNullException, not as a format error, so
            // callers catching FormatException will miss it.
            if (!Guid.TryParse(componentType, out _componentType))
            {
                throw new ArgumentNullException(nameof(componentType));
            }

            // The enum type is checked only for null, so any type is accepted here.
            Guard.VerifyArgumentNotNull(componentProperty, nameof(componentProperty));
            _componentProperty = componentProperty;
        }
    }
}
