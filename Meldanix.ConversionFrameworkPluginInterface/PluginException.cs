using System;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Exception type that allows an optional error code member. Plugins do not have to use this.
    /// </summary>
    public class PluginException : System.Exception
    {
        /// <summary>
        /// Optional error "code" which is a plugin specific indicator of the cause (like Win32 error number).
        /// </summary>
        public int ErrorCode { get; }

        /// <summary>Initializes a new instance of the <see cref="PluginException"/> class.</summary>
        public PluginException(string message)
            : base(message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="PluginException"/> class.</summary>
        public PluginException(int errorCode, string message)
            : base(message)
        {
            // Only the constructors that take an errorCode set it. With the other two, ErrorCode
            // stays 0, so a caller cannot tell "no code" from an explicit code of 0.
            ErrorCode = errorCode;
        }

        /// <summary>Initializes a new instance of the <see cref="PluginException"/> class.</summary>
        public PluginException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="PluginException"/> class.</summary>
        public PluginException(int errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            // Same rule as the two-argument form, but the cause is also kept in InnerException so
            // the original stack trace survives.
            ErrorCode = errorCode;
        }
    } // class PluginException
} // namespace
