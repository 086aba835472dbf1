namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Defines the Flags that are associated with a <see 
    /// cref="Meldanix.WorkView.ClassxFolder"/> object.
    /// </summary>
    [Flags]
    public enum ClassxFolderFlags
    {
        /// <summary>
        /// Zero means not selected by default; test for this with equality, because a bitwise AND
        /// with zero never tells a flag apart.
        /// </summary>
        NotDefault = 0,

        /// <summary>
        /// A value indicating whether or not to select the Document Folder 
        /// by default.
        /// </summary>
        SelectedByDefault = 0x1,
        // The name the configuration repository (120) reads this bit under.
        ClassxFolder_Default = SelectedByDefault,
    }
}
