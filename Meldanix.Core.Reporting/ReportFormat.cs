namespace Meldanix.Core.Reporting
{
    /// <summary>
    /// Specifies the format of a Diagnostics Console report.
    /// </summary>
    public enum ReportFormat
    {
        /// <summary>
        /// Specifies a text format.
        /// </summary>
        Text = 0,

        /// <summary>
        /// Specifies a Xml format.
        /// </summary>
        Xml = 1,
        Pdf = 2,
        Txt = 3,
    }
}
