namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Pop URL Properties for the Internal ChartPortal
    /// </summary>
    public class InternalPopURLProperties : PopURLProperties
    {
        /// <summary>
        /// Gets the target page.
        /// </summary>
        /// <value>
        /// The target page.
        /// </value>
        public override string TargetPage
        {
            get { return "/MainContainer.aspx"; }
        }
    }
}
