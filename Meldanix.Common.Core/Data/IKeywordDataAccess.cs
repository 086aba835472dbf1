using System;

namespace Meldanix.Common.Core.Data
{
    /// <summary>
    /// Keyword data access of a keyword container, in the core or in the disconnected client.
    /// </summary>
    public interface IKeywordDataAccess
    {
        /// <summary>
        /// Keeps one database connection open for the calls made until the result is disposed.
        /// </summary>
        IDisposable SustainConnection();
    }
}
