using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;
using Meldanix.OnBaseApps.Components;

namespace Meldanix.OnBaseApps.Components
{
    /// <summary>
    /// Interface for the properties on an OBA Component
    /// </summary>
    public interface IPropertiedComponent
    {
        /// <summary>
        /// List of the component's property objects.
        /// <para>This is mapped to one or more OBAComponentProp objects in the database.</para>
        /// </summary>
        IList<IComponentProperty> Properties { get; set; }
    }
}
