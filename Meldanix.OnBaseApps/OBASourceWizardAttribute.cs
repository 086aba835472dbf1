using Meldanix.Common;
using Meldanix.Localization;
using System;
using System.Linq;
using System.Text;

namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// Attribute to tag component types used in OBA Sources and their classes.
    /// This gets the source title from the source class.
    /// It will only be applied to the classes  in the Source Plugin to replace the need for the run time settings in the
    /// ServerSideExecutableAssembly class.
    /// </summary>
    public class OBASourceWizardAttribute : System.Attribute
    {
        /// <summary>
        /// Parsed eagerly, so an invalid GUID surfaces as a FormatException whenever the attribute
        /// is read.
        /// </summary>
        readonly System.Guid _componentType;

        /// <summary>
        /// Constructor
        /// </summary>
        public OBASourceWizardAttribute(String componentType)
        {
            Guard.VerifyArgumentNotNull(componentType, nameof(componentType));

            // Guid.Parse throws on malformed input, unlike the TryParse pattern used by the
            // component attributes.
            _componentType = System.Guid.Parse(componentType);
        }

        /// <summary>
        /// Gets Componenet Type
        /// </summary>
        /// <value>The component type.</value>
        public System.Guid ComponentType
        {
            get { return this._componentType; }
        }

        /// <summary>
        /// Gets Source Title
        /// </summary>
        /// <value>The Source Title</value>
        public String SourceTitle
        {
            // The lookup key is a fixed literal, so all tagged sources share one title.
            get { return Strings.GetString("Source Title"); }
        }
    }
}
