namespace Meldanix.Core.Distribution
{
    /// <summary>
    /// Container for email distributions
    /// </summary>
    public class EmailDistributionInfoList : Meldanix.Data.Legacy.DataObjectList<EmailDistributionInfo>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EmailDistributionInfoList()
            : base()
        {
        }
    }
}
