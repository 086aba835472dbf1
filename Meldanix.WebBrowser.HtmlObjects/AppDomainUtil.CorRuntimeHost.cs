using System.Runtime.InteropServices;

namespace Meldanix.WebBrowser.HtmlObjects
{
    public static partial class AppDomainUtil
    {
        /// <summary>
        /// The runtime host COM class of mscoree (CLSID_CorRuntimeHost), created through
        /// ICorRuntimeHost.
        /// </summary>
        [ComImport, Guid("CB2F6722-AB3A-11D2-9C40-00C04FA30A3E"), CoClass(typeof(CorRuntimeHostClass))]
        private interface CorRuntimeHost : ICorRuntimeHost
        {
        }

        [ComImport, Guid("CB2F6723-AB3A-11D2-9C40-00C04FA30A3E")]
        private class CorRuntimeHostClass
        {
        }
    }
}
