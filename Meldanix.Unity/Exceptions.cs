/*
 * Each helper builds and returns an exception rather than throwing it, so the caller decides where
 * to throw it.
 */
using Meldanix.Types;
using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// Note: This class is intended for SDK development usage
    /// </summary>
    internal static class Exceptions
    {
        public static Exception DocumentPurged()
        {
            return new InvalidOperationException("Unable to make service request with a document that has been purged.");
        }

        public static Exception ObjectDisposed(object target)
        {
            // The target must not be null, since its runtime type's full name becomes the object
            // name.
            return new ObjectDisposedException(target.GetType().FullName);
        }
        
        /// <summary>
        /// Uses the given name as it is, with no type lookup.
        /// </summary>
        public static Exception ObjectDisposed(string objectName)
        {
            return new ObjectDisposedException(objectName);
        }
    }
}
