namespace Meldanix.Common.Forms.Services
{
    /// <summary>
    /// The progress and outcome of a form instance update run.
    /// </summary>
    public class FIUProgress
    {
        public FIUProgress(long formsToUpdate)
        {
            FormsToUpdate = formsToUpdate;
        }

        public long FormsToUpdate { get; private set; }
        public long FormsUpdated { get; set; }
        public long FormsFailed { get; set; }

        /// <summary>
        /// The document ID of the verification report; 0 when the user may not retrieve it, -1
        /// when no report was stored.
        /// </summary>
        public long ReportID { get; set; }
    }
}
