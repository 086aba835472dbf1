using System.Text;
using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public class ROIGeneralSecurityException : ROISecurityException
    {
        /// <summary>
        /// The message goes only to Message, and the user sees a generic error string.
        /// </summary>
        public ROIGeneralSecurityException(string message)
            :
            base(message)
        {
            UserErrorMessage = Strings.GetString("STR_RC_ERROROCCURRED");
        }
    }
}
