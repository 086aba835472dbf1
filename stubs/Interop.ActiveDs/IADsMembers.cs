// Stand-in for ActiveDs.IADsMembers of the Active DS type library (see Interop.ActiveDs.csproj).
using System.Collections;
using System.Runtime.InteropServices;

namespace ActiveDs
{
    /// <summary>
    /// The members of an ADSI group; Filter holds the schema class names that enumeration keeps.
    /// </summary>
    [ComImport]
    [Guid("451A0030-72EC-11CF-B03B-00AA006E0975")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IADsMembers : IEnumerable
    {
        int Count { get; }

        [DispId(-4)]
        new IEnumerator GetEnumerator();

        object Filter { get; set; }
    }
}
