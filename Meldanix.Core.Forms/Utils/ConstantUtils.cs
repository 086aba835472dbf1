/*
 * Holds constant strings for the forms code: two error messages for invalid or unviewable e-form
 * requests, and an e-form type marker.
 */
namespace Meldanix.Core.Forms.Utils
{
    internal static class ConstantUtils
    {
        public const string EFORM_DOCUMENT_TYPE_NOT_FOUND   = "Invalid E-Form document type specified";
        public const string EFORM_DOCUMENT_VIEW_ACCESS_DENIED = "User does not have View Document privilege for the specified form.";
        public const string EFORM_TYPE                      = "EForm:Html";
    }
}
