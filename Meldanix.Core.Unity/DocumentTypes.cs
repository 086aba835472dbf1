namespace Meldanix.Core.Unity
{
    /// <summary>
    /// IDs of the system document types whose documents the briefcase takes as raw content.
    /// </summary>
    public enum DocumentTypes : long
    {
        /// <summary>
        /// The list contents reports, the work item lists workflow stores ("SYS List Contents
        /// Reports", 55, as ListReport and WorkItemListReport store them).
        /// </summary>
        WorkList = 55,

        /// <summary>
        /// Printed PDF documents; no source gives the number, so it takes the high end of the
        /// free run below the eChart system type (240).
        /// </summary>
        PDFPrinted = 238,

        /// <summary>
        /// XFDF form documents; no source gives the number (see PDFPrinted).
        /// </summary>
        XFDF = 239,
    }
}
