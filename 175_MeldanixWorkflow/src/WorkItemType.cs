namespace Meldanix.Workflow
{
    /// <summary>
    /// The kinds of content a work item can represent
    /// </summary>
    public enum WorkItemType
    {
        /// <summary>
        /// Negative values are used here, so code that treats any value below one as "not a real
        /// type" will catch Unknown and All together.
        /// </summary>
        Unknown = -2,

        /// <summary>
        /// All is -1 and sits below None, so a range check such as "value &gt; 0" excludes it along
        /// with Unknown and None.
        /// </summary>
        All = -1,

        /// <summary>
        /// None is the enum's default value, so a freshly created field reads as None.
        /// </summary>
        None = 0,

        Document = 1,

        Folder = 2,

        WorkViewItem = 3,

        MedicalChart = 4,

        EntityItem = 5,

        EISMessageItem = 6,

        ContentComposerBundle = 7,

        Json = 8
    }
}
