/*
 * Log message of type Unity that adds class, method, severity and source line fields to the shared
 * key/value store.
 */
using System;

namespace Meldanix.Unity.Logging.Messages
{
    internal class UnityMessage : AbstractMessage
    {
        public UnityMessage()
            : base(MessageType.Unity, "unity-profile")
        {
        }

        public string Class
        {
            get { return Convert.ToString(this["Class"]); }
            set { this["Class"] = value; }
        }

        public string Method
        {
            get { return Convert.ToString(this["Method"]); }
            set { this["Method"] = value; }
        }

        /// <summary>
        /// Severity is stored under the Level key.
        /// </summary>
        public string Severity
        {
            get { return Convert.ToString(this["Level"]); }
            set { this["Level"] = value; }
        }

        /// <summary>
        /// A missing entry reads as 0, because Convert.ToInt64 maps a null string to 0.
        /// </summary>
        public long SourceLine
        {
            get { return Convert.ToInt64(this["SourceLine"]); }
            set { this["SourceLine"] = value.ToString(); }
        }
    }
}
