using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Meldanix.OnBaseApps.Components
{
    /// <summary>
    /// Interface for the UserGroups on an OBA Component
    /// </summary>
    public interface IUserGroupedComponent
    {
        /// <summary>
        /// List of the component's user group objects.
        /// <para>This is mapped to one or more OBAUGXComponent objects in the database.</para>
        /// </summary>
        IList<IComponentUserGroup> UserGroups { get; set; }
    }
}
