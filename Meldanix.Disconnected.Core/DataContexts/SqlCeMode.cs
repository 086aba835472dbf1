using System.ComponentModel;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core.DataContexts
{

    /// <summary>
    /// Defines how SQLCE Banks can be opened.
    /// </summary>
    [TypeConverter( typeof( SqlCeModeConverter ) )]
    public enum SqlCeMode
    {
        /// <summary>
        /// Opened for reading and writing.
        /// </summary>
        ReadWrite,

        /// <summary>
        /// Opened for reading only.
        /// </summary>
        ReadOnly,

        /// <summary>
        /// Opened exclusively.
        /// </summary>
        Exclusive,

        /// <summary>
        /// Opened with shared reading.
        /// </summary>
        SharedRead,
    }
}
