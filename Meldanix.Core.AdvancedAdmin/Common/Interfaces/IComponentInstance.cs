/*
 * Row-shaped data for one named instance of a component; aacomponentnum and aadbconnectnum share
 * their names and type with members of IComponent and IDBConnect.
 */
using System;

namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IComponentInstance : IAdminOperation
    {
        long aacompinstnum { get; set; }
        long aacomponentnum { get; set; }
        string instancename { get; set; }
        long instancestatus { get; set; }
        long appservercompinstnum { get; set; }
        long dbconnectiontype { get; set; }
        string location { get; set; }
        long locationtype { get; set; }
        long aadbconnectnum { get; set; }
        long communicationflags { get; set; }
        long heartbeatsec { get; set; }
        DateTime lastheartbeat { get; set; }
        long flags { get; set; }
    }
}
