using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.Collections.Immutable;

namespace Meldanix.Core
{
    /// <summary>
    /// Describes the event type that fired for the Batch Update Event.
    /// </summary>
    public enum BatchEvent : long
    {
        /// <summary>
        /// A transition has occurred.
        /// </summary>
        Transition = 1,

        /// <summary>
        /// An action has occurred.
        /// </summary>
        Action = 2
    }
}
