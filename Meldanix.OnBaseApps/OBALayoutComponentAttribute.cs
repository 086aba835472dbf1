using System;
using Meldanix.Common;

namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// Attribute to tag components used as Layout components (such as the Nav menu)
    /// </summary>
    public class OBALayoutComponentAttribute : System.Attribute
    {
        /// <summary>
        /// All three fields are set only in the constructor, and each is checked for null first.
        /// </summary>
        private Guid _componentType;
        private string _nameStringConstant;
        private string _descriptionStringConstant;

        /// <summary>
        /// Gets Guid of the component type
        /// </summary>
        public Guid ComponentType { get => _componentType; }
        /// <summary>
        /// Gets Name
        /// </summary>
        public string Name { get => _nameStringConstant; }
        /// <summary>
        /// Gets Description
        /// </summary>
        public string Description { get => _descriptionStringConstant; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Meldanix.OnBaseApps.OBALayoutComponentAttribute"/> class.
        /// </summary>
        public OBALayoutComponentAttribute(string componentType, string nameStringConstant, string descStringConstant)
        {
            Guard.VerifyArgumentNotNull(componentType, nameof(componentType));
            // A malformed GUID raises ArgumentNullException, the same way as the other component
            // attributes.
            if (!Guid.TryParse(componentType, out _componentType))
            {
                throw new ArgumentNullException(nameof(componentType));
            }
            // Name and description hold string constants as given; they are stored as they stand,
            // and empty strings pass the check.
            Guard.VerifyArgumentNotNull(nameStringConstant, nameof(nameStringConstant));
            _nameStringConstant = nameStringConstant;
            Guard.VerifyArgumentNotNull(descStringConstant, nameof(descStringConstant));
            _descriptionStringConstant = descStringConstant;
        }
    }
}
