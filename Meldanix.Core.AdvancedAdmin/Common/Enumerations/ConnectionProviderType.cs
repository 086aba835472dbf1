/*
 * Kind of database provider; SqlServer, Oracle and Odbc take 1, 2 and 3 by order, so Invalid = 4
 * follows them with no gap.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum ConnectionProviderType
    {
        Unknown = 0,
        SqlServer,
        Oracle,
        Odbc,
        Invalid = 4,
    }
}
