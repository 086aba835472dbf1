/*
 * Describes a v3 solution component with properties, styles and scripts, placed under a parent and
 * in a slot, and ordered by sequence.
 */
using System;
using System.Collections.Generic;
using FenteLor;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView
{
    public interface IV3Component : IPropertiedComponent, IDataObjectContainer<rmcomponent>
    {
        string DataSourceName { get; }
        long ID { get; set; }                           // ID in WorkView Database
        long PrimaryComponentID { get; set; }           // ComponentID of Base Component
        long ComponentID { get; set; }                  // ID of Partial or equal to PrimaryComponentID if Base/Normal
        /// <summary>
        /// Only the UUID, the slot name and the data source name are read-only.
        /// </summary>
        Guid ComponentUUID { get; } 
        string Name { get; set; }
        ComponentType ComponentType { get; set; }
        long ParentID { get; set; }
        long Sequence { get; set; }
        string SlotName { get; }
        long ActiveStatus { get; set; }
        /// <summary>
        /// Styles and Scripts are settable lists, like Properties from IPropertiedComponent.
        /// </summary>
        IList<IComponentStyle> Styles { get; set; }
        IList<IComponentScript> Scripts { get; set; }

        // Solution-specific methods
        string GetHelpTextPropertyResolved();
        /// <summary>
        /// Localized counterpart of the help text resolver above it.
        /// </summary>
        string GetHelpTextLocalizedPropertyResolved();
    }
}
