/*
 * Holds the binding flags and the fixed (Request, ICoreContext) parameter list that describe a
 * static-style service method.
 */
using System;
using System.Reflection;
using Meldanix.Types;

namespace Meldanix.Services
{
    public static partial class ServiceItemCache
    {
        private static class Helper
        {
            internal static MethodInfo FindMethodInfoOnStaticServiceClassType(
                Type serviceClassType,
                String methodName
            )
            {
                // Type.GetMethod returns null when no public static method with this name has
                // exactly these parameter types.
                return serviceClassType.GetMethod(methodName, Helper.BindingFlagsForStaticServiceMethods, binder: null, types: ArgumentListForStaticServiceMethods, modifiers: null);
            }

            internal static readonly BindingFlags BindingFlagsForStaticServiceMethods = BindingFlags.Static | BindingFlags.Public; //Not caring about inherited for KISS. 

            private static readonly Type[] ArgumentListForStaticServiceMethods = new Type[] { typeof(Meldanix.Types.Request), typeof(ICoreContext) };
        }
    }
}
