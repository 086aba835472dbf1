/*
 * Configuration keys shared by the signature-integration tasks. In the upload report, each Is…
 * flag gates the key that follows it, whose value is reported only when the flag is true.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations
{
    public class Constants
    {
        public const string KeywordTypeID = "KeywordTypeID";
        public const string DocTypeID = "DocTypeID";
        public const string IsGetAgreementName = "IsGetAgreementName";
        public const string AgreementName = "AgreementName";
        public const string IsGetAgreementMessage = "IsGetAgreementMessage";
        public const string AgreementMessage = "AgreementMessage";
        public const string IsGetAutoPopRecips = "IsGetAutoPopRecips";
        public const string AutoPopRecips = "AutoPopRecips";
    }
}
