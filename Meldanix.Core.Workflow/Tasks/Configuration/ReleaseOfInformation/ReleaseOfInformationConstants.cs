/*
 * Holds the property keys under which the release-of-information actions store their keyword
 * settings. ConfigurationService writes defaults for every key except Request ID, and
 * ValidationService reads Request ID and the two facility keys.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.ReleaseOfInformation
{
    internal class ReleaseOfInformationConstants
    {
        #region Configuration Strings
        /// <summary>
        /// These strings are the literal keys in the stored configuration, so changing one means
        /// settings saved under the old text are no longer found. Request ID is the only key here
        /// that ConfigurationService does not default, and ValidationService requires it.
        /// </summary>
        public const string REQUEST_ID_PROPERTY_NAME_KEY = "Request ID";
        public const string FACILITY_ID_PROPERTY_NAME_KEY = "Facility ID";
        public const string FACILITY_NAME_PROPERTY_NAME_KEY = "Facility Name";
        public const string PATIENT_NAME_PROPERTY_NAME_KEY = "Patient Name";
        public const string PATIENT_FIRST_NAME_PROPERTY_NAME_KEY = "First Name";
        public const string PATIENT_LAST_NAME_PROPERTY_NAME_KEY = "Last Name";
        public const string PATIENT_ID_PROPERTY_NAME_KEY = "Patient ID";
        public const string PATIENT_DOB_PROPERTY_NAME_KEY = "Patient DOB";
        public const string REQUEST_REASON_PROPERTY_NAME_KEY = "Reason";
        public const string REQUESTER_NAME_PROPERTY_NAME_KEY = "Requester Name";
        public const string REQUESTER_PHONE_PROPERTY_NAME_KEY = "Requester Phone";
        public const string REQUESTER_SHIPPING1_PROPERTY_NAME_KEY = "Shipping Address Line 1";
        public const string REQUESTER_SHIPPING2_PROPERTY_NAME_KEY = "Shipping Address Line 2";
        public const string REQUESTER_SHIPPING_CITY_PROPERTY_NAME_KEY = "Shipping Address City";
        public const string REQUESTER_SHIPPING_STATE_PROPERTY_NAME_KEY = "Shipping Address State";
        public const string REQUESTER_SHIPPING_ZIP_PROPERTY_NAME_KEY = "Shipping Address Zip Code";
        public const string REQUESTER_SHIPPING_COUNTRY_PROPERTY_NAME_KEY = "Shipping Address Country";
        public const string REQUEST_DUE_DATE_PROPERTY_NAME_KEY = "Request Due Date";
        public const string START_DATE_PROPERTY_NAME_KEY = "Start Date";
        public const string END_DATE_PROPERTY_NAME_KEY = "End Date";
        #endregion Configuration Strings
    }
}
