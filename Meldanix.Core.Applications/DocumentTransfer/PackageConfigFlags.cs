using System;

namespace Meldanix.Core.Applications.DocumentTransfer
{
    /// <summary>
    /// PackageConfigFlags can be passed to a SavePackageConfiguration web request.<br/>
    /// These flags indicate various instructions to LP.  They are a bit field to allow the client to specify multiple options. <br/>
    /// These flags are used in the ModifyFlags function when this value is passed a parameter to a LP web method. <br/>
    /// Should new flags be added or flag values changed, this means LP will need to be updated to know about new things.
    /// </summary>
    [Flags]
    public enum PackageConfigFlags : long
    {
        /// <summary>
        /// Represents all PackageConfigFlags
        /// </summary>
        All = 2147483647L,

        /// <summary>
        /// Indicates that only the matching configuration's metadata should saved. Streamed files will not be saved.
        /// </summary>
        MetaDataOnly = 1L,

        /// <summary>
        /// Tells LP to search all available sites for a destination matching whats specified in the package configuration.
        /// </summary>
        CheckAllSites = 2L,

        /// <summary>
        /// Represents the package configuration is 'inactive'.<br/>
        /// In the DocumentTransfer application it can be desirable to "hide" a package configuration instead of deleting it.
        /// </summary>
        Inactive = 4L
    }
}
