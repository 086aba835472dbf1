using Meldanix.OnBaseApps.DataAccess;
using FenteLor;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Meldanix.OnBaseApps.Components
{
    /// <summary>
    /// Interface for the ComponentProperty of an OBA Component
    /// </summary>
    public interface IComponentProperty : IDataObjectContainer<obacomponentprop>, ICoreObjectIndexedById
    {
        /// <summary>
        /// Component ID in which the Property is assigned to
        /// </summary>
        long ComponentID { get; set; }

        /// <summary>
        /// Component Property Type related to the OBAComponent this object is attached to
        /// </summary>
        long ComponentPropertyType { get; set; }

        /// <summary>
        /// Component Property Value - this could be a string or document ID
        /// </summary>
        string Value { get; set; }

        /// <summary>
        /// Flag Support for Flag Properties (1 - Require Resource, 2 - Not Used)
        /// </summary>
        long Flags { get; set; }
    }
}
