using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace Meldanix.Logging
{
    /// <summary>
    /// A log destination that filters messages by level range and by included or excluded profile.
    /// </summary>
    public interface IRoute : IDisposable
    {
        /// <summary>
        /// Unique name of this route.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Minimum enum LogLevel that the router will accept.
        /// </summary>
        Microsoft.Extensions.Logging.LogLevel MinimumLevel { get; set; }

        /// <summary>
        /// Maximum enum LogLevel that the router will accept.
        /// </summary>
        Microsoft.Extensions.Logging.LogLevel MaximumLevel { get; set; }

        /// <summary>
        /// Collection of string profiles that this router does not want to
        /// receive messages from.
        /// </summary>
        HashSet<string> ExcludedProfiles { get; set; }

        /// <summary>
        /// Opposite of ExcludedProfiles.  Collection of string profiles that
        /// this router wants to exclusively receive messages from.
        /// </summary>
        HashSet<string> IncludedProfiles { get; set; }

        /// <summary>
        /// Used to disable the masking of IP Addresses. This is a non-standard value that most likely would only be set once in configuration.
        /// This is not a recommended modification to the standard and may be regulated by DOD and healthcare entities.
        /// </summary>
        bool DisableIPAddressMasking { get; set; }

        /// <summary>
        /// Convenience method for logging a message with a log level.
        /// </summary>
        /// <param name="level"></param>
        /// <param name="message"></param>
        void Log(Microsoft.Extensions.Logging.LogLevel level, IMessage message);
    }
}
