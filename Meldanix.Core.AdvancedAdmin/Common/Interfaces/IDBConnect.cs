/*
 * Row-shaped data for a database connection entry, carrying host and tenant numbers and its
 * connection type as a long.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IDBConnect : IAdminOperation
    {
        long aadbconnectnum { get; set; }
        long aahostnum { get; set; }
        string dbconnectioninfo { get; set; }
        long dbconnectiontype { get; set; }
        long aatenantnum { get; set; }
        long flags { get; set; }
    }
}
