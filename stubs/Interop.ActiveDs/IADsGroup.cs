// Stand-in for ActiveDs.IADsGroup of the Active DS type library (see Interop.ActiveDs.csproj).
using System.Runtime.InteropServices;

namespace ActiveDs
{
    /// <summary>
    /// An ADSI group object: its name, whether an ADsPath is a direct member, and its members.
    /// </summary>
    [ComImport]
    [Guid("27636B00-410F-11CF-B1FF-02608C9E7553")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IADsGroup
    {
        string Name { get; }

        IADsMembers Members();

        bool IsMember(string bstrMember);
    }
}
