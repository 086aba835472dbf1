/*
 * Row-shaped data for a deployed component, with lowercase members and numeric codes held as long
 * rather than as enums.
 */
using System;

namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IComponent : IAdminOperation
    {
        long aacomponentnum { get; set; }
        /// <summary>
        /// Holds a ComponentType number as long, so reading it as the enum takes a cast; for
        /// example (ComponentType)3 is ApplicationServer.
        /// </summary>
        long componenttype { get; set; }
        string componentversion { get; set; }
        long componentstatus { get; set; }
        long aahostnum { get; set; }
        string location { get; set; }
        long locationtype { get; set; }
        string primaryconfigfile { get; set; }
        string secondaryconfigfile { get; set; }
        DateTime firstdeployed { get; set; }
        DateTime effectivefrom { get; set; }
        long flags { get; set; }
    }
}
