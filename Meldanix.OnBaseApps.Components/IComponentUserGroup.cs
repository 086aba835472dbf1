using Meldanix.OnBaseApps.DataAccess;
using FenteLor;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Meldanix.OnBaseApps.Components
{
    /// <summary>
    /// Interface for the ComponentUserGroup of an OBA Component
    /// </summary>
    public interface IComponentUserGroup : IDataObjectContainer<obaugxcomponent>
    {
        /// <summary>
        /// User Group in which the Component is assigned to
        /// </summary>
        long UserGroupNum { get; set; }

        /// <summary>
        /// Component ID in which the UserGroup is assigned to
        /// </summary>
        long ComponentID { get; set; }

        /// <summary>
        /// Flag Support for Flag Properties
        /// </summary>
        long Flags { get; set; }
    }
}
