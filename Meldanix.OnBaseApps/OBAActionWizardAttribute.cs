using Meldanix.Common;
using Meldanix.Localization;
using System;
using System.Linq;
using System.Text;

namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// Attribute to tag component types used in OBA Actions and their classes.
    /// This gets the action title from the action class.
    /// It will only be applied to the classes in the Client Action Plugin and will replace the need for the run time settings in the
    /// ServerSideExecutableAssembly class.
    /// </summary>
    public class OBAActionWizardAttribute : System.Attribute
    {
        /// <summary>
        /// Parsed once in the constructor, so a malformed string fails when the attribute is read
        /// through reflection, not later.
        /// </summary>
        readonly System.Guid _componentType;

        /// <summary>
        /// Constructor
        /// </summary>
        public OBAActionWizardAttribute(String componentType)
        {
            Guard.VerifyArgumentNotNull(componentType, nameof(componentType));

            // Guid.Parse throws FormatException on malformed text, unlike the sibling attributes,
            // which throw ArgumentNullException.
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
        /// Gets Action Title
        /// </summary>
        /// <value>The Action Title</value>
        public String ActionTitle
        {
            // The title comes from a fixed localization key, so every tagged class reports the
            // same title.
            get { return Strings.GetString("STR_OS_OBA_ACTION_TITLE"); }
        }
    }
}
