using System;

namespace Meldanix.Core.Applications.DocumentTransfer
{
    /// <summary>
    /// PackageInfoFlags can be passed to a SavePackageInformation web request.<br/>
    /// These flags indicate various instructions to LP.  They are a bit field to allow the client to specify multiple options. <br/>
    /// These flags are used in the ModifyFlags function when this value is passed a parameter to a LP web method. <br/>
    /// Should new flags be added or flag values changed, this means LP will need to be updated to know about new things.
    /// </summary>
    [Flags]
    public enum PackageInfoFlags : long
    {
        /// <summary>
        /// Represents all PackageInfoFlags
        /// </summary>
        All = 2147483647L,

        /// <summary>
        /// Represents the documentId associated with this package is 'inactive'.<br/>
        /// In the DocumentTransfer application it can be desirable to "hide" a document associated with a DocumentTransferQueueItem, instead of deleting it.
        /// </summary>
        Inactive = 2
    }
}
