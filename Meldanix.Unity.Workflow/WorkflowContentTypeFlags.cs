using System;

namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// <para>
    /// Specifies the acceptable content types of a Life Cycle.
    /// </para>
    /// </summary>
    [Flags]
    public enum WorkflowContentTypeFlags
    {
        /// <summary>
        /// <para>
        /// The content type is not recognized.
        /// </para>
        /// </summary>
        Unknown = 0x00,
        /// <summary>
        /// <para>
        /// Documents and reference documents.
        /// </para>
        /// </summary>
        Document = 0x01,
        /// <summary>
        /// <para>
        /// Document folders, including cabinets, drawers, folders, tabs, the fixed rack, and fixed rows of documents.
        /// </para>
        /// </summary>
        Folder = 0x10,
        /// <summary>
        /// <para>
        /// WorkView module objects.
        /// </para>
        /// </summary>
        WorkViewObject = 0x0100,
        /// <summary>
        /// <para>
        /// EIS (Enterprise Information System) message type items. (Available in Unity 6.3.)
        /// </para>
        /// </summary>
        /// <remarks>Requires ServerVersion.Version63</remarks>
        EISMessageItem = 0x1000
    }
}
