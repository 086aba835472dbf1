/*
 * Usage terms: whether they are required, their HTML text, and an integer agreement expiration.
 */
namespace Meldanix.Authentication.Configuration
{
    public interface IUsageTerms
    {
        bool IsRequired { get; }
        string TermHtml { get; }
        int AgreementExpiration { get; }
    }
}
