using Meldanix.OnBaseApps.DataAccess;
using FenteLor;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Meldanix.OnBaseApps.Components
{
    /// <summary>
    /// Interface for the component
    /// </summary>
    public interface IComponent : IPropertiedComponent, IUserGroupedComponent, IDataObjectContainer<obacomponent>, ICoreObjectIndexedById
    {
        /// <summary>
        /// Primary component ID of a component
        /// </summary>
        long PrimaryComponentID { get; set; }

        /// <summary>
        /// Component type GUID
        /// </summary>
        string ComponentType { get; }

        /// <summary>
        /// Parent ID of the parent component
        /// </summary>
        long ParentID { get; set; }

        /// <summary>
        /// Sequence number of component in optionally specified tree
        /// </summary>
        long Sequence { get; set; }

        /// <summary>
        /// Flag Support for Flag Properties (1 - Require Resource, 2 - Not Used)
        /// </summary>
        long Flags { get; set; }
    }
}
