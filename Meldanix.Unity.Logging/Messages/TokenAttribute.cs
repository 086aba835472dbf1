using System;

namespace Meldanix.Unity.Logging.Messages
{
    /// <summary>
    /// An attribute that defines a message token for database logging.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class TokenAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TokenAttribute"/> class.
        /// </summary>
        /// <param name="token">The database token value.</param>
        public TokenAttribute(string token)
        {
            // The token is stored as given; null is accepted.
            this.Token = token;
        }

        /// <summary>
        /// Gets the message token.
        /// </summary>
        /// <value>The token associated with the enumeration value.</value>
        public string Token { get; }
    }
}
