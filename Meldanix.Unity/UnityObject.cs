/*
 * Base type for objects tied to an Application, with a helper for typed equality.
 */
using System;

namespace Meldanix.Unity
{
    /// <summary>
    ///     Represents an object that belongs to an application.
    /// </summary>
    public abstract class UnityObject
    {
        internal Application Application { get; }

        internal UnityObject( Application application )
        {
            Application = application;
        }

        /// <summary>
        /// Gives false when obj is null or not a T; otherwise it defers to me's IEquatable
        /// implementation.
        /// </summary>
        internal static bool Equals<T>( object obj, IEquatable<T> me ) where T : class
        {
            var other = obj as T;
            return other != null && me.Equals( other );
        }
    }
}
