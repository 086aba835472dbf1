using Meldanix.Public;
using System;
using System.Collections.Generic;

namespace Meldanix.ReportingDashboards
{
    /// <summary>
    /// <para>Defines the contract specifying a strongly-typed class that represents a Global Select List.</para>
    /// <para/>
    /// </summary>
    public interface IGlobalSelectList
    {
        /// <summary>
        /// Gets or sets the Name for this instance
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the ID
        /// </summary>
        long ID { get; set; }

        /// <summary>
        /// Gets or sets the Xml that represents this list
        /// </summary>
        string Xml { get; set; }

        /// <summary>
        /// Gets or sets the flag
        /// </summary>
        long Flags { get; set; }

        /// <summary>
        /// Converts this instance into its element representation
        /// </summary>
        /// <returns>IElement representation of this instance</returns>
        IElement ToElement();
    }


}
