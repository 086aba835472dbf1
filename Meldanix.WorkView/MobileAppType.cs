namespace Meldanix.WorkView
{
    /// <summary>
    /// Type for an app.
    /// </summary>
    public enum MobileAppType
    {
        /// <summary>
        /// <para>Indicates a normal app.</para>
        /// </summary>
        Normal = 1,

        /// <summary>
        /// <para>Indicates an app selector app.</para>
        /// </summary>
        AppPicker = 2,

        /// <summary>
        /// <para>Indicates a document viewer app.</para>
        /// </summary>
        DocViewer = 3
    }
}
