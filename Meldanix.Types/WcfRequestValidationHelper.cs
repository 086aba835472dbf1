/*
 * Gives code outside Request a SetSig extension method, which uses reflection to call Request's
 * non-public SetSig instance method with the signature.
 */
using System;
using System.Reflection;

namespace Meldanix.Types
{
    internal static class WcfRequestValidationHelper
    {
        private static readonly MethodInfo Request_SetSig = typeof(Request).GetMethod("SetSig", BindingFlags.NonPublic | BindingFlags.Instance);

        internal static void SetSig(this Request request, string signature)
        {
            // An extension method can be called on a null receiver, so null is rejected here
            // before the reflection call.
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            Request_SetSig.Invoke(request, new object[] { signature });
        }
    }
}
