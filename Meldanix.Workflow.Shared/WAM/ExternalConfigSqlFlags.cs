using System;
namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Bit flags that combine with bitwise OR; each member is a distinct power of two within a
    /// ulong.
    /// </summary>
    [Flags]
    public enum ExternalConfigSqlFlags : ulong
    {
        /// <summary>
        /// Use the connection string in ExternalConfigurationCollection object instead of BuildConnectionString() function
        /// </summary>
        UseConnectionString = 1,
        /// <summary>
        /// Parameterize query during external query
        /// </summary>
        ParameterizeQuery = (1 << 1)
    }

}
