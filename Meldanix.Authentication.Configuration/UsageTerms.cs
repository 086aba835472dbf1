namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// Plain holder of usage terms that implements IUsageTerms.
    /// </summary>
    public class UsageTerms : IUsageTerms
    {
        public int AgreementExpiration { get; set; }
        public bool IsRequired { get; set; }
        public string TermHtml { get; set; }

        public UsageTerms()
        {
        }

        /// <summary>
        /// Copies the three values from another instance, so later edits to either object do not
        /// affect the other. The terms argument must not be null.
        /// </summary>
        public UsageTerms(IUsageTerms terms)
        {
            AgreementExpiration = terms.AgreementExpiration;
            IsRequired = terms.IsRequired;
            TermHtml = terms.TermHtml;
        }
    }
}
