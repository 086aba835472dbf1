using System.Runtime.InteropServices;

namespace Meldanix.Core
{
    /// <summary>
    /// COM declaration of the OLE property storage interface (one property set of a structured
    /// storage file), as opened through <see cref="IPropertySetStorage"/>. The code only passes it
    /// on; no method of it is called.
    /// </summary>
    [ComImport]
    [Guid("00000138-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IPropertyStorage
    {
    }
}
