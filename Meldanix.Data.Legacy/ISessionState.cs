using System;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// SessionObject is typed as object, so callers cast back to whatever they stored.
    /// </summary>
    [Obsolete("This interface has been deprecated")]
    public interface ISessionState
    {
        /// <summary>
        /// Gets or sets the SessionObject used for a given session.
        /// </summary>
        /// <value>The SessionObject.</value>
        object SessionObject { get; set; }
    }
}
