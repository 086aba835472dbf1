using Meldanix.Common;
using System;

namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// Attribute to tag Component Renderer types with supported Component IDs
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class OBAComponentRendererAttribute : System.Attribute
    {
        /// <summary>
        /// Set through TryParse's out argument in the constructor and never changed afterwards.
        /// </summary>
        private Guid _componentType;

        /// <summary>
        /// Gets Guid of the component type
        /// </summary>
        public Guid ComponentType { get => _componentType; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Meldanix.OnBaseApps.OBAComponentRendererAttribute"/> class.
        /// </summary>
        public OBAComponentRendererAttribute(string componentType)
        {
            Guard.VerifyArgumentNotNull(componentType, nameof(componentType));
            // Unparseable text throws ArgumentNullException even though the argument is not null.
            if (!Guid.TryParse(componentType, out _componentType))
            {
                throw new ArgumentNullException(nameof(componentType));
            }
        }
    }
}
