using Meldanix.Unity.Services;
using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a list of <see cref="Meldanix.Unity.Version" />.
    /// </summary>
    /// <remarks>This object is guaranteed to not allow duplicate versions. Versions are considered identical 
    /// if their IDs are the same.</remarks>
    public sealed class VersionList : SearchableIndexedList<Version>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VersionList"/> class.
        /// </summary>
        internal VersionList() { }
    }
}
