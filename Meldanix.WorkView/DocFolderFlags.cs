namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Flags indicating WorkView Document Folder behavior
    /// </summary>
    [Flags]
    public enum DocFolderFlags
    {
        /// <summary>
        /// Specifies that a script is being used to determine what 
        /// documents will be updated if they have the same name.
        /// All document folders where this flag has been set will
        /// have their scripts run - if any one of the scripts set
        /// the document id, that will be used while the others will
        /// be ignored.
        /// </summary>
        FillViaScript = 0x1
    }
}
