using System;
using Meldanix.DocumentComposition.Core.Composer;
using Meldanix.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.DocumentComposition.Core.Exceptions
{
    /// <summary>
    /// Exception thrown when a <see cref="PlaceholderData"/> for a required <see cref="TemplateField"/> has no value.
    /// </summary>
    public class RequiredPlaceholderHasNoValueException : Exception
    {
        /// <summary>
        /// The error log is written when the exception is built, even if a caller catches it
        /// afterwards.
        /// </summary>
        internal RequiredPlaceholderHasNoValueException(PlaceholderData placeholderData)
            : base(string.Format("Required Placeholder {0}.{1}({2}) has no value.", placeholderData.TemplateID, placeholderData.PlaceholderID, placeholderData.Name))
        {
            Logger.ILogger.LogWithProfile(LogLevel.Error, "Document Composition", "Required Placeholder has no value, which will halt composition.");
        }
    }
}
