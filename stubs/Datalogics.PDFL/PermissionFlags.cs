// Stand-in for Datalogics.PDFL.PermissionFlags: document permissions (PDF reference bits).
using System;

namespace Datalogics.PDFL
{
    [Flags]
    public enum PermissionFlags
    {
        None = 0,
        Print = 4,
        Edit = 8,
        Copy = 16,
        EditNotes = 32,
        SaveAs = 64,
        FillAndSign = 256,
        Accessible = 512,
        DocAssembly = 1024,
        HighPrint = 2048,
        Owner = 32768,
        All = Print | Edit | Copy | EditNotes | SaveAs | FillAndSign | Accessible | DocAssembly | HighPrint,
    }
}
