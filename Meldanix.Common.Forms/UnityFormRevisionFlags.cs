using System;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The flags of a form template revision (the ufformrev row's flags column).
    /// </summary>
    [Flags]
    public enum UnityFormRevisionFlags : long
    {
        None = 0,
        StoreImageCopy = 1,
        StopSubmitOnImageConvertFail = 2
    }
}
