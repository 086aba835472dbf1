// Stand-in for Datalogics.PDFL.PermissionRequestOperation: permission request operations.
using System;

namespace Datalogics.PDFL
{
    public enum PermissionRequestOperation
    {
        Open,
        Secure,
        Print,
        Edit,
        Copy,
    }
}
