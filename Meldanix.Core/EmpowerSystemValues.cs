/*
 * Names of Empower external-system settings, held as string constants so every user of a name
 * shares one spelling.
 */
namespace Meldanix.Core
{
    public static class EmpowerSystemValues
    {
        /// <summary>
        /// Being const, each value is compiled into its callers, so a changed string needs those
        /// callers rebuilt.
        /// </summary>
        public const string ApplicationNumber = "Application Number";
        public const string AssociatedFlag    = "Associated Flag";
        public const string Category          = "Category";
        public const string DocType           = "DocType (File Extension)";
        public const string DefaultDocumentTypeID = "Default Document Type ID";
        public const string FileName          = "File Name (Image Name)";
        public const string LastUpdateUserID  = "Last Update (User ID)";
        public const string LastUpdateDateTime = "Last Update (Date and Time)";
        public const string LoanNumber        = "Loan Number";
    }
}
