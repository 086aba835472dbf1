using System.Runtime.InteropServices;

namespace Meldanix.Common.Framework.Interop
{
    /// <summary>
    /// Helpers for objects that may be COM objects.
    /// </summary>
    public static class UtilityMethods
    {
        public static bool IsComObject(object obj)
        {
            return obj != null && Marshal.IsComObject(obj);
        }

        /// <summary>
        /// Releases a COM object; anything else, null included, is left alone.
        /// </summary>
        public static void SafeReleaseComObject(object obj)
        {
            if (IsComObject(obj))
            {
                Marshal.ReleaseComObject(obj);
            }
        }
    }
}
