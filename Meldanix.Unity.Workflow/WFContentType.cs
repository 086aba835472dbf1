namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// <para>
    /// An enumeration of all possible workflow content types
    /// </para>
    /// </summary>
    internal enum WFContentType
    {
        /// <summary>
        /// <para>
        /// An invalid or unknown type.
        /// </para>
        /// </summary>
        UnKnown = -2,

        /// <summary>
        /// <para>
        /// Standard document content (.mdat + .ddat + content).
        /// </para>
        /// </summary>
        Document = 1,

        /// <summary>
        /// <para>
        /// A folder such as saving documents or work_view objects to your file cabinet.
        /// </para>
        /// </summary>
        Folder = 2,

        /// <summary>
        /// <para>
        /// A work_view object.
        /// </para>
        /// </summary>
        WorkViewObject = 3,

        /// <summary>
        /// <para>
        /// A medical chart_type within the work_view module. (Available in Unity 3.6.5.)
        /// </para>
        /// </summary>
        /// <remarks>Requires ServerVersion.Version36</remarks>
        MedicalChart = 4,

        /// <summary>
        /// <para>
        /// A document within the Enterprise Information System (EIS) folder.
        /// </para>
        /// </summary>
        EntityItem = 5,

        /// <summary>
        /// <para>
        /// A message item created within Enterprise Information Systems (EIS). (Available in Unity 6.3.)
        /// </para>
        /// </summary>
        /// <remarks>Requires ServerVersion.Version63</remarks>
        EISMessageItem = 6,
    }
}
