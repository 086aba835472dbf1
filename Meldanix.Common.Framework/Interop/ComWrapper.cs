using System;

namespace Meldanix.Common.Framework.Interop
{
    /// <summary>
    /// Holds a COM object so that its holder can release it when it is no longer needed.
    /// </summary>
    public sealed class ComWrapper : IDisposable
    {
        public ComWrapper(object comObject)
        {
            ComObject = comObject;
        }

        public object ComObject { get; private set; }

        /// <summary>
        /// Releases the COM object once.
        /// </summary>
        public void Dispose()
        {
            UtilityMethods.SafeReleaseComObject(ComObject);
            ComObject = null;
        }
    }
}
