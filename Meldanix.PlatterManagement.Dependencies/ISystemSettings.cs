using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Defines access to System-Level settings from SysProps and other system-level config
    /// </summary>
    public interface ISystemSettings
    {
        /// <summary>
        /// Get the "GEH Settings" of the current DataSource
        /// </summary>
        /// <returns>List of pairs of code to value</returns>
        IEnumerable<Tuple<long, string>> GetSystemSettings();

        /// <summary>
        /// Get the PMS3MultipartUploadThreshold from geh.cfg
        /// </summary>
        string GetPMS3MultipartUploadThreshold();
    }
}
