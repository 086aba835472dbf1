using System;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// The data source name is read-write, so implementers must allow it to be reassigned.
    /// </summary>
    [Obsolete("This interface has been deprecated")]
    public interface IDatasourceState
    {
        /// <summary>
        /// Gets or sets the name of the data source this update is associated with.
        /// </summary>
        /// <value>The name of the Data Source.</value>
        string DataSourceName { get; set; }
    }
}
