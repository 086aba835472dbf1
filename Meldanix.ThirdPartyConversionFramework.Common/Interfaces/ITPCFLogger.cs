using System;

namespace Meldanix.ThirdPartyConversionFramework.Common.Interfaces
{
    /// <summary>
    /// The log that conversions and their plug-ins write to, one method a level; the property
    /// values fill the message's placeholders or add context.
    /// </summary>
    public interface ITPCFLogger
    {
        void LogVerbose(string message, params object[] propertyValues);

        void LogDebug(string message, params object[] propertyValues);

        void LogInformation(string message, params object[] propertyValues);

        void LogWarning(string message, params object[] propertyValues);

        void LogError(string message, params object[] propertyValues);

        void LogError(Exception ex);

        void LogFatal(string message, params object[] propertyValues);
    }
}
